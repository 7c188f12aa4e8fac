/*
 * Holding Up or Down changes the AudioSource pitch by one per second; storing the clamped value
 * back keeps it within 0.5–4.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TestAudio : MonoBehaviour {

    float pitch = .5f;

	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            pitch += Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            pitch -= Time.deltaTime;
        }
        audio.pitch = pitch = Mathf.Clamp(pitch, .5f, 4);
	}
}
