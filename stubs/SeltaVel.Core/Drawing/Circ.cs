// Replacement for the framework's Circ (a circle drawn on a frame: centre, radius, colour and the team it belongs to), written from its callers.
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
	public class Circ
	{
		/// <summary>The centre, in the frame's positions.</summary>
		public Vector3 P;

		/// <summary>The radius.</summary>
		public float R;

		public Color Color = Color.white;

		/// <summary>The team id the circle belongs to (-1 for none).</summary>
		public int Team = -1;

		/// <summary>The kind of tip shown when the circle is pointed at.</summary>
		public TipType TipType;

		public bool Contains(Vector3 point)
		{
			Vector3 offset = point - P;
			offset.y = 0f;
			return offset.sqrMagnitude <= R * R;
		}
	}
}
