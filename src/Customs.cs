using UnityEngine;

/// <summary>
/// The stat bars of a bike, shown by CameraBehaviour for the part being looked at: chassis (top
/// speed, acceleration, handling), exhaust (durability, friction, steering) and wheels (grip,
/// stability, traction).
/// </summary>
public class Customs : MonoBehaviour
{
	public int VelMaxBar;
	public int AcceBar;
	public int ManeuBar;

	public int DuraBar;
	public int FrictBar;
	public int SteeringBar;

	public int GripBar;
	public int StabBar;
	public int TractBar;
}
