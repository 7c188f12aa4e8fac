/*
 * Lays out the children of this object along the direction vector and slides them with
 * SwipeCupControl's smoothValue. When the control is infinite, Start clones every child twice: one
 * set of copies goes in front of the originals and one after, and the control's index range is
 * widened in Setup. CurrentObj, Current, getSmooth and getObjs expose the expanded list and the
 * control's state to other code.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(SwipeCupControl))]
public class SwipeCup : MonoBehaviour {
	
	private bool started = false;
	private SwipeCupControl swipeCtrl;
	private List<Transform> objs = new List<Transform>();
	private Vector3[] positions;
	private float swipeSmoothFactor = 1f;
	private float swipeSmoothObjects = 1f;
	public Vector3 direction = Vector3.zero;
	
	public void Awake () {
		swipeCtrl = this.GetComponent<SwipeCupControl>();
		foreach(Transform child in this.transform){
			objs.Add(child);
		}
	}


	public void Start () {
		// Set from the original child count before any cloning. In infinite mode, Setup then
		// triples maxValue.
		swipeCtrl.maxValue = objs.Count - 1;
		swipeCtrl.partWidth = (swipeCtrl.horizontal == true ? Screen.width : Screen.height) / direction.magnitude * 2;
		swipeCtrl.Setup();

		// swipeSmoothObjects uses the original count, while Update multiplies the offset by the
		// tripled count. The spacing math depends on that mismatch.
		// A single item (maxValue 0) takes 0.5, as two do.
		swipeSmoothFactor = 0.5f / Mathf.Max(swipeCtrl.maxValue, 1);
		swipeSmoothObjects = swipeSmoothFactor * objs.Count;

		List<Transform> objsFirst = new List<Transform>();
		List<Transform> objsLast = new List<Transform>();
		if(swipeCtrl.infinite){
			GameObject newObjectFirst;
			GameObject newObjectLast;
			for(int i = 0 ; i <  objs.Count ; i++){
				Transform original = objs[i];
				
				// Clones copy the original's local transform. Their final positions come from the
				// spacing applied in Update.
				newObjectFirst = Object.Instantiate(original.gameObject) as GameObject;
				newObjectFirst.transform.parent = this.transform;
				newObjectFirst.transform.localPosition = original.localPosition;
				newObjectFirst.transform.localScale = original.localScale;
				newObjectFirst.transform.localRotation = original.localRotation;
				objsFirst.Add(newObjectFirst.transform);
				
				newObjectLast = Object.Instantiate(original.gameObject) as GameObject;
				newObjectLast.transform.parent = this.transform;
				newObjectLast.transform.localPosition = original.localPosition;
				newObjectLast.transform.localScale = original.localScale;
				newObjectLast.transform.localRotation = original.localRotation;
				objsLast.Add(newObjectLast.transform);
				
			}
			int objsCount = objs.Count;
			// Inserting at i keeps the front copies in order, and appending keeps the back copies
			// in order. For children A B C this gives A' B' C' A B C A'' B'' C''.
			for(int i = 0 ; i <  objsCount ; i++){
				objs.Insert(i, objsFirst[i]);
				objs.Insert(objs.Count, objsLast[i]);
			}
		}
		
		positions = new Vector3[objs.Count];
		for(int i = 0 ; i < objs.Count ; i++){
			positions[i] = objs[i].localPosition;
		}
        // Places the items before the first frame. CurrentObj returns null until the next line
        // sets started.
        Update();
		started = true;
	}

	void Update () {
		var count = objs.Count;
		var offset = swipeCtrl.smoothValue * swipeSmoothFactor * count;
		for (var i = 0; i < count; i++) {
			objs[i].localPosition = positions[i] + (i * swipeSmoothObjects - offset) * direction;
		}
	}
	
	public Transform CurrentObj {
		get {
			if (started) {
				// Indexes the expanded list, so in infinite mode the result may be a clone.
				return objs[swipeCtrl.currentValue];
			} else {
				return null;
			}
		}
	}
	
	public int Current {
		get {
			return swipeCtrl.currentValue;
		}
	}

	public float getSmooth {
		get{
			return swipeCtrl.smoothValue;
		}
	}

	/// <summary>
	/// Returns the live list, clones included, not a copy.
	/// </summary>
	public List<Transform> getObjs{
		get{return this.objs;}
	}
}
