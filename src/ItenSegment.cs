/*
 * Computes a 4-line by 16-segment grid of local points for a track segment, bent sideways by curve
 * and upward by curveY. Each segment registers with SegmentManager and builds its grid in Awake.
 * SetSegment then copies every child that an ItenSegmentDefinition has snapped to a cell, placing
 * the copy at the matching cell of this grid. Clear destroys those copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItenSegment : MonoBehaviour {
	
	public const int LINES = 4;
	public const int SEGMENTS = 16;
	
	public float distX = 1;
	public float distZ = 1;
	public float curve = 0;
	public float curveY = 0f;
	
	[HideInInspector]
	public int closestPoint;
	
	private Vector3[,] grid;
	private List<GameObject> objs = new List<GameObject>();
	// Use this for initialization
	
	void Awake () {
		SegmentManager.AddSegment(this);
		CalculatePoints();
	}
	
	public void Clear(){
		foreach(GameObject go in objs){
			Destroy(go);
		}
		objs.Clear();
	}
	
	public void SetSegment(GameObject seg){
		ItenSegmentDefinition definition = seg.GetComponent<ItenSegmentDefinition>();
		// The definition's grid is built lazily, the first time a segment uses it.
		if(definition.grid == null)
			definition.CalculatePoints();
		
		ItenSegmentDefinition.Pair[,] gr = definition.grid;
		int i,j,width = gr.GetLength(0),height = gr.GetLength(1);
		ItenSegmentDefinition.Pair pair;
		for(i=0;i<width;i++){
			for(j=0;j<height;j++){
				pair = gr[i,j];
				// Cells with no snapped child are skipped, so only real items get copied.
				if(pair.t==null)
					continue;
				
				GameObject g = Instantiate(pair.t.gameObject) as GameObject;
				g.transform.parent = transform;
				
				
				Vector3 tr = g.transform.eulerAngles;
				// Each copy takes the segment's yaw plus 90 degrees, whatever the prefab's own yaw
				// was.
				tr.y = transform.eulerAngles.y + 90;
				g.transform.eulerAngles = tr;
				// The grid comes from Awake, so SetSegment must not run before this segment is
				// awake.
				g.transform.localPosition = grid[pair.l,pair.s];
				
				objs.Add(g);
			}
		}
	}
	
	/// <summary>
	/// Example with distX 4 and distZ 16: addX is 1 and addZ is 1, initX is 1.5 and initZ is 7.5.
	/// Line x then runs -1.5 to 1.5 and segment z runs -7.5 to 7.5, centred on the origin.
	/// </summary>
	void CalculatePoints(){
		grid = new Vector3[LINES,SEGMENTS];
		float addX = distX / LINES;
		float addZ = distZ / SEGMENTS;
		float initX = distX * 0.5f - addX * 0.5f;
		float initZ = distZ * 0.5f - addZ * 0.5f;
		float curveInitX = curve * -0.5f;
		float plusCurve = curve/SEGMENTS;
		
		float curveInitY = curveY * -0.5f;
		float plusCurveY = curveY / SEGMENTS;
		
		for(int i = 0;i<SEGMENTS;i++){
			// curveInitX is stepped before it is used. With curve 16 it takes the values -7 to 8,
			// and squaring them gives a parabola. The sign flip keeps a negative curve bending to
			// the other side.
			curveInitX += plusCurve;
			float curveCalc = curveInitX * curveInitX;
			if(curve < 0f)
				curveCalc *= -1;
			
			curveInitY += plusCurveY;
			float curveCalcY = curveInitY * curveInitY;
			
			if(curveY < 0f)
				curveCalcY *= -1;
			
			for(int j = 0;j <LINES;j++){
				grid[j,i] = new Vector3(addX * j - initX + curveCalc,curveCalcY,addZ * i - initZ);
			}
		}
	}
}
