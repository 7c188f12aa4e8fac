/*
 * Shrinks the object by tabletScale once at Start when NaturalOrientation reports an Unknown
 * default orientation.
 */
using UnityEngine;

public class ScaleTabletSmathphone : MonoBehaviour
{
    public float tabletScale = 0.6f;

	void Start()
	{
		if(NaturalOrientation.GetDeviceDefaultOrientation() == NaturalOrientation.DeviceOrientation.Unknown)
		{
			transform.localScale *= tabletScale;
		}
	}
}
