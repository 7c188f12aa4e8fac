/*
 * Loads the strings, texture names and audio names for one language from an XML-like file and
 * serves them by id. The language comes from the "SL" player preference or else the system
 * language; setting UseLanguage saves it and reloads. LoadLanguage rebuilds all three dictionaries
 * and then raises onLoadLanguage, which the Localized components use to refresh. The Get methods
 * call Init on first use, so the first lookup also triggers the first load.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class LocalizationManager
{
    /// <summary>
    /// Raised after every parse that had a non-empty file; an empty file skips it.
    /// </summary>
    public static System.Action onLoadLanguage;

    static SystemLanguage lang = SystemLanguage.English;
    static string langString;

    /// <summary>
    /// Keyed by the id attribute; the first entry for an id is kept and later duplicates only log a
    /// warning.
    /// </summary>
    static Dictionary<string, LocationText> texts = new Dictionary<string, LocationText>();
    static Dictionary<string, LocationTexture> textures = new Dictionary<string, LocationTexture>();
    static Dictionary<string, LocationAudio> audios = new Dictionary<string, LocationAudio>();
    /// <summary>
    /// Lets the Get methods run Init lazily on their first call.
    /// </summary>
    static bool inited = false;

    public static void Init()
    {

        if (PlayerPrefs.HasKey("SL"))
        {
            // The saved value is the SystemLanguage enum as an int, as written by the UseLanguage
            // setter.
            lang = (SystemLanguage)PlayerPrefs.GetInt("SL");
        }
        else
        {
            lang = Application.systemLanguage;
        }
        langString = lang.ToString();
        LoadLanguage();

        inited = true;
    }

    public static SystemLanguage UseLanguage
    {
        get
        {
            return lang;
        }
        set
        {
            // Assigns lang and saves it in one expression. langString is refreshed before
            // LoadLanguage because the onLoadLanguage listeners reach TexturesStore, which builds
            // paths from UseLanguageString.
            PlayerPrefs.SetInt("SL", (int)(lang = value));
            langString = lang.ToString();
            LoadLanguage();
        }
    }

    public static string UseLanguageString
    {
        get
        {
            return langString;
        }
    }

    /// <summary>
    /// Switches back to the system language for this session only; the saved "SL" value is left
    /// alone, so the next Init still picks the saved choice.
    /// </summary>
    public static void ResetDefault()
    {
        lang = Application.systemLanguage;
        langString = lang.ToString();
        LoadLanguage();
    }

    /// <summary>
    /// A strings.xml under persistentDataPath takes priority over the built-in one. Otherwise
    /// Languages/&lt;lang&gt;/strings is loaded from Resources, falling back to English with a
    /// warning.
    /// </summary>
    private static void LoadLanguage()
    {
        
        string loaded = Application.persistentDataPath + "/Languages/" + lang.ToString() + "/strings.xml";
        string xml = null;

        if (File.Exists(loaded))
        {
            xml = File.ReadAllText(loaded);
        }
        else
        {
            TextAsset ta = Resources.Load("Languages/" + lang.ToString() + "/strings") as TextAsset;
            if (!ta)
            {
                Debug.LogWarning("Error loading language. Folder " + lang.ToString() + " and/or file strings.xml doesn't exists in the Assets/Resources/Languages folder");
                ta = Resources.Load("Languages/English/strings") as TextAsset;
            }
            xml = ta.text;
        }
        
        // An empty file returns before the dictionaries are cleared, so the previous language's
        // entries stay in use.
        if (string.IsNullOrEmpty(xml))
        {
            Debug.LogWarning("The file string.xml for the language " + lang.ToString() + " is empty.");
            return;
        }

        new GameObject("LanguageFileDownloader", typeof(LanguageFileDownload));

        int index = 0;
        int indexEnd = 0;
        int tagEnd;


        texts.Clear();
        textures.Clear();
        audios.Clear();

        // Hand-written scan: find each '<', then dispatch on the character after it. s is a
        // string, t a texture and a an audio entry; any other tag, such as a closing </s>, is
        // passed over. A negative index from findIndexChar means no '<' is left.
        while (true)
        {
            index = StringHelper.findIndexChar(xml, '<', index, 1);
            if (index < 0)
                break;
            switch (xml[index = index + 1])
            {
                case 's':
                    // attributes is the text between the tag letter and '>'; for <s id="hi"
                    // size="20"> it is ' id="hi" size="20"'.
                    tagEnd = indexEnd = StringHelper.findIndexChar(xml, '>', index = index + 1, 1);
                    string attributes = xml.Substring(index, indexEnd - index);

                    string key=null;

                    string font = null;


                    index = StringHelper.findIndexSubString(attributes, "id=", 0, 1);
                    if(index > -1)
                    {
                        // Skips the three characters of id= plus the opening quote; the value runs
                        // to the next quote, so id="hi" gives hi.
                        index = index + 4;
                        indexEnd = StringHelper.findIndexChar(attributes, '\"', index, 1);
                        key = attributes.Substring(index, StringHelper.findIndexChar(attributes, '\"', index, 1) - index);
                    }


                    index = StringHelper.findIndexSubString(attributes, "font=", 0, 1);
                    if (index > -1)
                    {
                        // font= is five characters plus a quote, so six are skipped.
                        index = index + 6;
                        indexEnd = StringHelper.findIndexChar(attributes, '\"', index, 1);
                        font = attributes.Substring(index, StringHelper.findIndexChar(attributes, '\"', index, 1) - index);
                    }


                    int fS = -1;
                    index = StringHelper.findIndexSubString(attributes, "size=", 0, 1);
                    if (index > -1)
                    {
                        // size= is also skipped as six characters. A missing size leaves fS at -1,
                        // matching LocationText's default.
                        index = index + 6;
                        indexEnd = StringHelper.findIndexChar(attributes, '\"', index, 1);
                        fS = StringHelper.StringToInt(attributes.Substring(index, StringHelper.findIndexChar(attributes, '\"', index, 1) - index));
                    }

                    

                    // index served as scratch for the attribute searches and may be -1 here. It is
                    // reset to just past '>' before the body is read up to the next </s>, so <s
                    // id="hi">Hello</s> stores Hello under hi.
                    index = tagEnd + 1;
                    if (key != null)
                    {
                        LocationText text = new LocationText();
                        text.text = xml.Substring(index, StringHelper.findIndexSubString(xml, "</s>", index, 1) - index);
                        // Only Arabic text is reshaped before it is stored; every other language
                        // is kept as written.
                        if (lang == SystemLanguage.Arabic)
                        {
                            text.text = RTL.GetText(text.text, true);
                        }
                        text.font = font;
                        text.size = fS;
                        if (!texts.ContainsKey(key))
                            texts.Add(key, text);
                        else
                            Debug.LogWarning("Already countais Key: " + key);
                    }

                break;

                // The body of a texture entry is a name that TexturesStore later loads from the
                // language's Textures folder.
                case 't':
                    tagEnd = indexEnd = StringHelper.findIndexChar(xml, '>', index = index + 1, 1);
                    attributes = xml.Substring(index, indexEnd - index);

                    key = null;


                    index = StringHelper.findIndexSubString(attributes, "id=", 0, 1);
                    if (index > -1)
                    {
                        index = index + 4;
                        indexEnd = StringHelper.findIndexChar(attributes, '\"', index, 1);
                        key = attributes.Substring(index, StringHelper.findIndexChar(attributes, '\"', index, 1) - index);
                    }

                    index = tagEnd + 1;
                    if (key != null)
                    {
                        LocationTexture texture = new LocationTexture();
                        texture.location = xml.Substring(index, StringHelper.findIndexSubString(xml, "</t>", index, 1) - index);
                        if (!textures.ContainsKey(key))
                            textures.Add(key, texture);
                        else
                            Debug.LogWarning("Already countais Key: " + key);
                    }
                    break;
                // Audio entries are parsed the same way, with the body up to </a> kept as the name
                // handed to AudioStore.
                case 'a':
                    tagEnd = indexEnd = StringHelper.findIndexChar(xml, '>', index = index + 1, 1);
                    attributes = xml.Substring(index, indexEnd - index);

                    key = null;

                    index = StringHelper.findIndexSubString(attributes, "id=", 0, 1);
                    if (index > -1)
                    {
                        index = index + 4;
                        indexEnd = StringHelper.findIndexChar(attributes, '\"', index, 1);
                        key = attributes.Substring(index, StringHelper.findIndexChar(attributes, '\"', index, 1) - index);
                    }

                    index = tagEnd + 1;
                    if (key != null)
                    {
                        LocationAudio audio = new LocationAudio();
                        audio.location = xml.Substring(index, StringHelper.findIndexSubString(xml, "</a>", index, 1) - index);
                        if (!audios.ContainsKey(key))
                            audios.Add(key, audio);
                        else
                            Debug.LogWarning("Already countais Key: " + key);
                    }
                    break;
                    
                    
            }
        }
        
        if (onLoadLanguage != null)
            onLoadLanguage();
   
        

    }


    /// <summary>
    /// Returns null for an unknown id; LocalizedText then keeps the text already on its TextMesh.
    /// </summary>
    public static LocationText GetText(string id)
    {
        if (!inited)
        {
            Init();
        }
        if (!texts.ContainsKey(id))
        {
            return null;
        }
        return texts[id];
    }

    /// <summary>
    /// Same lazy Init and null-on-miss rule as GetText.
    /// </summary>
    public static LocationTexture GetTexture(string id)
    {
        if (!inited)
        {
            Init();
        }

        if (!textures.ContainsKey(id))
        {
            return null;
        }
        return textures[id];
    }

    public static LocationAudio GetAudio(string id)
    {
        if (!inited)
        {
            Init();
        }

        if (!audios.ContainsKey(id))
        {
            return null;
        }
        return audios[id];
    }

    private static string Convert(string source)
    {
        string TextSoFar = string.Empty;
        System.Text.StringBuilder FinalText = new System.Text.StringBuilder();

        foreach (char character in source)
        {
            if (IsArabic(character))
            {
                TextSoFar = TextSoFar + character;
            }
            else
            {
                if (TextSoFar != string.Empty)
                    FinalText.Append(Reverse(TextSoFar));
                FinalText.Append(character);
                TextSoFar = string.Empty;
            }
        }
        if (TextSoFar != string.Empty)
            FinalText.Append(Reverse(TextSoFar));
        return FinalText.ToString();
    }

    private static bool IsArabic(char character)
    {
        if (character >= 0x600 && character <= 0x6ff)
            return true;
        if (character >= 0x750 && character <= 0x77f)
            return true;
        if (character >= 0xfb50 && character <= 0xfc3f)
            return true;
        if (character >= 0xfe70 && character <= 0xfefc)
            return true;
        return false;

    }

    private static string Reverse(string source)
    {
        char[] chars = source.ToCharArray();
        System.Array.Reverse(chars);
        return new string(chars);

    }
}
