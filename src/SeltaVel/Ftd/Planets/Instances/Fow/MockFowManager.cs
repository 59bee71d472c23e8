/*
 * Acts as the IFowManager when fog of war is disabled. It ignores viewer registration, map updates
 * and explored-state loading, reports every world position as visible, and returns a fresh 10 by
 * 10 grid of false from GetExplored.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Fow
{
    /// <summary>
    ///     FoW Manager used when FoW is disabled
    /// </summary>
    public class MockFowManager : IFowManager
    {
        public void AddViewer(I_FoWPlayerUnit forceFoW)
        {
        }

        public void RemoveViewer(I_FoWPlayerUnit forceFoW)
        {
        }

        public bool[,] GetExplored()
        {
            return new bool[10, 10];
        }

        public FoWTileInfo GetTileFromWorldPosition(Vector3 worldPOsition)
        {
            // Returns a new default tile on each call, with IsVisible and IsExplored both false.
            return new FoWTileInfo();
        }

        public void SetFowAfterGameChange()
        {
            //Do nothing!
        }

        public bool GetVisibleFromWorldPosition(Vector3 worldPosition)
        {
            return true;
        }

        public void UpdateMapPosition(Vector3 mapCentre, float i)
        {
            //Do nothing
        }

        public void SetExplored(bool[,] progressionFoWExplored)
        {
        }
    }
}
