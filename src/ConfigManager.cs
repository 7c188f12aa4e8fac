/*
 * Runs the settings panel. SetUp fits the panel's width to the screen, hooks the button events and
 * IM.ShowConfiguration, reads the saved music and sound volumes, and hides the object. OnShow
 * springs the panel open on the settings view; the credits and back buttons swap views after 0.25
 * s, and closing shrinks and deactivates it. While the panel is shown, Update turns taps released
 * on two colliders into music or sound toggles that flip the volume between 0 and 1 and save it.
 */
using UnityEngine;

public class ConfigManager : MonoBehaviour
{
    private enum State
    {
        Config,
        Credits
    }

    /// <summary>
    /// Set to Config by each OnShow; the back button acts only in Credits.
    /// </summary>
    private State state;

    public BasicButton buttonClose;
    public BasicButton buttonBack;
    public BasicButton buttonCredits;
    public BasicButton buttonGameCenter;

    public GameObject configs;
    public GameObject credits;
    public GameObject textCredits;
    public GameObject rendererCredits;
    public Transform upperCredits;
    public Transform downCredit;
    public Transform center;
    public Transform bg;
    public GameObject cameraCredits;
    public Collider backTutorial;
    public GameObject handler;
    public Transform handlerA;
    public Transform handlerB;
    public GameObject textOn;
    public GameObject textOff;
    public Collider backSound;
    public GameObject handlerS;
    public Transform handlerSA;
    public Transform handlerSB;
    public GameObject textSOn;
    public GameObject textSOff;

    /// <summary>
    /// Target local scale of center, computed in SetUp; OnShow grows the panel from zero to it.
    /// </summary>
    private Vector3 scale;
    public Color selectedColor;
    private Color normalColor;

    public void SetUp()
    {
        scale = center.transform.localScale;

        // Only x changes. In portrait it is multiplied by 0.75 over width/height, so 640x1136
        // (ratio 0.563) gives 1.33. In landscape it is multiplied by height/width over 2/3, so
        // 1024x768 gives 1.125.
        if (Screen.height > Screen.width)
        {
            float originalAspect = 3/4.0f;
            float actualAspect = (float) Screen.width/Screen.height;

            scale.x *= originalAspect/actualAspect;
        }
        else
        {
            float originalAspect = 2/3.0f;
            float actualAspect = (float) Screen.height/Screen.width;
            
            scale.x *= actualAspect/originalAspect;
        }

        center.transform.localScale = scale;

        // The subscriptions are made before the object is deactivated below. Update stays off
        // until OnShow reactivates it.
        IM.ShowConfiguration += OnShow;
        buttonClose.onClick += OnClickClose;
        buttonBack.onClick += OnClickBack;
        buttonCredits.onClick += OnClickCredits;
        buttonGameCenter.onClick += OnClickGameCenter;
        
        // Desactivo mi mismo y mis hijos
        gameObject.SetActive(false);
        configs.SetActive(false);
        credits.SetActive(false);
        textCredits.SetActive(false);
        buttonBack.gameObject.SetActive(false);
        rendererCredits.SetActive(false);

        // Configuro los sonidos
        normalColor = textOn.renderer.material.color;
        SoundEffectsStatic.Load();
        // A stored volume under 0.5 reads as off, and anything else as on. The value is forced to
        // exactly 0 or 1, so the toggles only see those two, but it is not saved here.
        if(SoundEffectsStatic.Volume < 0.5f)
        {
            textSOn.renderer.material.color = normalColor;
            textSOff.renderer.material.color = selectedColor;
            handlerS.transform.position = handlerSA.position;
            SoundEffectsStatic.Volume = 0.0f;
        }
        else
        {
            textSOn.renderer.material.color = selectedColor;
            textSOff.renderer.material.color = normalColor;
            handlerS.transform.position = handlerSB.position;
            SoundEffectsStatic.Volume = 1.0f;
        }

        MusicStatic.Load();
        if(MusicStatic.Volume < 0.5f)
        {
            textOn.renderer.material.color = normalColor;
            textOff.renderer.material.color = selectedColor;
            handler.transform.position = handlerA.position;
            MusicStatic.Volume = 0.0f;
        }
        else
        {
            textOn.renderer.material.color = selectedColor;
            textOff.renderer.material.color = normalColor;
            handler.transform.position = handlerB.position;
            MusicStatic.Volume = 1.0f;
        }
    }

    // Eventos de los botones
    void OnClickClose()
    {
        // Tengo que cerrar
        iTween.ScaleTo(center.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.25f, 
                                                        "easetype", iTween.EaseType.spring, "islocal", true));
        iTween.ColorTo(bg.gameObject, iTween.Hash("a", 0, "time", 0.25f));
        // The IsInvoking check stops repeated taps during the 0.25 s shrink from queuing OnHide
        // more than once.
        if(!IsInvoking("OnHide"))
            this.Invoke("OnHide", 0.25f);
    }

    void OnClickBack()
    {
        // Only the Credits state reacts; ShowConfig deactivates the back button anyway.
        switch(state)
        {
        case State.Credits:
            if(!this.IsInvoking("ShowConfig"))
                this.Invoke("ShowConfig", 0.25f);
            break;
        }
    }

    void OnClickCredits()
    {
        if(!this.IsInvoking("ShowCredits"))
            this.Invoke("ShowCredits", 0.25f);
    }

    void OnClickGameCenter()
    {
        // Ahora mismo no me importan los botones
    }

    /// <summary>
    /// Starts from zero scale and a clear background, so both tween in over 0.5 s, with the
    /// backdrop reaching half alpha. The panel always opens on the settings view.
    /// </summary>
    void OnShow()
    {
        gameObject.SetActive(true);

        // Animo mi entrada
        center.transform.localScale = Vector3.zero;
        bg.renderer.material.color = new Color(0, 0, 0, 0);
        iTween.ScaleTo(center.gameObject, iTween.Hash("scale", scale, "time", 0.5f, 
                                       "easetype", iTween.EaseType.spring, "islocal", true));
        iTween.ColorTo(bg.gameObject, iTween.Hash("a", 0.5f, "time", 0.5f));

        state = State.Config;
        ShowConfig();
    }

    void OnHide()
    {
        // Desactivo mi mismo y mis hijos
        gameObject.SetActive(false);
        textCredits.SetActive(false);

        // Ends the looping credits scroll started in ShowCredits.
        iTween.Stop(cameraCredits);
    }

    void ShowConfig()
    {
        state                   = State.Config;
        configs.SetActive(true);
        credits.SetActive(false);
        textCredits.SetActive(false);
        buttonBack.gameObject.SetActive(false);
        rendererCredits.SetActive(false);
    }

    void ShowCredits()
    {
        state                   = State.Credits;
        configs.SetActive(false);
        credits.SetActive(true);
        textCredits.SetActive(true);
        buttonBack.gameObject.SetActive(true);
        rendererCredits.SetActive(true);

        // The camera starts 2.5 above the top marker and 1 unit back. It then moves linearly over
        // 30 s to 2.5 below the bottom marker at the same depth, jumping back to the start on each
        // loop.
        cameraCredits.transform.position = upperCredits.transform.position + Vector3.up*2.5f - Vector3.forward;
        iTween.MoveTo(cameraCredits, iTween.Hash("position", downCredit.transform.position - Vector3.up*2.5f - Vector3.forward, 
                                                            "easetype", iTween.EaseType.linear, 
                                                            "looptype", iTween.LoopType.loop,
                                                            "time", 30));
    }

    void Update()
    {
        if(Input.GetMouseButtonUp(0))
        {
            // Each check needs a mouse release whose touch ended on the given collider:
            // backTutorial toggles music and backSound toggles sound.
            if (Mouse.GetTouch.state    == TouchPhase.Ended && 
                Mouse.GetTouch.endColl  == backTutorial)
            {
                ChangeMusicState();
            }

            if (Mouse.GetTouch.state    == TouchPhase.Ended && 
                Mouse.GetTouch.endColl  == backSound)
            {
                ChangeSoundState();
            }
        }
    }

    /// <summary>
    /// A volume above 0.5 turns music off: the handle goes to handlerA and the off label takes
    /// selectedColor. Otherwise music turns on, with the handle at handlerB. The new value is saved
    /// before the 0.2 s animations start.
    /// </summary>
    void ChangeMusicState()
    {
        Vector3 newPos; Color oldC, newC;

        if(MusicStatic.Volume > 0.5f)
        {
            oldC = normalColor; newC = selectedColor;
            newPos = handlerA.position;
            MusicStatic.Volume = 0.0f;
        }
        else
        {
            oldC = selectedColor; newC = normalColor;
            newPos = handlerB.position;
            MusicStatic.Volume = 1.0f;
        }

        MusicStatic.Save();
        
        iTween.MoveTo(handler, newPos, 0.2f);
        iTween.ColorTo(textOn, oldC, 0.2f);
        iTween.ColorTo(textOff, newC, 0.2f);
    }

    /// <summary>
    /// Same toggle for sound effects, using the S handle, points and labels.
    /// </summary>
    void ChangeSoundState()
    {
        Vector3 newPos; Color oldC, newC;
        
        if(SoundEffectsStatic.Volume > 0.5f)
        {
            oldC = normalColor; newC = selectedColor;
            newPos = handlerSA.position;
            SoundEffectsStatic.Volume = 0.0f;
        }
        else
        {
            oldC = selectedColor; newC = normalColor;
            newPos = handlerSB.position;
            SoundEffectsStatic.Volume = 1.0f;
        }

        SoundEffectsStatic.Save();

        iTween.MoveTo(handlerS, newPos, 0.2f);
        iTween.ColorTo(textSOn, oldC, 0.2f);
        iTween.ColorTo(textSOff, newC, 0.2f);
    }
}
