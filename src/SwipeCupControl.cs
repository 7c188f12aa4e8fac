/*
 * Turns drags that start on mouseColl into a fractional smoothValue and an index currentValue,
 * then eases smoothValue toward that index. Pointer coordinates are scaled by realSpeed. A press
 * is detected through Mouse.State startPress. An object named "ModuleCups" restores its index from
 * CupsManager.swipePosition in Setup. Objects not named "Packages" ignore input and pause easing
 * while BlockSwipe is set or either purchase panel on IM.Manager is active. With infinite set,
 * Setup widens the index range and Update wraps the index inside it.
 */
using UnityEngine;

public class SwipeCupControl : MonoBehaviour {

	public bool clik = false;
	public bool smoothClick = false;
	public bool infinite = false;
	private int iInitValue = 0;
	private int iMaxValue = 0;
	[HideInInspector]
	public float partWidth;
	public int startValue;
	public int currentValue;
	[HideInInspector]
	public int maxValue;

	public Collider mouseColl;
	public float maxSpeed = 20.0f;
	public float realSpeed = 1.0f;
	public bool horizontal = true;
	
	private Matrix4x4 matrix;
	private bool touched = false;
	private bool mouseStartArea = false;
	
	public float smoothValue;
	private float partFactor = 1f;
	private float smoothStartPos;
	private float lastSmoothValue;
	private float smoothDragOffset = 0.2f;
	private float[] prevSmoothValue = new float[5];
	
	private float realtimeStamp;
	private float xVelocity;
	
	private Vector3 pos;
	private Vector2 tPos;
	
	[HideInInspector]
	public bool started = false;
	
	/// <summary>
	/// A separate static from Swipe.BlockSwipe. Each instance's Awake resets it to false.
	/// </summary>
	public static bool BlockSwipe = false;

    public delegate void OnSetupComplete();
    public event OnSetupComplete onSetupComplete;

	void Awake(){
		BlockSwipe = false;
		started = false;
	}
	
	public void Setup() {
		partFactor = (1 / partWidth);
		smoothValue = currentValue;
		// The restored index is overwritten below when infinite is set.
		if(this.name == "ModuleCups"){
			currentValue = CupsManager.swipePosition;
		}
		matrix = Matrix4x4.identity;
		// With 3 original items, maxValue is 2, so currentValue and iInitValue become 2, iMaxValue
		// becomes 4 and maxValue becomes 6.
		if(infinite == true){
			currentValue = maxValue;
			smoothValue = currentValue;
			iInitValue = currentValue;
			iMaxValue = iInitValue + maxValue;
			maxValue = maxValue * 3;			
		}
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
        if (this.name != "Packages") {
            // Returning here also skips the realtimeStamp update. The first SmoothDamp after
            // unblocking therefore spans the whole blocked time, limited by maxSpeed. Objects not
            // named "Packages" require IM.Manager to be set.
            if (BlockSwipe || IM.Manager.buyManager.gameObject.activeSelf || IM.Manager.buyTournament.gameObject.activeSelf) {
                return;
            }
        }

        touched = false;
		if (Mouse.State != Mouse.States.normal) {
			// A realSpeed of 2 doubles drag sensitivity, which is the same as halving partWidth.
			pos = new Vector3(Input.mousePosition[0], Screen.height - Input.mousePosition[1], 0) * realSpeed;
			tPos = matrix.inverse.MultiplyPoint3x4(pos);

            if (Mouse.State == Mouse.States.startPress && Mouse.hasCollided(mouseColl)) {
				mouseStartArea = true;
			}

			if (mouseStartArea) {
				touched = true;
				if (Mouse.State == Mouse.States.startPress) {
					if (horizontal) {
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

				if (smoothValue < -0.12f) {
					smoothValue = -0.12f;
				} else if (smoothValue > (maxValue + 0.12f)) {
					smoothValue = maxValue + 0.12f;
				}

                if (Mouse.State == Mouse.States.endPress) {
					if (Mouse.GetTouch.distPosMag < 20) {
						if (clik || smoothClick) {
							currentValue++;
						}
					} else {
						if (((currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue)))) > smoothDragOffset) ||
							((currentValue - (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue)))) < -smoothDragOffset)) {
							currentValue = (int)(Mathf.Round (smoothValue + (smoothValue - GetAvgValue(prevSmoothValue))));
							xVelocity = (smoothValue - GetAvgValue(prevSmoothValue));
						}
					}
					mouseStartArea = false;
				}
				// The wrap moves currentValue, smoothValue and the history by the same iInitValue,
				// so the drag offset and momentum carry over. With iInitValue 2, index 4 becomes 2
				// and smoothValue 3.9 becomes 1.9. Index 1 becomes 3, with smoothValue shifted up
				// by 2.
				if(infinite){
					if(currentValue >= iMaxValue){
						currentValue = iInitValue;
						smoothValue -= iInitValue;
						for (int i = 0; i < prevSmoothValue.Length; i++) {
							prevSmoothValue[i] -= iInitValue;
						}
					}else if(currentValue < iInitValue){
						currentValue = iMaxValue -1;
						smoothValue += iInitValue;
						for (int i = 0; i < prevSmoothValue.Length; i++) {
							prevSmoothValue[i] += iInitValue;
						}
					}
				}else{
					// Non-infinite mode clamps to 0..maxValue, as SwipeControl does.
					if (currentValue > maxValue) {
						currentValue = maxValue;
					} else if (currentValue < 0) {
						currentValue = 0;
					}
				}

				for (int i = prevSmoothValue.Length - 1; i > 0; i--) {
					prevSmoothValue[i] = prevSmoothValue[i - 1];
				}
				prevSmoothValue[0] = smoothValue;
			}
		}
		if (!touched) {
			// smoothTime is 0.3 s, measured in real time since the last processed frame.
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
