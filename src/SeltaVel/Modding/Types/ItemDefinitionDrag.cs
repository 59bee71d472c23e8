using System.Collections.Generic;
using Newtonsoft.Json;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	/// <summary>
	/// How a block takes part in air and water drag: its shape, how much drag each face gives
	/// (positive and negative directions in the block's axes, 1 for a plain cube face), whether it
	/// stops the drag of blocks behind it, and which cells must be clear for its drag to count.
	/// </summary>
	public class ItemDefinitionDrag
	{
		public BlockGeometry Geometry = BlockGeometry.Structural;

		public Vector3 DragFactorPos = Vector3.one;

		public Vector3 DragFactorNeg = Vector3.one;

		public bool DragStopper = true;

		public List<Vector3i> DragClearancePositions = new List<Vector3i>();

		/// <summary>
		/// Whether the editor shows these settings.
		/// </summary>
		[JsonIgnore]
		public bool ViewTheseOptions;

		public ItemDefinitionDrag Copy()
		{
			return new ItemDefinitionDrag
			{
				Geometry = Geometry,
				DragFactorPos = DragFactorPos,
				DragFactorNeg = DragFactorNeg,
				DragStopper = DragStopper,
				DragClearancePositions = new List<Vector3i>(DragClearancePositions),
				ViewTheseOptions = ViewTheseOptions
			};
		}

		/// <summary>
		/// A line of text saying how much drag the block gives.
		/// </summary>
		public string GetDragDescription()
		{
			if (DragFactorPos == Vector3.one && DragFactorNeg == Vector3.one)
			{
				return DragStopper ? "Standard drag" : "Standard drag, does not shield blocks behind it";
			}
			string text = string.Format("Drag factors: +x {0:0.##}, -x {1:0.##}, +y {2:0.##}, -y {3:0.##}, +z {4:0.##}, -z {5:0.##}", DragFactorPos.x, DragFactorNeg.x, DragFactorPos.y, DragFactorNeg.y, DragFactorPos.z, DragFactorNeg.z);
			return DragStopper ? text : text + ", does not shield blocks behind it";
		}

		/// <summary>
		/// Draws the editor for these settings.
		/// </summary>
		public void GuiEntry()
		{
			GUILayout.Label(GetDragDescription());
			DragStopper = GUILayout.Toggle(DragStopper, "Shields the blocks behind it from drag");
		}
	}
}
