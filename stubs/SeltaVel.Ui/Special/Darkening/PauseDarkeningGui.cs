// Replacement for the framework's PauseDarkeningGui, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.Darkening
{
	/// <summary>Darkens the screen while the game is paused or the scene is changing.</summary>
	public class PauseDarkeningGui
	{
		public static PauseDarkeningGui Instance { get; } = new PauseDarkeningGui();

		public bool SceneChanging { get; private set; }

		public bool Paused;

		public void StartSceneChange()
		{
			SceneChanging = true;
		}

		public void EndSceneChange()
		{
			SceneChanging = false;
		}

		/// <summary>How dark the screen is: fully during a scene change, half while paused.</summary>
		public float GetAlpha()
		{
			return SceneChanging ? 1f : Paused ? 0.5f : 0f;
		}
	}
}
