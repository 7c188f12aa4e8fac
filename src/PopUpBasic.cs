/*
 * Shows a short-lived popup that reports a purchase outcome. SetUp subscribes Show to IM.ShowPopUp
 * and caches the anchor scale and backdrop alpha that Show and Hide animate between, so it must
 * run before the first popup. Show activates the object, fills text, icons and sound for the
 * message, and tweens the panel and backdrop in. Activation fires OnEnable, which blocks input on
 * the buy screens and options and schedules Hide 1.5 seconds later. Hide tweens everything out,
 * and HideComplete then deactivates the object, so OnDisable restores input.
 */
using UnityEngine;
using System.Collections;

public class PopUpBasic : MonoBehaviour {
    
    #region VARIABLES
    /// <summary>
    /// Popup kinds; each member's trailing comment gives its integer value.
    /// </summary>
    public enum PredefMessage
    {
        Congratulations, //0 
        NoMoney, //1
        NoDiamonds,//2
        BuySuccefull, //3
        BuyFailed, //4
        ContentUnlocked, //5

        Regular, //6
        Adventure, //7
        Ben10, //8 
        Gumball, //9
        Special, //10
    }

    public Renderer iconNoMoney;
    public Renderer iconNoDiamonds;
    public Renderer iconOK;
    public Renderer shine;
    public TextMesh popupMessage;
    public TextMesh popupMessageShadow;
    public TextMesh buttonOKText;
    public TextMesh buttonOKTextShadow;
    public GameObject back;
    public GameObject popUpAnchor;

    /// <summary>
    /// Rest scale of popUpAnchor and resting alpha of the backdrop, captured once in SetUp and used
    /// as the tween-in targets.
    /// </summary>
    private Vector3 oScale;
    private float backAlpha;
    /// <summary>
    /// Per-message display duration, set to 1.5 in each Show case and read by WaitToDisable.
    /// </summary>
    private float time = 1.5f;
    #endregion VARIABLES

    #region PROPERTIES

    #endregion PROPERTIES

    #region METHODS

    /// <summary>
    /// Each call adds one more Show handler to IM.ShowPopUp.
    /// </summary>
    public void SetUp()
    {
        IM.ShowPopUp += Show;

        iconNoMoney.enabled = false;
        iconOK.enabled = false;

        oScale = popUpAnchor.transform.localScale;
        backAlpha = back.renderer.material.color.a;
    }


    /// <summary>
    /// Runs when Show's SetActive(true) activates the object. The Hide delay is fixed at 1.5
    /// seconds here and does not read the time field.
    /// </summary>
    void OnEnable()
    {
        if (BuyElement.inst != null)
        {
            BuyElement.inst.CanInteractuate = false;
        }
        if (BuyUpgrade.inst != null)
        {
            BuyUpgrade.inst.CanInteractuate = false;
        }
        if (BuyCharracter.inst != null)
        {
            BuyCharracter.inst.CanInteractuate = false;
        }

        OptionsController.canInteractuate = false;

        Invoke("Hide", 1.5f);
    }

    private void Show(PredefMessage message)
    {
        string toTranslate = string.Empty;

        // Activated first so the object is active when the tweens below start; on first activation
        // this triggers OnEnable.
        gameObject.SetActive(true);

        StopAllCoroutines();

        Texture2D buttonOkIcon = null;

        LocationText textToApply = null;

        switch (message)
        {
            case PredefMessage.BuySuccefull:
                textToApply = LocalizationManager.GetText("purOK");
                // The English literal is the fallback when no localized entry exists. The same
                // wrapped string goes to both the text and its shadow so they stay aligned.
                popupMessageShadow.text = popupMessage.text = StringHelper.StringBreaker(textToApply == null ? "Your purchase was succefully!" : textToApply.text, 20, LocalizationManager.UseLanguage == SystemLanguage.Arabic);
                iconNoMoney.enabled = false;
                iconOK.enabled = true;
                shine.enabled = false;
                iconNoDiamonds.enabled = false;
                time = 1.5f;
                PlaySound.Play("CREAR-thanks-purchase");
                break;
            case PredefMessage.BuyFailed:
                textToApply = LocalizationManager.GetText("purNo");
                popupMessageShadow.text = popupMessage.text = StringHelper.StringBreaker(textToApply == null ? "Sorry, your purchase was failed!" : textToApply.text, 20, LocalizationManager.UseLanguage == SystemLanguage.Arabic);
                iconNoMoney.enabled = true;
                iconOK.enabled = false;
                shine.enabled = false;
                iconNoDiamonds.enabled = false;
                time = 1.5f;
                break;
            case PredefMessage.Congratulations:
                textToApply = LocalizationManager.GetText("purCong");
                popupMessageShadow.text = popupMessage.text = StringHelper.StringBreaker(textToApply == null ? "Congratulations for your purchase!" : textToApply.text, 20, LocalizationManager.UseLanguage == SystemLanguage.Arabic);
                iconNoMoney.enabled = false;
                iconOK.enabled = true;
                shine.enabled = false;
                iconNoDiamonds.enabled = false;
                time = 1.5f;
                PlaySound.Play("CREAR-thanks-purchase");
                break;
            case PredefMessage.NoMoney:
                textToApply = LocalizationManager.GetText("purNoMoney");
                popupMessageShadow.text = popupMessage.text = StringHelper.StringBreaker(textToApply == null ? "No enough money to purchase this!" : textToApply.text, 20, LocalizationManager.UseLanguage == SystemLanguage.Arabic);
                iconNoMoney.enabled = true;
                iconOK.enabled = false;
                shine.enabled = false;
                iconNoDiamonds.enabled = false;
                time = 1.5f;
                break;
            case PredefMessage.NoDiamonds:
                textToApply = LocalizationManager.GetText("purNoDiamonds");
                popupMessageShadow.text = popupMessage.text = StringHelper.StringBreaker(textToApply == null ? "No enough diamonds to purchase this!" : textToApply.text, 20, LocalizationManager.UseLanguage == SystemLanguage.Arabic);
                iconNoMoney.enabled = false;
                iconOK.enabled = false;
                shine.enabled = false;
                iconNoDiamonds.enabled = true;
                time = 1.5f;
                break;
            // Uses a fixed literal with no lookup, so textToApply stays null and the font block
            // below keeps the current font.
            case PredefMessage.ContentUnlocked:
                popupMessageShadow.text = popupMessage.text = StringHelper.StringBreaker("Compras Restauradas!!", 20, LocalizationManager.UseLanguage == SystemLanguage.Arabic);
                iconNoMoney.enabled = false;
                iconNoDiamonds.enabled = false;
                iconOK.enabled = true;
                shine.enabled = false;
                
                time = 1.5f;
                PlaySound.Play("CREAR-thanks-purchase");
                // A message with no case here, such as Regular, keeps the previous text and icons
                // but still runs the font check and the tween-in below.
                break;
        }

        // A font is switched only when the localized entry names one and FontStore returns it;
        // otherwise both meshes keep their current font.
        if (textToApply != null && !string.IsNullOrEmpty(textToApply.font))
        {
            Font fontToApply = FontStore.GetFont(textToApply.font);

            if(fontToApply != null)
            {
                popupMessage.font = fontToApply;
                popupMessageShadow.font = fontToApply;

                popupMessage.renderer.material = fontToApply.material;
                popupMessageShadow.renderer.material = fontToApply.material;
                // Reading renderer.material gives this renderer its own material instance, so
                // tinting the shadow black leaves the main text's color unchanged.
                popupMessageShadow.renderer.material.color = Color.black;
            }
        }

        // This checks the device language, not LocalizationManager.UseLanguage, and shrinks both
        // meshes to 0.7 for these scripts.
        if (Application.systemLanguage == SystemLanguage.Arabic || Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Turkish)
        {
            popupMessage.characterSize = 0.7f;
            popupMessageShadow.characterSize = 0.7f;
        }

        // The panel starts from zero scale so the spring tween grows it to oScale over 0.5
        // seconds.
        popUpAnchor.transform.localScale = Vector3.zero;
        iTween.ScaleTo(popUpAnchor, iTween.Hash("scale", oScale, "time", 0.50f, "easetype", iTween.EaseType.spring));

        // Alpha is forced to 0 so the 0.75-second fade always runs from transparent up to the
        // backAlpha cached in SetUp.
        Color c = back.renderer.material.color;
        c.a = 0;
        back.renderer.material.color = c;

        iTween.ColorTo(back, iTween.Hash("a", backAlpha, "time", 0.75f));
    }

    /// <summary>
    /// Both tweens take 0.25 seconds, but only the backdrop fade carries the oncomplete, so
    /// HideComplete runs when the fade ends.
    /// </summary>
    private void Hide()
    {
        iTween.ScaleTo(popUpAnchor, iTween.Hash("scale", Vector3.zero,"time", 0.25f, "easetype", iTween.EaseType.spring));
        iTween.ColorTo(back, iTween.Hash("a", 0, "time", 0.25f, "oncomplete", "HideComplete", "oncompletetarget", gameObject));

        if (shine.renderer.enabled) iTween.Stop(shine.gameObject);
    }

    /// <summary>
    /// Mirrors OnEnable by re-enabling input on every screen it blocked.
    /// </summary>
    void OnDisable()
    {
        if (BuyElement.inst != null)
        {
            BuyElement.inst.CanInteractuate = true;
        }
        if (BuyUpgrade.inst != null)
        {
            BuyUpgrade.inst.CanInteractuate = true;
        }
        if (BuyCharracter.inst != null)
        {
            BuyCharracter.inst.CanInteractuate = true;
        }

        OptionsController.canInteractuate = true;
    }

    /// <summary>
    /// Waits the per-message time, then starts the same exit as the Invoke in OnEnable.
    /// </summary>
    IEnumerator WaitToDisable()
    {
        yield return new WaitForSeconds(time);

        Hide();
    }

    /// <summary>
    /// Deactivating here fires OnDisable, which restores input to the other screens.
    /// </summary>
    private void HideComplete()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    #endregion METHODS
}
