/*
 * Builds a 4-by-16 grid of Pairs centred on the origin at unit spacing, with x from -1.5 to 1.5
 * and z from -7.5 to 7.5. Each direct child transform is then snapped to its nearest Pair, which
 * ItenSegment.SetSegment copies into its own grid.
 */
using UnityEngine;

public class ItenSegmentDefinition : MonoBehaviour {
	
	public Pair[,] grid;
	
	public void CalculatePoints(){
		int LINHAS = 4;
		int COLUNAS = 16;
		
		grid = new Pair[LINHAS,COLUNAS];
		
		float midLine = LINHAS * 0.5f - 0.5f;
		float midColunm = COLUNAS * 0.5f - 0.5f;
		
		for(int i = 0;i < COLUNAS;i++){
			for(int j = 0;j < LINHAS;j++){
				grid[j,i] = new Pair(new Vector3(j - midLine , 0.0f , i - midColunm ),null,j,i);
			}
		}
		
		foreach(Transform point in transform){
			
			float closestDist = float.MaxValue;
			Pair pair = null;
			foreach(Pair p in grid){
				float dist = Vector3.Distance(p.p,point.localPosition);
		        // The strict comparison keeps the first of several equally near cells. A later
		        // child nearest the same cell overwrites t.
		        if (dist < closestDist) {
		            closestDist = dist;
		            pair = p;
		        }
			}
			if(pair == null){
				continue;
			}
			
			pair.t = point;
		}
	}
	
	/// <summary>
	/// p is the cell position, t is the child snapped there or null, and l and s are the line and
	/// segment indices.
	/// </summary>
	public class Pair{
		public Vector3 p;
		public Transform t;
		public int l;
		public int s;
		
		public Pair(Vector3 position , Transform trans,int line,int segment){
			p = position;
			t = trans;
			l = line;
			s = segment;
		}
	}
}
