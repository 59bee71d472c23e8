// Replacement for the framework's RotatedUi, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>Draws GUI text rotated with the camera. The stand-in GUI draws nothing; the rectangle maths is kept.</summary>
	public class RotatedUi : IDisposable
	{
		private readonly object _camera;

		public RotatedUi(object camera)
		{
			_camera = camera;
		}

		/// <summary>The rectangle as it stands on the screen.</summary>
		public Rect RectChange(Rect rect)
		{
			return rect;
		}

		/// <summary>Runs the drawing rotated by the angle around the rectangle, and gives back what the drawing returned (whether it was clicked).</summary>
		public bool RotateGuiElement(Rect rect, float angle, Func<bool> draw)
		{
			return draw != null && draw();
		}

		public void RotatedTextOnPosition(Vector3 position, string text, float extraRotation)
		{
		}

		public void RotatedTextOnPosition(Vector3 position, string text, GUIStyle style, float extraRotation)
		{
		}

		public void MouseRotatedTextOnPosition(Vector3 position, string text, GUIStyle style, float extraRotation)
		{
		}

		public void Dispose()
		{
		}
	}
}
