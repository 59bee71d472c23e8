/*
 * Tracks fog-of-war viewers, answers tile and visibility queries by world position, updates map
 * position, and gets or sets the explored grid as a two-dimensional bool array.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Fow
{
	public interface IFowManager
	{
		void AddViewer(I_FoWPlayerUnit forceFoW);
		void RemoveViewer(I_FoWPlayerUnit forceFoW);
		bool[,] GetExplored();
		FoWTileInfo GetTileFromWorldPosition(Vector3 worldPOsition);
		void SetFowAfterGameChange();
		bool GetVisibleFromWorldPosition(Vector3 worldPosition);
		void UpdateMapPosition(Vector3 mapCentre, float i);
		void SetExplored(bool[,] progressionFoWExplored);
	}
}
