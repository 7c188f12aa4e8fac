using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shares loaded audio clips by name, with a count per name. Clips load from the current language's
/// Audio folder in Resources.
/// </summary>
public class AudioStore {

    struct AudioCount
    {
        public int nr;
        public AudioClip clip;
    }

    static Dictionary<string, AudioCount> audios = new Dictionary<string, AudioCount>();

    /// <summary>
    /// Null for a clip that is not there.
    /// </summary>
    public static AudioClip GetAudio(string name)
    {
        if (audios.ContainsKey(name))
        {
            AudioCount aC = audios[name];
            aC.nr++;
            audios[name] = aC;
            return aC.clip;
        }

        AudioClip clip = Resources.Load("Languages/" + LocalizationManager.UseLanguageString + "/Audio/" + name, typeof(AudioClip)) as AudioClip;

        // A missing clip is not cached, so each request tries the load again.
        if (clip == null)
        {
            return null;
        }

        AudioCount nC;
        nC = new AudioCount();
        nC.nr = 1;
        nC.clip = clip;
        audios.Add(name, nC);

        return clip;
    }

    public static void ReleaseAudio(string name)
    {

        if (string.IsNullOrEmpty(name))
            return;
        // Empty and unknown names are ignored.
        if (!audios.ContainsKey(name))
            return;
        AudioCount aC = audios[name];
        aC.nr--;
        audios[name] = aC;
        // Unloads the asset and forgets the name once no holder is left.
        if (aC.nr < 1)
        {
            Resources.UnloadAsset(aC.clip);
            audios.Remove(name);
        }
    }
}
