/*
 * A fog-of-war viewer with map position and view radius, settable previous tile coordinates and
 * radius, a bag index, and change, deleted and friendly flags.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Fow
{
	public interface I_FoWPlayerUnit
	{
		Vector3 MapPosition { get; }
		int ViewRadiusInTiles { get; set; }
		short PreviousTileX { get; set; }
		short PreviousTileZ { get; set; }
		int PreviousRadiusInTiles { get; set; }
		short BagIndex { get; set; }
		bool HasChanged { get; set; }
		bool Deleted { get; }
		bool IsFriendly { get; }
	}
}
