/*
 * A reference-counted cache of localized textures loaded from Resources under Languages/<current
 * language>/Textures. Every GetTexture that returns a texture must be matched by one
 * ReleaseTexture.
 */
using UnityEngine;
using System.Collections.Generic;

public class TexturesStore {

    /// <summary>
    /// A struct, so every change to nr is made on a copy and has to be written back into the
    /// dictionary.
    /// </summary>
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
            TextureCount tC = textures[name];
            tC.nr++;
            textures[name] = tC;
            return tC.texture;
        }

        // A name that cannot be loaded returns null and adds no entry, so no release is owed.
        Texture texture = Resources.Load("Languages/" + LocalizationManager.UseLanguageString + "/Textures/" + name, typeof(Texture)) as Texture;
        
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
        if (!textures.ContainsKey(name))
            return;
        // Example: two holders give nr 2; the first release leaves 1 and the second unloads the
        // texture.
        TextureCount tC = textures[name];
        tC.nr--;
        textures[name] = tC;
        // Unloads the asset and forgets the name once no holder is left.
        if (tC.nr < 1)
        {
            Resources.UnloadAsset(tC.texture);
            textures.Remove(name);
        }
    }
}
