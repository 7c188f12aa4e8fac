/*
 * During a race, shows one of two ShowAndHideAnim groups depending on which half of the screen the
 * pointer is on. A press on the right half shows left and hides right, and a press on the left
 * half does the opposite. Update runs only between GM.Start and GM.EndRace. The handlers are kept
 * in fields so OnDestroy can remove the same delegates.
 */
using UnityEngine;

public class ShowAndHideSides : MonoBehaviour
{
    private bool showingLeft = false;
    public ShowAndHideAnim[] left;
	public ShowAndHideAnim[] right;
    private System.Action onStart, onEndRace;

    void Start()
    {
        enabled = false;
        GM.Start += onStart = () =>
        {
            // showingLeft is reset to false so that ShowSide(true) passes its early return and the
            // left group shows at race start.
            showingLeft = false;
            ShowSide(true);
            enabled = true;
        };
        GM.EndRace += onEndRace = () =>
        {
            enabled = false;
            foreach (ShowAndHideAnim anim in left)
            {
                anim.HideImd();
            }
            foreach (ShowAndHideAnim anim in right)
            {
                anim.HideImd();
            }
        };

        foreach (ShowAndHideAnim anim in left)
        {
            anim.HideImd();
        }
        foreach (ShowAndHideAnim anim in right)
        {
            anim.HideImd();
        }
    }

    void OnDestroy()
    {
        GM.Start -= onStart;
        GM.EndRace -= onEndRace;
    }

    void Update()
    {
        if (Input.GetMouseButton(0) || Input.touchCount > 0)
        {
            // Side switching is skipped while Mouse.GetTouch reports the pointer over a collider.
            if (Mouse.GetTouch.currentColl == null)
            {
                float xPos = 0f;
                if (Input.GetMouseButton(0))
                {
                    xPos = Input.mousePosition.x;
                }
                if (Input.touchCount > 0)
                {
                    // When there are touches, their position wins over the mouse, using the touch
                    // with the smallest deltaTime.
                    Touch recentTouch = Input.touches[0];

                    foreach (Touch touch in Input.touches)
                    {
                        if (touch.deltaTime < recentTouch.deltaTime)
                        {
                            recentTouch = touch;
                        }
                    }

                    xPos = recentTouch.position.x;
                }

                // On a screen 1080 wide, x = 700 is past 540, so the left group shows.
                ShowSide(xPos > Screen.width * 0.5f);
            }
        }
    }

    private void ShowSide(bool showLeft)
    {
        // Repeating the current side does nothing, so the animations are not restarted every
        // frame.
        if (showingLeft == showLeft)
        {
            return;
        }

        showingLeft = showLeft;

        if (showLeft)
        {
			foreach (ShowAndHideAnim anim in left)
			{
				anim.Show();
			}
			foreach (ShowAndHideAnim anim in right)
			{
				anim.Hide();
			}
        }
        else
        {
			foreach (ShowAndHideAnim anim in left)
			{
				anim.Hide();
			}
			foreach (ShowAndHideAnim anim in right)
			{
				anim.Show();
			}
        }
    }
}
