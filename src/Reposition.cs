/*
 * Each frame this forwards an update to the Mouse singleton; its fields and empty Start hold no
 * logic.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Reposition : MonoBehaviour {
	public Transform[]pos;
	public GameObject[]cam;
	public WheelCollider[] backWheels;
	public Collider left;
	public Collider right;
	Vector2 wheelOPos;
	public Camera guiCam;
	
	void Start () {
	}
	
	void Update()
	{
		Mouse.Instance.Update();
	}
}
