/*
 * Drives car engine sounds from pos: motor volume and pitch rise with it while the desc loop fades
 * out, with both volumes scaled by the two global effect volumes.
 */
using UnityEngine;
using System.Collections;

public class TestAudioCar : MonoBehaviour {

    public float pos = 0;
    public AudioSource motor;
    public AudioSource desc;
    public AudioSource acc;
    public AudioSource dacc;
    float maxSpeed;

    void Awake()
    {
        // Each loop gets a random start offset, so they begin at different points in their clips.
        motor.time = Random.Range(.0f, motor.clip.length);
        desc.time = Random.Range(.0f, desc.clip.length);
        acc.time = Random.Range(.0f, acc.clip.length);
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        desc.Play();
        motor.Play();
    }

	// Update is called once per frame
	void Update () {
        // desc stays at 0.75 of the scaled volume up to pos 0.2, then eases to silence at pos 0.4.
        desc.volume = (1 - QuadEaseInOut(Mathf.Clamp(pos - .2f, 0, .2f), 0, 1, .2f)) * .75f * SoundEffectInGame.Volume * SoundEffectsStatic.Volume;

        motor.volume = QuadEaseInOut(Mathf.Clamp(pos, 0, 1.4f), 0, 1, 1.4f) * SoundEffectInGame.Volume * SoundEffectsStatic.Volume;
        // Clamping pos to 1.4 against a 1.8 span means pitch runs from 0.4 at pos 0 to about 1.3
        // at most, never the full 1.4.
        motor.pitch = QuadEaseInOut(Mathf.Clamp(pos, 0, 1.4f), .4f, 1, 1.8f);
    }
    public static float QuadEaseInOut(float t, float b, float c, float d)
    {
        if ((t /= d * 0.5f) < 1f) return c * 0.5f * t * t + b;
        t -= 1f;
        return -c * 0.5f * (t * (t - 2f) - 1f) + b;
    }

    public static float CosEase(float t, float b, float c, float d)
    {
        d = d * 0.5f;
        return t > d ? c - QuadEaseInOut(t - 0.5f, b, c, d) : QuadEaseInOut(t, b, c, d);
    }
}
