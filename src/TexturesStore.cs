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
            textures[name] = fC;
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
        nC.nr = 1;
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
        textures[name] = fC;
        // Unloads the asset and forgets the name once no holder is left.
        if (fC.nr < 1)
        {
            Resources.UnloadAsset(fC.texture);
            textures.Remove(name);
        }
    }
}
