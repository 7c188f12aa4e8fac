/*
 * Gives a BasicButton a click punch: on each click the object, or its parent when punchToParent is
 * set, jumps up in scale and springs back with iTween. Its colour is also tweened back to the one
 * read in Awake. BasicButton's callbacks are hooked in Awake and unhooked in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(BasicButton))]
public class ButtonAnimation : MonoBehaviour {

    BasicButton button;

    Vector3 oScale;
    Color oColor;

    public bool punchToParent;
    public bool colorToChildren = true;

    GameObject punched;

    void Awake()
    {
        button = GetComponent<BasicButton>();
        button.onClick += OnClick;
        button.onStateChange += OnState;

        if(renderer != null)
            oColor = renderer.material.color;

        // With punchToParent set the object must have a parent, since transform.parent is read
        // directly.
        punched = punchToParent ? transform.parent.gameObject : gameObject;
        // The rest scale is read once, so a click during the punch springs back to it.
        oScale = punched.transform.localScale;

    }

    void OnDestroy()
    {
        button.onClick -= OnClick;
        button.onStateChange -= OnState;
    }

    void OnClick()
    {
        // Jumps to 1.5 times the rest scale and springs back over 0.4 s. Example: scale 1 shows
        // 1.5, then settles at 1.
        punched.transform.localScale = oScale * 1.5f;
        iTween.ScaleTo(punched, iTween.Hash("scale", oScale, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
        // The colour tween runs only when this object has a renderer, the same check that decided
        // whether oColor was read.
        if(renderer != null)
            iTween.ColorTo(punched, iTween.Hash("color", oColor, "time", 0.1f, "includechildren", colorToChildren));
    }

    void OnState(ButtonClickStates state)
    {
        switch (state)
        {
            case ButtonClickStates.StartPress:
            case ButtonClickStates.RollOver:
            break;

            case ButtonClickStates.Normal:
            case ButtonClickStates.RoolOff:
            case ButtonClickStates.EndPress:
            case ButtonClickStates.EndPressRollOver:
                if(button.click)
                {

                }
                else
                {
                }
            break;

        }
    }
	
}
