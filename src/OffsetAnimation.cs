/*
 * Slides the material's "_Alpha" texture offset vertically over a given time. Animate sets the
 * start point and direction, then enables the component so that Update advances the slide each
 * frame.
 */
using UnityEngine;

public class OffsetAnimation : MonoBehaviour {

    private Vector2 offset;
    private float t;
    private float counter;
    private int dir = 1;

	// Use this for initialization
	void Start () {
        offset = renderer.material.GetTextureOffset("_Alpha");
        // Stays disabled until Animate is called.
        enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        // If counter is 0, y is 0.5; if counter equals t, y is -0.5. Lerp clamps beyond those
        // ends.
        offset.y = -Mathf.Lerp(-.5f, .5f, counter/t);
        renderer.material.SetTextureOffset("_Alpha", offset);
        counter += Time.deltaTime * dir;
	}

    public void Animate(float time, bool toFull = true) {
        t = time;
        if (toFull) {
            counter = 0;
            dir = 1;
        } else {
            counter = time;
            dir = -1;
        }
        enabled = true;
    }
}
