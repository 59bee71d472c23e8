/*
 * Keeps a fleet's position and rotation as a permanent global position on the main frame, plus
 * cached, unrounded map board coordinates in mapX and mapY. Each position setter calls
 * GetMapCoords so board lookups stay current, while rotation-only changes skip it. On clients,
 * StateSynched queues server states and UseNetworkInterp writes the interpolated state back
 * through SetUniversalPositionAndRotation.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

public class FleetCurrentPositionalInfo : I_fleetCurrentPosition, I_fleetPositionOrOrder
{
    private readonly IGlobalPosition _globalPosition;

    /// <summary>
    /// Unrounded board section coordinates. Readers round them to the nearest whole section.
    /// </summary>
    public float mapX = 0.0f;
    public float mapY = 0.0f;

    // Running on client
    NetworkInterp NI = new NetworkInterp
    {
        ServerCopySlerpValue = 1,
        ServerCopySlerpValueExtrapolation = 1,
        Delay = 1.2f,
    };

    public void CleanUp()
    {
         _globalPosition.CleanUp() ;
    }

    public FleetCurrentPositionalInfo(Vector3d universalPosition, Quaternion globalRotation)
    {
        _globalPosition = new PermanentGlobalPosition(PlanetList.MainFrame, universalPosition, globalRotation);
        GetMapCoords();
    }

    public IGlobalPosition GetGlobalPositionObject()
    {
        return _globalPosition;
    }

    public void UseNetworkInterp()
    {
        // The current pose is packed into one-element arrays stamped with the current network
        // time. Element 0 of the result is applied, so the position passes through single
        // precision.
        State st = NI.CalculateStateNow(
            new State(new Vector3[] { _globalPosition.GetCoord().UniversalPosition.ToSingle() },
                new Quaternion[] { _globalPosition.Rotation }, GameTimer.Instance.NetworkTime));
        SetUniversalPositionAndRotation(new Vector3d(st.v[0]), st.r[0]);
    }


    public void StateSynched(Vector3d vector3d, Quaternion rotation, double timeStamp)
    {
        // Each queued state keeps the server's own timestamp.
        NI.NewState(new State(new Vector3[] { vector3d.ToSingle() }, new Quaternion[] { rotation },
            timeStamp));
    }

    public Vector3 GetPosition()
    {
        return _globalPosition.Position;
    }

    public void RetreatToUniversalPosition(Vector3d gp)
    {

        _globalPosition.PositionUsingUniversalPosition(gp);
        GetMapCoords();

    }

    public void SetWorldPosition(Vector3 p)
    {
        _globalPosition.Position = p;
        GetMapCoords();
    }

    public void SetWorldRotation(Quaternion r)
    {
        _globalPosition.Rotation = r;
    }

    public Vector3d GetUniversalPosition()
    {
        return _globalPosition.GetCoord().UniversalPosition;
    }

    public Vector3 GetPositionAtSeaLevel()
    {
        Vector3 seaLevelPosition = this._globalPosition.Position;
        // Only y changes, to the world's water level; x and z are kept.
        seaLevelPosition.y = WorldSpecification.i.Physics.WaterLevel;
        return seaLevelPosition;
    }

    public Quaternion GetRotation()
    {
        return _globalPosition.Rotation;
    }

    public BoardCoord GetBoardSectionCoords()
    {
        // Rounds to the nearest integer: mapX 2.6 and mapY -0.4 give BoardEast 3 and BoardNorth 0.
        return new BoardCoord() {BoardEast = Mathf.RoundToInt(mapX), BoardNorth = Mathf.RoundToInt(mapY)};
    }

    public MapBoardSection GetBoardSection()
    {
        return StaticWorld.GetBoardSection(Mathf.RoundToInt(mapX), Mathf.RoundToInt(mapY));
    }

    public void SetUniversalPositionAndRotation(Vector3d universalPosition, Quaternion globalRotation)
    {
        // The position is reapplied, and map coordinates recomputed, only when the universal
        // position differs from the current one.
        if (universalPosition != _globalPosition.GetCoord().UniversalPosition)
        {
            _globalPosition.PositionUsingUniversalPosition(universalPosition);
            GetMapCoords();
        }
        // A rotation whose x component is NaN is replaced by the identity rotation and an error is
        // logged, so that rotation is not stored.
        if (float.IsNaN(globalRotation.x))
        {
            globalRotation = Quaternion.identity;
            AdvLogger.LogError("NAN!!!!");
        }

        _globalPosition.Rotation = globalRotation;
    }

    public void GetMapCoords()
    {
        Vector2 mapCoords = StaticCoordTransforms.UniversalPositionToMapBoardSectionCoordUnrounded(_globalPosition.GetCoord().UniversalPosition);
        
        mapX = mapCoords.x;
        mapY = mapCoords.y;
    }

    public float DistanceToFleet(Fleet F)
    {
        // A null fleet is treated as infinitely far away, so it loses any smaller-than comparison.
        if (F != null)
            return (F.Get_I_fleetCurrentPosition().GetPosition() - GetPosition()).magnitude;
        else
            return float.PositiveInfinity;
    }

    public float DistanceToFleetNoYComponent(Fleet F)
    {
        if (F != null)
        {
            // The height difference is zeroed so only horizontal distance counts.
            Vector3 v = F.Get_I_fleetCurrentPosition().GetPosition() - GetPosition();
            v.y = 0;
            return v.magnitude;
        }
        else
            return float.PositiveInfinity;
    }
}
