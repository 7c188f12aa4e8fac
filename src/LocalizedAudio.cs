/*
 * Keeps this AudioSource's clip in step with the localized entry for id and refreshes it on each
 * onLoadLanguage. One AudioStore reference is held, and Release returns it first; nothing loads
 * until a language load follows Awake.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LocalizedAudio : MonoBehaviour
{
    public string id;

    LocationAudio locAudio;

    void Awake()
    {
        LocalizationManager.onLoadLanguage += OnLoadLanguage;
    }

    void OnDestroy()
    {
        Release();
        LocalizationManager.onLoadLanguage -= OnLoadLanguage;
    }

    void OnLoadLanguage()
    {
        Release();

        locAudio = LocalizationManager.GetAudio(id);
        if (locAudio == null)
            return;

        AudioClip aC = AudioStore.GetAudio(locAudio.location);
        if(aC == null)
        {
            // Cleared so Release does not return a reference that was never taken.
            locAudio = null;
        }

        audio.clip = aC;

    }

    void Release()
    {
        if (locAudio != null)
        {
            audio.clip = null;
            AudioStore.ReleaseAudio(locAudio.location);
        }
    }

}
