/*
 * Turns pointer drags that begin on mouseColl into a fractional position, smoothValue, and a
 * settled index, currentValue, that stays within 0..maxValue. While the press is held, smoothValue
 * follows the pointer at one index per partWidth pixels. On release, a momentum estimate picks the
 * new index. When not touched, SmoothDamp eases smoothValue toward that index. The owner sets
 * maxValue and partWidth and then calls Setup, which also fires onSetupComplete.
 */
using UnityEngine;

public class SwipeControl : MonoBehaviour {

	public bool clik = false;
	public bool smoothClick = false;
	[HideInInspector]
	public float partWidth;
	public int startValue;
	[HideInInspector]
	public int currentValue;
	[HideInInspector]
	public int maxValue;

	public Collider mouseColl;
	public float maxSpeed = 20.0f;
	public bool horizontal = true;
	
	private Matrix4x4 matrix;
	private bool touched = false;
	private bool mouseStartArea = false;
	
	public float smoothValue;
	private float partFactor = 1f;
	private float smoothStartPos;
	private float lastSmoothValue;
	private float smoothDragOffset = 0.2f;
	/// <summary>
	/// The last five smoothValue samples, newest first. smoothValue minus their average is used as
	/// the recent momentum of the drag.
	/// </summary>
	private float[] prevSmoothValue = new float[5];
	
	private float realtimeStamp;
	private float xVelocity;
	
	private Vector3 pos;
	private Vector2 tPos;
	
	[HideInInspector]
	public bool started = false;

    public delegate void OnSetupComplete();
    public event OnSetupComplete onSetupComplete;

	void Awake(){
		started = false;
	}
	
	public void Setup() {
		// Index units per pixel. For a 1024 px partWidth this is about 0.001.
		partFactor = (1 / partWidth);
		// Takes the old currentValue before startValue replaces it, so smoothValue can lag the
		// start index until resetSmoothValue is called.
		smoothValue = currentValue;
		currentValue = startValue;
		matrix = Matrix4x4.identity;
        if (onSetupComplete != null) {
            onSetupComplete();
        }
        started = true;
	}

	float GetAvgValue(float[] arr) {
		float result = 0;
		for (int i = 0; i < arr.Length; i++) {
			result += arr[i];
		}
		return result / arr.Length;
	}

	void FillArrayWithValue(float[] arr, float val) {
		for (int i = 0; i < arr.Length; i++) {
			arr[i] = val;
		}
	}

	void Update () {
		touched = false;
		if (Mouse.State != Mouse.States.normal) {
			// Flips y so the top of the screen is 0. matrix stays identity, so tPos equals pos.
			pos = new Vector3(Input.mousePosition[0], Screen.height - Input.mousePosition[1], 0);
			tPos = matrix.inverse.MultiplyPoint3x4(pos);

            if (Input.GetMouseButtonDown(0) && Mouse.hasCollided(mouseColl)) {
				mouseStartArea = true;
			}

			if (mouseStartArea) {
				touched = true;
				if (Input.GetMouseButtonDown(0)) {
					if (horizontal) {
						// Anchors the drag so smoothValue does not jump on the press frame.
						// Dragging 512 px left with a 1024 px partWidth then adds 0.5.
						smoothStartPos = smoothValue + tPos.x * partFactor;
					} else {
						smoothStartPos = smoothValue + tPos.y * partFactor;
					}
					FillArrayWithValue(prevSmoothValue, smoothValue);
				}

				if (horizontal) {
					smoothValue = smoothStartPos - tPos.x * partFactor;
				} else {
					smoothValue = smoothStartPos - tPos.y * partFactor;
				}

				// A drag may overshoot either end by at most 0.12 index.
				if (smoothValue < -0.12f) {
					smoothValue = -0.12f;
				} else if (smoothValue > (maxValue + 0.12f)) {
					smoothValue = maxValue + 0.12f;
				}

                if (Mouse.State == Mouse.States.endPress) {
					// A release that moved less than 20 px counts as a tap. With clik or
					// smoothClick set, it advances one index. The clamp below holds it at
					// maxValue, so it never wraps.
					if (Mouse.GetTouch.distPosMag < 20) {
						if (clik || smoothClick) {
							currentValue++;
						}
					} else {
						// The index changes only when the projected value, smoothValue plus
						// momentum, differs from currentValue by more than 0.2. For example, with
						// current 2, smooth 2.4 and average 2.2, the projection is 2.6, so the
						// index becomes 3 and xVelocity starts at 0.2.
						if (((currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue)))) > smoothDragOffset) ||
							((currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue)))) < -smoothDragOffset)) {

							currentValue = (int)(Mathf.Round (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))));
							
							xVelocity = (smoothValue - GetAvgValue(prevSmoothValue));
						}
					}
					mouseStartArea = false;
				}
				if (currentValue > maxValue) {
					currentValue = maxValue;
				} else if (currentValue < 0) {
					currentValue = 0;
				}

				for (int i = prevSmoothValue.Length - 1; i > 0; i--) {
					prevSmoothValue[i] = prevSmoothValue[i - 1];
				}
				prevSmoothValue[0] = smoothValue;
			}
		}
		if (!touched) {
			// Uses real time between frames, so Time.timeScale does not slow the easing.
			// smoothTime is 0.3 s and the speed is capped at maxSpeed.
			smoothValue = Mathf.SmoothDamp (smoothValue, currentValue, ref xVelocity, 0.3f, maxSpeed, Time.realtimeSinceStartup - realtimeStamp);
		}
		realtimeStamp = Time.realtimeSinceStartup;
	}

    public void resetSmoothValue() {
        smoothValue = currentValue;
        realtimeStamp = Time.realtimeSinceStartup;
        for (int i = 0; i < prevSmoothValue.Length; i++) {
            prevSmoothValue[i] = smoothValue;
        }
    }
}
