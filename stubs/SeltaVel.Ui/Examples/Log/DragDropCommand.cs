// Replacement for the framework's DragDropCommand, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Examples.Log
{
	/// <summary>Files dropped onto the game window, and where.</summary>
	public class DragDropCommand
	{
		public readonly List<string> Files;

		public readonly Vector2 ScreenPoint;

		public DragDropCommand(List<string> files, Vector2 screenPoint)
		{
			Files = files ?? new List<string>();
			ScreenPoint = screenPoint;
		}
	}
}
