/*
 * Keeps this renderer's main texture in step with the localized entry for id and refreshes it on
 * each onLoadLanguage. One TexturesStore reference is held, and Release returns it first.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class LocalizedMainTexture : MonoBehaviour
{
    public string id;

    LocationTexture locText;
    Material mat;

    void Awake()
    {
        // renderer.material gives this object its own material copy, which OnDestroy destroys.
        mat = renderer.material;
        LocalizationManager.onLoadLanguage += OnLoadLanguage;
    }

    void OnDestroy()
    {
        Release();
        LocalizationManager.onLoadLanguage -= OnLoadLanguage;
        Destroy(mat);
    }

    void OnLoadLanguage()
    {
        Release();

        locText = LocalizationManager.GetTexture(id);
        if (locText == null)
            return;

        Texture tex = TexturesStore.GetTexture(locText.location);
        if (tex == null)
        {
            // Cleared so Release does not return a reference that was never taken.
            locText = null;
        }

        mat.mainTexture = tex;
    }

    void Release()
    {
        if (locText != null)
        {
            mat.mainTexture = null;
            TexturesStore.ReleaseTexture(locText.location);
        }
    }
}
