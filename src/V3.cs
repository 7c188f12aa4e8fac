using UnityEngine;

/// <summary>
/// Shared unit vectors, so the scripts do not build a new one at each use.
/// </summary>
public static class V3
{
	public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
	public static readonly Vector3 one = new Vector3(1f, 1f, 1f);
	public static readonly Vector3 up = new Vector3(0f, 1f, 0f);
	public static readonly Vector3 down = new Vector3(0f, -1f, 0f);
	public static readonly Vector3 right = new Vector3(1f, 0f, 0f);
	public static readonly Vector3 forward = new Vector3(0f, 0f, 1f);
	public static readonly Vector3 back = new Vector3(0f, 0f, -1f);
}
