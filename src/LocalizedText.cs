/*
 * Fills this TextMesh with the localized string for id, once in Awake and again on every
 * onLoadLanguage, optionally breaking lines at maxCharacters. When the entry names a font, that
 * font is borrowed from FontStore and the renderer's material is swapped to the font's. The
 * previous font is released on each reload and on destroy, and per-id character sizes are then
 * applied by device language.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LocalizedText : MonoBehaviour
{
    public string id;

    LocationText lt;
    TextMesh text;

    /// <summary>
    /// Zero or below, as in the default -1, leaves the text unbroken; StringBreaker is also told
    /// whether the current language is Arabic.
    /// </summary>
    public int maxCharacters = -1;

    void Awake()
    {
        text = GetComponent<TextMesh>();
        // It loads before subscribing because the first GetText may run Init, whose onLoadLanguage
        // would otherwise call this a second time.
        OnLoadLanguage();
        LocalizationManager.onLoadLanguage += OnLoadLanguage;
    }

    void OnDestroy()
    {
        LocalizationManager.onLoadLanguage -= OnLoadLanguage;
        Release();   
    }

    void OnLoadLanguage()
    {
        Release();
        lt = LocalizationManager.GetText(id);
        // An unknown id keeps whatever text the TextMesh already shows, so the inspector text acts
        // as the fallback.
        if (lt == null)
        {
            text.text = maxCharacters > 0 ? StringHelper.StringBreaker(text.text, maxCharacters, LocalizationManager.UseLanguage == SystemLanguage.Arabic) : text.text;
            return;
        }
        text.text = maxCharacters > 0 ? StringHelper.StringBreaker(lt.text, maxCharacters, LocalizationManager.UseLanguage == SystemLanguage.Arabic) : lt.text;

        if (!string.IsNullOrEmpty(lt.font))
        {
            Font fnt = FontStore.GetFont(lt.font);
            if (fnt != null)
            {
                this.text.font = fnt;
                renderer.material = fnt.material;
            }
        }

        // Sizes follow Application.systemLanguage, the device language, not UseLanguage. In
        // Arabic, Russian and Turkish every unlisted id gets 0.7; in Portuguese, English and
        // German unlisted ids keep their size, as do all ids in other languages.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Arabic:
                if (id == "purCong" || id == "purNoMoney" || id == "purNoDiamonds" || id == "Tutorial07" || id == "purWarning"
                    || id == "purAdultsOnly" || id == "btnContinue" || id == "txAdventureTime")
                {
                    text.characterSize = 1.2f;
                }
                else
                {
                    text.characterSize = 0.7f;
                }
                break;

            case SystemLanguage.Portuguese:
                if (id == "txLetsRun")
                {
                    text.characterSize = 0.7f;
                }
                break;

            case SystemLanguage.English:
                if (id == "Princess")
                {
                    text.characterSize = 0.6f;
                }
                break;

            case SystemLanguage.Russian:
                if (id == "Princess")
                {
                    text.characterSize = 0.5f;
                }
                else if (id == "purNoMoney" || id == "purNoDiamonds" || id == "Tutorial07" || id == "purUnlock")
                {
                    text.characterSize = 1.2f;
                }
                else if (id == "gamPause")
                {
                    text.characterSize = 0.1f;
                }
                else
                {
                    text.characterSize = 0.7f;
                }
                break;

            case SystemLanguage.Turkish:
                if (id == "purCong" || id == "btnContinue" || id == "Princess")
                {
                    text.characterSize = 1.2f;
                }
                else if (id == "gamPause")
                {
                    text.characterSize = 0.1f;
                }
                else
                {
                    text.characterSize = 0.7f;
                }
                break;

            case SystemLanguage.German:
                if (id == "Princess")
                {
                    text.characterSize = 0.7f;
                }
                break;
        }
        
    }

    /// <summary>
    /// Each load that named a font is matched by one ReleaseFont here.
    /// </summary>
    void Release()
    {
        if (lt != null)
        {
            if (!string.IsNullOrEmpty(lt.font))
            {
                FontStore.ReleaseFont(lt.font);
            }
        }
    }

}
