/*
 * Writes the race's lap total into the attached TextMesh once at Start, prefixed with a slash,
 * such as "/3".
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LapsCounter : MonoBehaviour {
    private TextMesh text;

    private void Awake() {
        text = GetComponent<TextMesh>();
    }

    // Use this for initialization
    void Start () {
        text.text = "/" + GM.laps;
    }
}
