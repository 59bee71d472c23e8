/*
 * Presents a force to the fog-of-war system as a viewer with a 20-tile view radius, and gives its
 * position on the map. BagIndex -1 marks a viewer as not registered: AddAsFriendlyUnit calls
 * AddViewer only in that case, and BeingDeletedOrNoLongerFriendly calls RemoveViewer only in the
 * other case.
 */
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;

public class ForceFoW : I_FoWPlayerUnit
{
    public ForceFoW(Force f)
    {
        ViewRadiusInTiles = 20;
        // The -1 tile coordinates mean no tile has been recorded yet.
        PreviousTileX = -1;
        PreviousTileZ = -1;
        PreviousRadiusInTiles = 20;
        BagIndex = -1;
        HasChanged = false;
        _f = f;
    }

    public void AddAsFriendlyUnit()
    {
        if (BagIndex == -1) FoWManager.Instance.AddViewer(this);
    }

    public void BeingDeletedOrNoLongerFriendly()
    {
        if (BagIndex != -1) FoWManager.Instance.RemoveViewer(this);
    }

    /// <summary>
    /// Drops the force reference, which makes Deleted true. It returns null so that a caller can
    /// write field = field.CleanUp().
    /// </summary>
    public ForceFoW CleanUp()
    {
        _f = null;
        return null;
    }

    public Vector3 MapPosition
    {
        get
        {
            if (!Deleted)
            {
                var mapPosition = MapToWorld.GameWorldToLocalOnMap(_f.GetGamePositionOfForce());
                // A value of (-1, -1, -1) from the map conversion is treated as having no map
                // position. In that case, and after deletion, the last good position is returned;
                // before any good position has been found, this is Vector3.zero.
                if (mapPosition != new Vector3(-1f, -1f, -1f))
                {
                    _lastMapPosition = mapPosition;
                    return mapPosition;
                }

                return _lastMapPosition;
            }

            return _lastMapPosition;
        }
    }

    public int ViewRadiusInTiles { get; set; }

    public short PreviousTileX { get; set; }

    public short PreviousTileZ { get; set; }

    public int PreviousRadiusInTiles { get; set; }

    public short BagIndex { get; set; }

    public bool HasChanged { get; set; }

    public bool Deleted => _f == null || _f.Deleted;

    /// <summary>
    /// Compares the force's faction with the local player's team. It reads _f directly, without
    /// checking Deleted.
    /// </summary>
    public bool IsFriendly => _f.FactionId == GAME_STATE.MyTeam;

    private Vector3 _lastMapPosition = Vector3.zero;

    private Force _f;
}
