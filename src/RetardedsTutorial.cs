/*
 * Fires the Animator's "Start" trigger on each enable and "Exit" when the close button is clicked.
 */
using UnityEngine;

public class RetardedsTutorial : MonoBehaviour {

    [SerializeField]
    private BasicButton closeButton;

	// Use this for initialization
	void Start () {
        closeButton.onClick += delegate {
            GetComponent<Animator>().SetTrigger("Exit");
        };
	}

    void OnEnable() {
        GetComponent<Animator>().SetTrigger("Start");
    }

    /// <summary>
    /// Deactivates the object, so the next activation replays "Start".
    /// </summary>
    public void Disable() {
        gameObject.SetActive(false);
    }
}
