/*
 * Draws a label with the repair operation count that moves from each repairer toward its repairee
 * during the current repair interval, either on the map or in the world.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Rz.Transfer;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.ScriptableObjects;
using UnityEngine;

public class RepairDrawer
{
	private SO_OutOfPlayRepairs _s;

	public RepairDrawer()
	{
		// Under unit testing no style is loaded.
		if (!SeltaVel.Core.Constants.Get.IsUnitTesting)
		{
			_s = LazyLoader.OutOfPlayRepairs.Get();
		}
	}

	public void GuiEntry(RepairHistory History, bool onMap)
	{
		// The fraction of the interval that has passed, for example 3 s since the last repair with
		// 10 s between repairs gives 0.3 of the way.
		var progress = History.TimeOfHistory.Since / History.TimeBetweenRepairs;
		if (progress > 1f)
		{
			// Once the interval is over, nothing is drawn.
			return;
		}

		var position = SeltaVel.Core.Constants.Get.CamData.Position;
		var history = History.History;
		for (var i = 0; i < history.Count; i++)
		{
			var repairInfo = history[i];
			var markerPosition = Vector3.Lerp(repairInfo.Repairer.GetGamePositionOfForce(),
				repairInfo.Repairee.GetGamePositionOfForce(), progress);

			if (!SeltaVel.Ftd.Rz.Transfer.SupplyGroups.ShouldIDraw.Ask(onMap, position, markerPosition, repairInfo.Repairee.IsVisible && repairInfo.Repairer.IsVisible,
				out var coords))
			{
				continue;
			}

			// A 20 by 20 label centred on the screen coordinates.
			GUI.Label(new Rect(coords.x - 10f, coords.y - 10f, 20f, 20f), repairInfo.TotalOperations.ToString(),
				_s.STYLE_Heart);
		}
	}
}
