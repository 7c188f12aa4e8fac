// A circuit scene: GameplayManager, GUIManager, LoadCars, the cars under carsFather, the checkpoints
// and the main path.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void Circuit()
	{
		MainCamera();
		Add<GameplayManager>("GameplayManager");
	}
}
