/*
 * Scene component that drives Mouse.Instance.Update every frame and sets its layer mask. Lock
 * pauses polling for UnlockTime seconds, 0.35 by default, leaving Mouse's data as it was at the
 * last poll.
 */
using UnityEngine;

public class MouseUpdate : MonoBehaviour {

    public LayerMask useLayers;

    public static MouseUpdate MM;

    bool Block = false;

    public float UnlockTime = 0.35f;

    void Awake()
    {
        MM = this;
        Mouse.layer = useLayers;
    }
	
	// Update is called once per frame
	void Update () {
        if (!MM.Block)
            Mouse.Instance.Update();
	}

    public static void Lock()
    {
        MM.Block = true;
        MM.Invoke("Unlock", MM.UnlockTime);
    }

    void Unlock()
    {
        MM.Block = false;
    }
}
