using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	/// <summary>
	/// Shows, on the map of the map editor's tabs, where every instance of the planet that has a
	/// reference frame sits, so that changes to the heightmap that would break a mission can be
	/// seen and avoided.
	/// </summary>
	public static class RefFrameDisplay
	{
		/// <summary>
		/// Labels each instance with a reference frame by name at its reference frame, when that
		/// point is on the screen.
		/// </summary>
		public static void DisplayInstancesWithReferenceFramesOnMap()
		{
			if (Planet.i == null)
			{
				return;
			}
			Planet.i.ModifyAllInstances(delegate(InstanceSpecification instance)
			{
				if (!instance.Header.CommonSettings.HasReferenceFrame)
				{
					return;
				}
				bool onGui;
				Vector2i position = MapToWorld.UniversePositionToGui(instance.Header.CommonSettings.ReferenceFrame, out onGui);
				if (onGui)
				{
					GUI.Label(new Rect(position.x - 100f, position.y - 10f, 200f, 20f), instance.Header.Name.ToString());
				}
			});
		}
	}
}
