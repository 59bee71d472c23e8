/*
 * A plain mutable holder for one Unity colour value.
 */
using UnityEngine;

namespace SeltaVel.Core.Returns.Colors
{
	public class PaintColorCache
	{
		public Color Color { get; set; }
	}
}
