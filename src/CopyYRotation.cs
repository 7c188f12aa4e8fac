using UnityEngine;

public class CopyYRotation : MonoBehaviour {
	public Transform parent;
	
	// Update is called once per frame
	void Update ()
    {
        // Copies the whole rotation, not only Y.
        transform.eulerAngles = parent.eulerAngles;
	}
}
