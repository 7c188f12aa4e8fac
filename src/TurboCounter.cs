/*
 * Shows the main car's turbo count on this TextMesh as "x" plus the number, blank below 2,
 * updating 0.4 seconds after each change with a punch-scale.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TurboCounter : MonoBehaviour {
    private TextMesh text;
    private Car c;

    private int lastTurbo = -1;

    private void Awake() {
        text = GetComponent<TextMesh>();
    }

    private void Start() {
        c = GM.mainCar;
    }

    private void Update() {
        if (c.turbos != lastTurbo) {
            lastTurbo = c.turbos;
            // Rapid changes restart the wait, so only the latest count is shown.
            StopAllCoroutines();
            StartCoroutine(WaitEndAnim());
        }
    }

    private IEnumerator WaitEndAnim() {
        yield return new WaitForSeconds(0.4f);
        text.text = lastTurbo < 2 ? string.Empty : "x" + lastTurbo;
        iTween.PunchScale(gameObject, V3.one, 1f);
    }
}
