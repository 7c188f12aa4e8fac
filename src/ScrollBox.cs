/*
 * Drags a list with the mouse inside a collider box. While dragging, the list follows the pointer
 * on the enabled axes. After release it coasts with decaying velocity and bounces at the y limits.
 * Setup must run before Update does anything.
 */
using UnityEngine;

public class ScrollBox : MonoBehaviour
{
	#region VARIABLES
	[SerializeField] private bool moveX, moveY;
	[SerializeField] private Camera cam;
	[SerializeField] private Transform list;
	[SerializeField] private Collider box;

	private bool drag;
	private Vector3 offset;

	public float limitX, limitY;
	private bool setup;

	private Vector2 delta;

	private int lastTimeFrame;
	private float deltaTime;
	#endregion VARIABLES

	#region METHODS
	/// <summary>
	/// Negative limits become 0, and the list is reset to local zero.
	/// </summary>
	public void Setup(float lX, float lY)
	{
		limitX = lX;
		limitY = lY;

		if(lX < 0) limitX = 0;
		if(lY < 0) limitY = 0;

		list.localPosition = V3.zero;
		setup = true;

		lastTimeFrame = System.Environment.TickCount;
	}

	private void Update()
	{
		if(setup == false || box == null) return;

		if(Input.GetMouseButtonDown(0) && Mouse.hasCollidedFirst(box))
		{
			drag = true;
			// Keeps the grab point, so the list does not jump to the pointer.
			offset = list.position - cam.ScreenToWorldPoint(Input.mousePosition);
		}

		// Any frame without the button held ends the drag.
		if(Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
		{
			drag = false;
			list.parent = transform;
		}
		
		if(drag)
		{
			Vector3 mPos = cam.ScreenToWorldPoint(Input.mousePosition);
			Vector3 newPos = mPos + offset;
			newPos.z = list.position.z;

			if(!moveX) newPos.x = list.position.x;
			if(!moveY) newPos.y = list.position.y;

			// Stored as old minus new, so the coast below subtracts it to continue in the same
			// direction.
			delta = list.position - newPos;

			list.position = newPos;

			Vector3 pos = list.localPosition;

			if(pos.y < 0) pos.y = 0;
			else if(pos.y > limitY) pos.y = limitY;

			list.localPosition = pos;

			// Recomputed after clamping, so dragging past a limit does not build up an offset.
			offset = list.position - mPos;
		}
		else
		{
			// Delta decays toward zero. With deltaTime 0.02 it keeps 90% each frame.
			delta = Vector2.Lerp(delta, Vector2.zero, deltaTime * 5);

			list.position -= new Vector3(delta.x, delta.y);

			Vector3 pos = list.localPosition;
			
			if(pos.y < 0)
			{
				pos.y = 0;
				// Hitting a limit reverses the y velocity at a quarter of its speed.
				delta.y *= -0.25f;
			}
			else if(pos.y > limitY)
			{
				pos.y = limitY;
				delta.y *= -0.25f;
			}
			
			list.localPosition = pos;
		}

		// Elapsed time comes from Environment.TickCount milliseconds, so it ignores
		// Time.timeScale.
		deltaTime = (System.Environment.TickCount - lastTimeFrame) / 1000f;
		lastTimeFrame = System.Environment.TickCount;
	}

	public void AddItem(Transform item)
	{
		item.parent = list;
	}
	#endregion METHODS
}
