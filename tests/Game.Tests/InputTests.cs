/*
 * Builds a minimal scene with a main camera, a MouseUpdate pointer and one button two units in
 * front of it, then feeds mouse or touch input through EngineHost and counts onClick calls.
 * ButtonScene has to run first because Play.Fresh clears the world and prefs. Press then
 * subscribes, presses on the button's screen point, moves by the drag and releases, stepping
 * frames between each change so the pointer sees every state.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
	/// <summary>A scene with the pointer (main camera and MouseUpdate) and one button in front of it.</summary>
	static BasicButton ButtonScene()
	{
		Play.Fresh();
		EngineHost.RegisterScene("Button", () => {
			var cam = new GameObject("Main Camera", typeof(Camera));
			cam.tag = "MainCamera";
			// -1 has all 32 bits set, so no bit of useLayers is left clear.
			new GameObject("MouseUpdate", typeof(MouseUpdate)).GetComponent<MouseUpdate>().useLayers = -1;
			var button = new GameObject("Button", typeof(BasicButton), typeof(Collider));
			// The camera sits at the origin looking along +z, so z = 2 puts the button in its
			// view.
			button.transform.position = new Vector3(0, 0, 2);
		});
		EngineHost.LoadScene("Button");
		// Half a second of frames lets the new objects run their start-up before the button is
		// looked up.
		EngineHost.StepSeconds(0.5f);
		return Play.One<BasicButton>();
	}

	static int Press(BasicButton button, Vector3 drag)
	{
		int clicks = 0;
		button.onClick += () => clicks++;
		// The result is in pixels, with z holding depth, so a drag of (30, 0, 0) added to it moves
		// the pointer 30 pixels right at the same depth.
		Vector3 at = Camera.main.WorldToScreenPoint(button.transform.position);
		EngineHost.SetMouse(at, true);
		// Three frames down on the button, then three held at the dragged point, so the pointer
		// sees both the press and the move.
		EngineHost.Step(3);
		EngineHost.SetMouse(at + drag, true);
		EngineHost.Step(3);
		EngineHost.SetMouse(at + drag, false);
		// Five frames after the release give the click time to be raised before clicks is read.
		EngineHost.Step(5);
		return clicks;
	}

	[Fact]
	public void PressAndReleaseOnAButtonClicksOnce()
	{
		Assert.Equal(1, Press(ButtonScene(), Vector3.zero));
	}

	[Fact]
	public void PressDraggedThirtyPixelsDoesNotClick()
	{
		Assert.Equal(0, Press(ButtonScene(), new Vector3(30, 0, 0)));
	}

	[Fact]
	public void AQuickTapClicksOnceAndEndsThePointersPress()
	{
		BasicButton button = ButtonScene();
		int clicks = 0;
		button.onClick += () => clicks++;
		// The finger is down for one frame only.
		Vector2 at = Camera.main.WorldToScreenPoint(button.transform.position);
		// Began and Ended arrive in consecutive frames, and each Play.Fingers call steps exactly
		// one frame.
		Play.Fingers(EngineHost.MakeTouch(0, at, Vector2.zero, TouchPhase.Began));
		Play.Fingers(EngineHost.MakeTouch(0, at, Vector2.zero, TouchPhase.Ended));
		Assert.Equal(Mouse.States.endPress, Mouse.State);
		// An empty call lifts all fingers and releases the mouse, so the press can finish and the
		// state can return to normal.
		Play.Fingers();
		EngineHost.Step(3);
		Assert.Equal(1, clicks);
		Assert.Equal(Mouse.States.normal, Mouse.State);
	}

	[Fact]
	public void AButtonPressedOnOneOfItsTwoCollidersClicks()
	{
		BasicButton button = ButtonScene();
		var other = new GameObject("Other", typeof(Collider));
		other.transform.position = new Vector3(5, 0, 2);
		// The press below still lands on the button's own position, so this checks that the added
		// collider does not change the single click.
		button.colliders.Add(other.collider);
		Assert.Equal(1, Press(button, Vector3.zero));
	}
}
