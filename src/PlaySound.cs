using UnityEngine;

/// <summary>
/// Plays the shared interface sounds by name: the clip of that name in the Sounds folder of
/// Resources, heard at the main camera with the sound effects volume.
/// </summary>
public static class PlaySound
{
    public static void Play(string name)
    {
        AudioClip clip = Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
        // A missing clip plays nothing.
        if (clip == null)
            return;

        Camera cam = Camera.main;
        AudioSource.PlayClipAtPoint(clip, cam != null ? cam.transform.position : Vector3.zero, SoundEffectsStatic.Volume);
    }
}
