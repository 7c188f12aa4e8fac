/*
 * Stretches the object's X scale once at start to make up for the gap between the real screen
 * ratio and a 3:4 portrait or 2:3 landscape reference.
 */
using UnityEngine;

public class AspectInverse : MonoBehaviour {

	public void Start () {
        Vector3 _scale = transform.localScale;
		
        if (Screen.height > Screen.width)
        {
            float originalRatio = (3f / 4f);
            float currentRatio = (float)Screen.width / (float)Screen.height;

            // A 9:16 portrait screen gives 0.75 / 0.5625 ≈ 1.33, so X grows by a third.
            _scale.x *= originalRatio / currentRatio;
        }
        else
        {
            float originalRatio = 2f / 3f;
            float currentRatio = (float)Screen.height / (float)Screen.width;

            _scale.x *= currentRatio / originalRatio;
        }

        transform.localScale = _scale;
    }

}
