/*
 * Polls Unity input into six reusable SimpleTouch slots and raycasts each one into the scene to
 * find colliders under it. Slot 5 is the mouse, and touches sit in the slot of their clamped
 * finger id. Mouse.Instance is a lazily built singleton whose Update must run every frame, as
 * MouseUpdate does, before the static queries read that frame's slot list. For the mouse, Update
 * simulates touch phases from button 0, and it also keeps a coarse States value for the main slot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A per-slot record reused across frames; positions are screen pixels, and distPosMag is the drag
/// length from the start point that BasicButton compares with 30.
/// </summary>
public class SimpleTouch{
	public Touch touch;
	
	public int touchID = 5;
	
	public Vector2 beganPos = Vector2.zero;
	public Vector2 currentPos = Vector2.zero;
	public Vector2 deltaPos = Vector2.zero;
	public Vector2 distPos = Vector2.zero;
    public Vector2 endPos = Vector2.zero;
    /// <summary>
    /// Starts at Stationary; with the button up, the mouse simulation turns it into Ended and then
    /// Canceled.
    /// </summary>
    public TouchPhase state = TouchPhase.Stationary;

    /// <summary>
    /// Closest of hits, or an empty RaycastHit with a null collider when nothing was hit.
    /// </summary>
    public RaycastHit hit;

    public RaycastHit[] hits;
    public int collisionCount;

    public float distPosMag;

    public Collider beganColl;
    public Collider currentColl;
    public Collider endColl;

    public bool isTouch;
}

public class Mouse {
	
	
	public enum States{
		normal,
		startPress,
		press,
		endPress
	}
	
	States mouseState;
	
	/// <summary>
	/// Built once in the constructor and reused every frame; index 5 is the mouse.
	/// </summary>
	SimpleTouch[] tHits = new SimpleTouch[6];

    int mainMouseIndex = 0;
	

	
	/// <summary>
	/// Defaults to layer 10 only; MouseUpdate replaces it in Awake.
	/// </summary>
	public static LayerMask layer = 1 << 10;
	
	private static Mouse instance = null;
	
	/// <summary>
	/// Holds only the slots active this frame, rebuilt by each Update; all queries search only this
	/// list.
	/// </summary>
	List<SimpleTouch> hits = new List<SimpleTouch>();

	private Mouse(){
		for(int i=0; i<tHits.Length;i++){
			tHits[i] = new SimpleTouch();
		}

        // The mouse slot is the main one except on Android, IPhonePlayer and BB10Player, where the
        // main slot is 0.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.BB10Player)
        {
            mainMouseIndex = 5;
        }

	}
	
	public static Mouse Instance{
		get {
		
			if(instance == null){
				instance = new Mouse();
				
			}
			
			return instance;
		}
	}
	
	public static SimpleTouch GetTouch{
        get { return Instance.tHits[Instance.mainMouseIndex]; }
	}
	
	public static States State{
        get { return Instance.mouseState; }
	}
	
	/// <summary>
	/// Maps the phase of the last active slot with this finger id to States; an id that is not
	/// active this frame gives normal.
	/// </summary>
	public static States TouchState(int fingerID){
		if(Instance.hits == null)
			return States.normal;
		
		SimpleTouch t = null;
		
		foreach(SimpleTouch h in instance.hits){
			
			if(h.touchID == fingerID){
				t = h;
			}
		}
		
		if(t == null)
			return States.normal;
		
		switch(t.state){
		case TouchPhase.Began:
			return States.startPress;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			return States.press;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			return States.endPress;
		default:
			return States.normal;
		}
		
		
	}
	
	/// <summary>
	/// Matches the collider anywhere along the ray, even behind others, while the First variants
	/// match only the closest hit.
	/// </summary>
	public static int hasCollidedTouchID(Collider coll){
		if(Instance.hits == null)
			return -1;
		
		foreach(SimpleTouch t in Instance.hits)
        {
            foreach (RaycastHit h in t.hits)
            {

                if (h.collider == coll)
                {
                    return t.touchID;
                }
            }
            
		}
		
		return -1;	
	}

    public static SimpleTouch hasCollidedTouch(Collider coll)
    {
        if (Instance.hits == null)
            return null;

        foreach (SimpleTouch t in Instance.hits)
        {
            foreach (RaycastHit h in t.hits)
            {

                if (h.collider == coll)
                {
                    return t;
                }
            }

        }

        return null;
    }



	public static bool hasCollided(Collider coll){
		return hasCollidedTouchID(coll) > -1;
	}
	
	public static int hasCollidedFirstTouchID(Collider coll){
		if(Instance.hits == null)
			return -1;
		
		foreach(SimpleTouch t in instance.hits){
			if(t.hit.collider == coll){
				return t.touchID;
			}
		}
		
		return -1;
	}

    public static SimpleTouch hasCollidedFirstTouch(Collider coll)
    {
        if (Instance.hits == null)
            return null;

        foreach (SimpleTouch t in instance.hits)
        {
            if (t.hit.collider == coll)
            {
                return t;
            }
        }

        return null;
    }
	
	public static bool hasCollidedFirst(Collider coll){
		return hasCollidedFirstTouchID(coll) > -1;
	}

    /// <summary>
    /// Scans for the smallest distance rather than trusting the array order; an empty array gives a
    /// default hit with no collider.
    /// </summary>
    RaycastHit getClosest(RaycastHit[] hits)
    {
        if (hits == null)
            return new RaycastHit();

        if (hits.Length <= 0)
            return new RaycastHit();

        
        RaycastHit closest = hits[0];
        
        foreach (RaycastHit h in hits)
        {
            if (h.distance < closest.distance)
            {
                closest = h;
            }
        }

        return closest;
    }

	
	public void Update(){
        if (hits == null)
            return;

        hits.Clear();

		SimpleTouch touch = tHits[5];
		
		Touch[] touches = Input.touches;
		
		if(touches == null)
			return;
		
		int max = touches.Length;
		
		if(max > 5)
			max = 5;


        Camera cam = Camera.main;
        if (cam == null)
            return;

        // The mouse slot only joins the frame when Input.multiTouchEnabled is false; rays reach 20
        // units and hit only colliders in layer.
        if(!Input.multiTouchEnabled){
			touch.hits = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), 20, layer);
            if (touch.hits != null)
            {
                touch.collisionCount = touch.hits.Length;
            }
			touch.isTouch = false;
			hits.Add(touch);
		}
		
		for(int i=0; i<max; i++){
			Touch t = touches[i];
			
			// Finger ids are clamped into 0..5, so a finger with id 7 shares slot 5 with the
			// mouse.
			touch = tHits[Mathf.Clamp(t.fingerId, 0, tHits.Length-1)];
			
			touch.touch = t;
			touch.touchID = t.fingerId;

            touch.hits = Physics.RaycastAll(cam.ScreenPointToRay(t.position), 20, layer);
            if (touch.hits != null)
            {
                touch.collisionCount = touch.hits.Length;
            }
			touch.isTouch = true;
			
			hits.Add(touch);
		}
		
		
		foreach(SimpleTouch h in hits){
			
			Vector2 pos = Vector2.zero;

            h.hit = getClosest(h.hits);

			
			// Mouse phases are simulated across frames: Canceled while up, Began for one frame on
			// press, Stationary while held, Ended for one frame on release, then Canceled again.
			// The mouse never reports Moved.
			if(!h.isTouch){
				if(Input.GetMouseButton(0)){
					
					switch(h.state){
						
						case TouchPhase.Canceled:
							h.state = TouchPhase.Began;
							break;
						
						case TouchPhase.Began:
							h.state = TouchPhase.Stationary;
							break;
					}
					
				}else{
					switch(h.state){
						case TouchPhase.Began:
						case TouchPhase.Moved:
						case TouchPhase.Stationary:
							h.state = TouchPhase.Ended;
							break;
							
						case TouchPhase.Ended:
							h.state = TouchPhase.Canceled;
							break;
					}
				}
				
				pos = Input.mousePosition;
				
			}else{
				h.state = h.touch.phase;
				pos = h.touch.position;
			}
			
			// Began resets the drag origin, Moved and Stationary track the drag, and Ended or
			// Canceled record where it finished. Example: starting at (100,100) and ending at
			// (130,140) gives distPosMag 50.
			switch(h.state){
				case TouchPhase.Began:
			
					h.beganPos = pos;
					h.currentPos =  pos;
					h.distPos = Vector2.zero;
                    h.distPosMag = 0f;
					h.beganColl = h.currentColl = h.hit.collider;
                    h.endColl = null;
					break;
				
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					h.deltaPos = pos - h.currentPos;
					h.currentPos =  pos;
					h.distPos = pos - h.beganPos;
                    h.distPosMag = h.distPos.magnitude;
                    h.currentColl = h.hit.collider;
                    h.endColl = null;
					break;
					
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					h.endPos = pos;
                    h.distPos = pos - h.beganPos;
                    h.distPosMag = h.distPos.magnitude;
					h.endColl = h.hit.collider;
					break;
			}
		}
		
		// endPress lasts a single Update before falling back to normal.
		if(mouseState == States.endPress){
			mouseState = States.normal;
		}
		
		SimpleTouch simpleTouch = tHits[mainMouseIndex];
		switch(simpleTouch.state){
			
			case TouchPhase.Began:
				mouseState = States.startPress;
				break;
			
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				
				if(mouseState == States.startPress){
					mouseState = States.press;
				}
				break;
				
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				
				if(mouseState == States.press || mouseState == States.startPress){
					mouseState = States.endPress;
				}
				
				break;
		}
		
	}
	
	
	
	
}
