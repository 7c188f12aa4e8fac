// The menu scene (InteractiveInterface): IM, the pointer, a main camera and one object per submenu,
// shared by every script that refers to it.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void Menu()
	{
		Pointer();
		Add<IM>("IM");
	}
}
