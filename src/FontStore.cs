using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shares loaded fonts by name, with a count per name. Fonts load from the current language's
/// Fonts folder in Resources.
/// </summary>
public class FontStore {

    struct FontCount
    {
        public int nr;
        public Font font;
    }

    static Dictionary<string, FontCount> fonts = new Dictionary<string, FontCount>();

    /// <summary>
    /// Null for an empty name (an entry without a font) or a font that is not there.
    /// </summary>
    public static Font GetFont(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;

        if (fonts.ContainsKey(name))
        {
            FontCount fC = fonts[name];
            fC.nr++;
            fonts[name] = fC;
            return fC.font;
        }

        Font font = Resources.Load("Languages/" + LocalizationManager.UseLanguageString + "/Fonts/" + name, typeof(Font)) as Font;

        // A missing font is not cached, so each request tries the load again.
        if (font == null)
        {
            return null;
        }

        FontCount nC;
        nC = new FontCount();
        nC.nr = 1;
        nC.font = font;
        fonts.Add(name, nC);

        return font;
    }

    public static void ReleaseFont(string name)
    {

        if (string.IsNullOrEmpty(name))
            return;
        // Empty and unknown names are ignored.
        if (!fonts.ContainsKey(name))
            return;
        FontCount fC = fonts[name];
        fC.nr--;
        fonts[name] = fC;
        // Unloads the asset and forgets the name once no holder is left.
        if (fC.nr < 1)
        {
            Resources.UnloadAsset(fC.font);
            fonts.Remove(name);
        }
    }
}
