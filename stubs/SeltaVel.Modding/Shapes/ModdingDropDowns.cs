// Replacement for the framework's ModdingDropDowns, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Layouts.DropDowns;

namespace SeltaVel.Modding.Shapes
{
	/// <summary>
	/// Drop-down menus shared by the mod editors: the block geometry whose presets can be applied,
	/// and the geometry chosen in it (shared by every editor).
	/// </summary>
	public static class ModdingDropDowns
	{
		static ModdingDropDowns()
		{
			DDM_BlockGeometryForPresets = new DropDownMenuAlt<BlockGeometry>();
			List<DropDownMenuAltItem<BlockGeometry>> items = new List<DropDownMenuAltItem<BlockGeometry>>();
			foreach (BlockGeometry geometry in Enum.GetValues(typeof(BlockGeometry)))
			{
				items.Add(new DropDownMenuAltItem<BlockGeometry>
				{
					Name = geometry.ToString(),
					ToolTip = geometry.ToString(),
					ObjectForAction = geometry
				});
			}
			DDM_BlockGeometryForPresets.SetItems(items);
		}

		public static DropDownMenuAlt<BlockGeometry> DDM_BlockGeometryForPresets { get; private set; }

		public static BlockGeometry GeometryNowSelected { get; set; } = BlockGeometry.Custom;
	}
}
