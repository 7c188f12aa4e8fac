/*
 * A singleton popup that asks the player to hold down its ok button. Show stores a callback and
 * scales the panel in. A touch that begins on ok starts a countdown that advances once a second
 * through Invoke, and a mouse-button release cancels it. When the countdown finishes, the callback
 * receives true; the close button passes false instead. Both paths scale the panel to zero and
 * deactivate the object 0.25 s later.
 */
using UnityEngine;

public class ParentaslControlPopUpIngame : MonoBehaviour
{
    [SerializeField]
    private BasicButton ok;
    [SerializeField]
    private BasicButton close;

    [SerializeField]
    private Transform sub;

    private static ParentaslControlPopUpIngame instance = null;

    private System.Action<bool> onEnd;

    private int time = 3;

    private const int frameLimit = 100;
    private int frameRate;
    private int timeLimit;

    public TextMesh CounText;
    public GameObject Counter;

    private void Start()
    {
        // instance is only set here, so a Show call made before this Start runs returns without
        // doing anything.
        instance = this;

        // The panel starts at zero scale and centred, so Show's ScaleTo grows it from nothing to
        // full size.
        sub.localScale = V3.zero;

        Vector3 pos = sub.localPosition;
        pos.x = 0f;
        pos.y = 0f;
        sub.localPosition = pos;

        gameObject.SetActive(false);

        close.onClick += () =>
        {
            if (onEnd != null)
            {
                onEnd(false);
            }
            Hide();
        };
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void Update()
    {
        if (Mouse.GetTouch.state == TouchPhase.Began)
        {
            if (Mouse.hasCollided(ok.collider))
            {
                // With time = 3 the text shows 3, 2 and 1 one second apart, and at the fourth call
                // timeLimit is 0, so the callback fires after about three seconds of holding.
                timeLimit = time;
                Counter.SetActive(true);
                StartCounting();
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            // The release is read from Input.GetMouseButtonUp(0), not from the touch state, and it
            // also hides the counter.
            StopCounting();
        }
    }

    private void StartCounting()
    {
        // At zero the countdown reports success and closes; otherwise it shows the current value,
        // decrements it and schedules itself again one second later.
        if (timeLimit <= 0)
        {
            if (onEnd != null)
            {
                onEnd(true);
            }
            Counter.SetActive(false);
            Hide();
        }
        else
        {
            CounText.text = timeLimit.ToString();
            timeLimit--;
            Invoke("StartCounting", 1);
        }
    }

    private void StopCounting()
    {
        Counter.SetActive(false);
        if (IsInvoking("StartCounting"))
        {
            CancelInvoke("StartCounting");
        }
    }

    private void Hide()
    {
        iTween.ScaleTo(sub.gameObject, iTween.Hash("scale", V3.zero, "time", 0.25f, "easetype", iTween.EaseType.spring));
        // The 0.25 s delay matches the scale-out tween, so the object is deactivated only after it
        // has shrunk.
        Invoke("DisableMe", 0.25f);
    }

    private void DisableMe()
    {
        gameObject.SetActive(false);
    }

    public static void Show(System.Action<bool> OnComplete)
    {
        // If no popup has run Start, or it has been destroyed, the call is ignored and OnComplete
        // is never invoked.
        if (instance == null)
        {
            return;
        }

        instance.onEnd = OnComplete;

        instance.gameObject.SetActive(true);
        iTween.ScaleTo(instance.sub.gameObject, iTween.Hash("scale", V3.one, "time", 0.5f, "easetype", iTween.EaseType.spring));
    }
}
