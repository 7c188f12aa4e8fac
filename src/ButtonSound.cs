/*
 * Plays a sound on every BasicButton click: the AudioSource on this object when playOwnSound is
 * set, otherwise the shared "ButtonGeneric" sound through PlaySound.
 */
using UnityEngine;

[RequireComponent(typeof(BasicButton))]
public class ButtonSound : MonoBehaviour {

    BasicButton buttom;

    public bool playOwnSound;

	// Use this for initialization
	void Awake () {
        buttom = GetComponent<BasicButton>();

        buttom.onClick += OnClick;
	}

    void OnDestroy()
    {
        buttom.onClick -= OnClick;
    }

    void OnClick()
    {
        if (playOwnSound)
            audio.Play();
        else
            PlaySound.Play("ButtonGeneric");
        
    }
}
