/*
 * Keeps a trail in place until Release. After that it is destroyed once more than 1 second has
 * passed and it is off screen, or after 3 seconds in any case.
 */
using UnityEngine;

/// <summary>
/// This script was to pool each skidmark
/// </summary>
public class Skidmark : MonoBehaviour {
	bool isFree;
	float startCount;
	TrailRenderer trail;
	
	void Awake ()
	{
		trail=GetComponent<TrailRenderer>();
		isFree=false;
	}

	void Update () 
	{
		if(!isFree)return;
		if(Time.time-startCount>1&&!renderer.isVisible)Destroy(gameObject);
		if(Time.time-startCount>3)Destroy(gameObject);
	}
	
	public void Release()
	{
		isFree=true;
		startCount=Time.time;
	}
	
	public float scale{set{trail.startWidth=trail.endWidth=value;}}
}
