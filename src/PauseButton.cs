/*
 * Routes clicks on the attached BasicButton to GM.Pause. Its panel is hidden at Start, shown on
 * GM.Start and hidden on GM.EndRace.
 */
using System;
using UnityEngine;

public class PauseButton : MonoBehaviour {

    public ShowAndHideAnim anim;

    private static Action gl;
    private Action show, hide;

	// Use this for initialization
	void Start () {
        BasicButton button = GetComponent<BasicButton>();
        button.onClick += delegate { if (GM.Pause != null)  GM.Pause(); };
        anim.HideImd();
        // The delegates are kept in fields so that OnDestroy can remove these same handlers from
        // GM's events.
        GM.Start += show = delegate {
            anim.Show();
        };
        GM.EndRace += hide = delegate
        {
            anim.Hide();
        };
	}

    void OnDestroy()
    {
        GM.Start -= show;
        GM.EndRace -= hide;
    }
}
