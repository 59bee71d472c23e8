// Replacement for the framework's LoreDrawing, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// Draws lore labels; drawing is not done here, the label's place is only kept.
	/// </summary>
	public class LoreDrawing
	{
		public Lore LastDrawn { get; private set; }

		public Vector3 LastLabelPoint { get; private set; }

		public void Draw(Lore lore, Vector3 point, Vector2 uiPoint, Vector3 labelPoint)
		{
			LastDrawn = lore;
			LastLabelPoint = labelPoint;
		}

		public void DrawUpdate(Lore lore, Vector3 labelPoint, Vector3 point)
		{
			LastDrawn = lore;
			LastLabelPoint = labelPoint;
		}
	}
}
