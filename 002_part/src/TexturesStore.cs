using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shares loaded textures by name, with a count per name. Textures load from the current language's
/// Textures folder in Resources.
/// </summary>
public class TexturesStore {

    struct TextureCount
    {
        public int nr;
        public Texture texture;
    }

    static Dictionary<string, TextureCount> textures = new Dictionary<string, TextureCount>();

    public static Texture GetTexture(string name)
    {
        if (textures.ContainsKey(name))
        {
            TextureCount fC = textures[name];
            fC.nr++;
            return fC.texture;
        }

        Texture texture = Resources.Load("Languages/" + LocalizationManager.UseLanguageString + "/Textures/" + name, typeof(Texture)) as Texture;
        
        // A missing texture is not cached, so each request tries the load again.
        if (texture == null)
        {
            return null;
        }

        TextureCount nC;
        nC = new TextureCount();
        nC.nr = 0;
        nC.texture = texture;
        textures.Add(name, nC);

        return texture;
    }

    public static void ReleaseTexture(string name)
    {

        if (string.IsNullOrEmpty(name))
            return;
        // Empty and unknown names are ignored.
        if (!textures.ContainsKey(name))
            return;
        TextureCount fC = textures[name];
        fC.nr--;
        // Unloads the asset and forgets the name once the count is below 1.
        if (fC.nr < 1)
        {
            Resources.UnloadAsset(fC.texture);
            textures.Remove(name);
        }
    }
}
