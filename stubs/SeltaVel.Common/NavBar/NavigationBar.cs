// Replacement for the framework's NavigationBar, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Common.NavBar
{
	/// <summary>
	/// The compass bar across the top of the screen: the camera's heading, and a mark for each
	/// object at its bearing from the camera. The marks of the last draw are kept; the stand-in
	/// GUI shows nothing.
	/// </summary>
	public class NavigationBar
	{
		public struct Mark
		{
			public float Bearing;
			public string Label;
			public Color Color;
		}

		public float Heading { get; private set; }

		public List<Mark> Marks { get; } = new List<Mark>();

		/// <summary>Takes the camera's compass heading (degrees clockwise from north) for the bar.</summary>
		public void DrawNavBar(Transform camera)
		{
			Marks.Clear();
			if (camera == null)
			{
				return;
			}
			Heading = CompassBearing(camera.forward);
		}

		/// <summary>Marks each object at its bearing relative to the camera's heading, with its label and colour.</summary>
		public void DrawObjects<T>(Transform camera, IEnumerable<T> objects, Func<T, Vector3> position, Func<T, string> label, Func<T, Color> color)
		{
			if (camera == null || objects == null)
			{
				return;
			}
			foreach (T item in objects)
			{
				Vector3 offset = position(item) - camera.position;
				if (offset.x == 0f && offset.z == 0f)
				{
					continue;
				}
				Marks.Add(new Mark
				{
					Bearing = Mathf.DeltaAngle(Heading, CompassBearing(offset)),
					Label = label(item),
					Color = color(item)
				});
			}
		}

		private static float CompassBearing(Vector3 direction)
		{
			return Mathf.Repeat(Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 360f);
		}
	}
}
