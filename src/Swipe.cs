/*
 * Lays out the children of this object, one card per entry in the sibling TournamentMode's
 * tournaments, along the direction vector and slides them as SwipeControl's smoothValue changes.
 * Awake collects the children in hierarchy order, turns the last chosen tournament into the swipe
 * start index by matching names, and records each child's starting rotation. Start sizes the
 * control and caches rest positions. Child i is paired with tournaments[i], so the two orders must
 * match. With ColliderDetection on, Update turns the centred card toward the camera's angle and
 * sends newTournament to the parent when the centred entry changes.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(SwipeControl), typeof(TournamentMode))]
public class Swipe : MonoBehaviour {
	
	[HideInInspector]
	public SwipeControl swipeCtrl;
	[HideInInspector]
	public Transform[] objs;
	private Vector3[] positions;
	private float swipeSmoothFactor = 1f;
	private float swipeSmoothObjects = 1f;
	public Vector3 direction = Vector3.zero;
	
	private int smoothComparator;
	public bool playSound;
	
	private Vector3[] ItemPositions;
    private Vector3 CurrentScale;
	
	public bool ColliderDetection;
	public Camera cam;
	
	//Variaveis da rotacao
	private Vector3[] AllMyLooks;
	private Vector3[] NewMyLooks;
	
	/// <summary>
	/// Each Swipe's Awake resets this to false. While it is true, Update returns at once and the
	/// cards stay where they are.
	/// </summary>
	public static bool BlockSwipe = false;
	private TournamentMode tournament;

    /// <summary>
    /// Holds the tournament last reported to the parent. Update compares it by reference, so
    /// newTournament is sent only when the centred entry changes.
    /// </summary>
    private TournamentMode.TournamentDesc lastTournamentSelected = null;

	void Awake(){
		BlockSwipe = false;
		tournament = this.GetComponent<TournamentMode>();
		swipeCtrl = this.GetComponent<SwipeControl>();
        List<Transform> children = new List<Transform>(this.transform.childCount);
		foreach(Transform child in this.transform){
			children.Add(child);
		}
		this.objs = children.ToArray();
		children.Clear();
		children = null;

        lastTournamentSelected = TournamentControl.lastTournament;

        if (lastTournamentSelected != null) {
            // The first tournament whose name matches wins. With no match, startValue keeps its
            // serialized value.
            for (int i = 0; i < tournament.tournaments.Length; i++) {
                if (lastTournamentSelected.name.Equals(tournament.tournaments[i].name)) {
                    swipeCtrl.startValue = i;
                    break;
                }
            }
        }
        

        // AllMyLooks keeps each card's original rotation. NewMyLooks holds the rotation each card
        // is currently easing toward.
        AllMyLooks = new Vector3[objs.Length];
        NewMyLooks = new Vector3[objs.Length];
        for (int i = 0; i < AllMyLooks.Length; i++) {
            AllMyLooks[i] = objs[i].eulerAngles;
            NewMyLooks[i] = objs[i].eulerAngles;
        }
    }
    
    private void Start() {
		swipeCtrl.maxValue = objs.Length - 1;
        smoothComparator = (int) swipeCtrl.smoothValue;
		// Gives the screen size along the swipe axis, divided by the length of direction, times
		// two. For example, 1024 px wide with direction (2,0,0) gives 1024/2*2 = 1024 px per
		// index. The default zero direction gives an infinite width, so partFactor becomes 0 and
		// drags move nothing.
		swipeCtrl.partWidth = (swipeCtrl.horizontal == true ? Screen.width : Screen.height) / direction.magnitude * 2;
		swipeCtrl.Setup();
        // Setup sets smoothValue to the old currentValue before copying startValue in, so this
        // call moves smoothValue onto the start index. Without it the row would animate over from
        // the old index.
        swipeCtrl.resetSmoothValue();

        // 0.5 / maxValue. With 5 cards, maxValue is 4, so the factor is 0.125. A single card
        // (maxValue 0) takes 0.5, as two do.
        swipeSmoothFactor = 0.5f / Mathf.Max(swipeCtrl.maxValue, 1);
		swipeSmoothObjects = swipeSmoothFactor * objs.Length;
		
		positions = new Vector3[objs.Length];
		for(var i = 0; i < objs.Length; i++){
			positions[i] = objs[i].localPosition;
		}
		// Places the cards once before the first rendered frame.
		Update();
	}


    /// <summary>
    /// Snaps smoothValue to the current index when the panel is re-enabled, so the row does not
    /// slide in. swipeCtrl is already set in Awake, which runs before this.
    /// </summary>
    private void OnEnable() {
        swipeCtrl.resetSmoothValue();
    }

    private void Update() {
        if (BlockSwipe == true)
            return;

        var count = objs.Length;
        var offset = swipeCtrl.smoothValue * swipeSmoothFactor * count;

        for (var i = 0; i < count; i++) {
            // Works out to rest + factor*count*(i - smoothValue)*direction. The card whose index
            // equals smoothValue sits at its rest position. With 5 cards each index step is 0.625
            // direction lengths.
            objs[i].localPosition = positions[i] + (i * swipeSmoothObjects - offset) * direction;

            TournamentControl.CurrentTournamentValue = swipeCtrl.currentValue;
            if (playSound) {
                int currentSwiperSmooth = (int)swipeCtrl.smoothValue;
                if (smoothComparator != currentSwiperSmooth) {
                    smoothComparator = currentSwiperSmooth;
                }
            }
            //Rotacao em torno do eixo Y de cada item na hora que o mesmo estiver na escala maior
            if (ColliderDetection) {
                objs[i].eulerAngles = Vector3.Lerp(objs[i].eulerAngles, NewMyLooks[i], Time.deltaTime * 4);

                if (objs[i] == objs[swipeCtrl.currentValue]) {
                    if (lastTournamentSelected != tournament.tournaments[i]) {
                        // Updates lastTournamentSelected and sends newTournament in one step. The
                        // message goes to the parent transform.
                        transform.parent.SendMessage("newTournament", lastTournamentSelected = tournament.tournaments[i]);
                    }
                }

                // Only the card at currentValue takes the camera's Euler angles as its target.
                // Every other card eases back to its starting rotation at a rate of deltaTime*4
                // per frame.
                if (objs[i] == objs[swipeCtrl.currentValue])
                    NewMyLooks[i] = cam.transform.eulerAngles;
                else
                    NewMyLooks[i] = AllMyLooks[i];
            }
        }
    }
}
