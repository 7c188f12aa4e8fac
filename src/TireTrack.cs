/*
 * Builds a growing ribbon mesh for a tire track. Each AddPoint adds a vertex pair across the
 * direction of travel and, from the second call on, two triangles joining it to the previous pair.
 * After Release, the object is destroyed once more than 5 seconds have passed and it is off
 * screen.
 */
using UnityEngine;

/// <summary>
/// This script was to pool each tiretrack
/// </summary>
public class TireTrack : MonoBehaviour {
	public float scale=.5f;
	Mesh mesh;
	MeshFilter filter;
	int meshSize;
	bool isFree;
	float startCount;
	
	void Awake ()
	{
		mesh=new Mesh ();
		filter=GetComponent<MeshFilter>();
		filter.mesh=mesh;
		isFree=false;
	}

	void OnDestroy ()
	{
		Destroy(mesh);
	}

	void Update () 
	{
		if(!isFree)return;
		if(Time.time-startCount>5&&!renderer.isVisible)Destroy(gameObject);
	}
	
	public void Release()
	{
		isFree=true;
		startCount=Time.time;
		mesh.RecalculateBounds();
	}
	
	public void AddPoint(Vector3 point,Vector3 normal,Vector3 dir,float alpha)
	{
		var vs = mesh.vertices;
		var vl = vs.Length;
		System.Array.Resize<Vector3>(ref vs, vl + 2);
		// The cross product points sideways along the surface, so the track's full width is
		// 2*scale (1 unit by default).
		var cross = Vector3.Cross(dir, normal);
		var edge= cross.normalized * scale;
		vs [vl] = edge + point;
		vs [vl + 1] = -edge + point;
		mesh.vertices = vs;
		
		var uvs = mesh.uv;
		System.Array.Resize<Vector2>(ref uvs, vs.Length);
		
		var v = vl * .05f;
		uvs [vl] = new Vector2(0, v);
		uvs [vl + 1] = new Vector2(1, v);
		mesh.uv = uvs;
		
		if (meshSize != 0)
		{
			var triangles = mesh.triangles;
			System.Array.Resize<int>(ref triangles, triangles.Length + 6);
			// k is the previous segment. Old vertices 2k and 2k+1 and new vertices 2k+2 and 2k+3
			// form a quad; on the second call k=0, which gives triangles 0,2,3 and 0,3,1.
			var k = meshSize - 1;
			triangles [k * 6] = k * 2;
			triangles [k * 6 + 1] = k * 2 + 2;
			triangles [k * 6 + 2] = k * 2 + 3;
			triangles [k * 6 + 3] = k * 2;
			triangles [k * 6 + 4] = k * 2 + 3;
			triangles [k * 6 + 5] = k * 2 + 1;
			mesh.triangles = triangles;
		}
		
		var colors = mesh.colors;
		System.Array.Resize<Color>(ref colors, vs.Length);
		colors [colors.Length - 1] = colors [colors.Length - 2] = new Color(1,1,1,alpha);
		mesh.colors=colors;
		
		filter.mesh = mesh;
		meshSize++;
	}
}
