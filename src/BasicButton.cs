/*
 * Turns the per-frame touch data from Mouse into a button state machine over one or more
 * colliders. Clicks are reported through onClick and the one-frame click flag, and state changes
 * through onStateChange. Each Update first delivers the change flagged in the previous frame, then
 * moves state by the phase of whichever touch has one of the colliders as its closest hit.
 */
using UnityEngine;
using System.Collections.Generic;


public class BasicButton : MonoBehaviour {
	
	/// <summary>
	/// True only in the frame a click is detected; cleared at the start of every Update and in
	/// OnDisable.
	/// </summary>
	[HideInInspector]
	public bool click;
    /// <summary>
    /// While set, Update drops any non-Normal state to Normal once and then ignores all touches.
    /// </summary>
    public bool block;
	[HideInInspector]
	public ButtonClickStates state;
	/// <summary>
	/// Set when state changes; onStateChange only receives the new state at the start of the next
	/// Update, so listeners run one frame late.
	/// </summary>
	[HideInInspector]
	public bool stateChange;
	[HideInInspector]
	public ButtonClickStates oldState;


    /// <summary>
    /// The Mouse slot that began the press. Mouse reuses its slot objects, so this keeps following
    /// that finger's later phases and tells a drag off the button from a finished touch.
    /// </summary>
    private SimpleTouch oldTouch;

	
	public System.Action onClick;
	public System.Action<ButtonClickStates> onStateChange;


    public bool addOwnCollider = true;
	public List<Collider> colliders = new List<Collider>();

	// Use this for initialization
	void Start(){
		// The object's own collider goes first, ahead of any colliders added in the inspector.
		if(addOwnCollider){
			if(collider)
				colliders.Insert(0, collider);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		click = false;
		
		if(stateChange){
			if(onStateChange != null)
				onStateChange(state);
			stateChange = false;
		}

        if (block)
        {
            if (state != ButtonClickStates.Normal)
            {
                stateChange = true;
                oldState = state;
                state = ButtonClickStates.Normal;
                click = false;
            }

            return;
        }
		
		// Each collider is checked in turn; a later collider's hit overwrites an earlier one in the
		// same frame, and a miss counts only while none of the colliders is hit.
		foreach(Collider coll in colliders){
            
			// Only the closest collider under a touch counts, so a collider hidden behind another
			// one reads as a miss.
			SimpleTouch hit = Mouse.hasCollidedFirstTouch(coll);
			
			if(hit != null){
				
				switch(hit.state){
					
					case TouchPhase.Began:
						stateChange = true;
						oldState = state;
						state = ButtonClickStates.StartPress;
                        oldTouch = hit;
						
						break;
					
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
					
						if(oldState != state)
							oldState = state;
						
						// A touch held since StartPress becomes Press; one that is already moving
						// when it reaches the button, such as a finger dragged in from elsewhere,
						// becomes RollOver.
						if(state == ButtonClickStates.StartPress){
							state = ButtonClickStates.Press;
							stateChange = true;
						}else if(state != ButtonClickStates.Press){
							state = ButtonClickStates.RollOver;
							stateChange = true;
						}
						
						break;
						
					case TouchPhase.Ended:
					
						if(state == ButtonClickStates.Press || state == ButtonClickStates.StartPress){
							// Clicks only if the touch ended under 30 screen pixels from where it
							// began; a 40-pixel drag ends the press with no click.
							if(hit.distPosMag < 30){
								if(onClick != null)
									onClick();
								click = true;
							}
							
							stateChange = true;
							oldState = state;
							state = ButtonClickStates.EndPress;
						} else if(state == ButtonClickStates.RollOver){
							if(hit.distPosMag < 30){
								if(onClick != null)
									onClick();
								click = true;
							}
							
							stateChange = true;
							oldState = state;
							state = ButtonClickStates.EndPressRollOver;
						}
                        oldTouch = null;
						break;
					
				}
			}else if(!colliders.Exists(c => Mouse.hasCollidedFirstTouch(c) != null)){
                // With no collider hit, a finished or absent touch returns the button to Normal,
                // while a touch still held after pressing means it slid off, giving RoolOff.
                if (oldTouch == null || oldTouch.state == TouchPhase.Ended)
                {
                    if (state != ButtonClickStates.Normal)
                    {

                        stateChange = true;
                        oldState = state;
                        state = ButtonClickStates.Normal;
                    }
                }
                else if (state == ButtonClickStates.StartPress || state == ButtonClickStates.Press || state == ButtonClickStates.RollOver)
                {
                    stateChange = true;
                    oldState = state;
                    state = ButtonClickStates.RoolOff;
                }
			}
		}
	}

    void OnDisable()
    {
        click = false;
    }
}
