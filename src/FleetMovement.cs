/*
 * Moves a fleet across the map. It owns the fleet's FleetCurrentPositionalInfo and, once
 * CreateOrdersObject has run, its FleetMovementOrders; CleanUp and the fixed update both depend on
 * these. On non-clients, RunPositionFixedUpdate clamps the universal position to the board and
 * terrain, pulls the fleet toward a flagship, advances along the current order's waypoints and
 * writes the result back. On clients it applies network interpolation instead and trims stale path
 * nodes for the local team's fleets. Speed and altitude limits come from the slowest non-drone
 * force and the most restrictive force.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

public class FleetMovement
{
    

    /// <summary>
    /// Requires CreateOrdersObject to have run, because orders is dereferenced. F is cleared last.
    /// </summary>
    public void CleanUp()
    {
        currentPositionalInfo.CleanUp() ;
        orders.CleanUp();
        F = null;
    }

    public bool GroundLocked { get; private set;}
    public bool LandLocked { get; private set;}
    public bool WaterLocked { get; private set;}

    /// <summary>
    /// Upper limit of 10000 until CalculateMaximumAltitude lowers it.
    /// </summary>
    public float MaxAltitude { get; private set; } = 10000;

    [System.NonSerialized]
    private Fleet F = null;

    public FleetMovementOrders Get_I_fleetOrders()
    {
        return orders;
    }

    public I_fleetCurrentPosition Get_I_fleetCurrentPosition()
    {
        return currentPositionalInfo;
    }

    private FleetCurrentPositionalInfo currentPositionalInfo = null;
    private FleetMovementOrders orders = null;
    /// <summary>
    /// Refreshed on each fixed update from the unrounded map coordinates.
    /// </summary>
    public float boardSectionDistanceFromClosestCamera = 0; 

    /// <summary>
    /// Starts at 5 until CalculateMaximumSpeed replaces it. Used both for following the flagship
    /// and for moving toward orders.
    /// </summary>
    public float topSpeed = 5.0f;

    public FleetMovement(Fleet F, Vector3d universalPosition, Quaternion rotation)
    {
        // Only yaw is kept, so the fleet starts level.
        rotation = Angles.RemoveRollAndPitch(rotation);
        this.F = F;
        currentPositionalInfo = new FleetCurrentPositionalInfo(universalPosition, rotation);
    }

    /// <summary>
    /// Kept out of the constructor. It must run before RunPositionFixedUpdate,
    /// RunClientPositionUpdate or CleanUp touch orders.
    /// </summary>
    public void CreateOrdersObject()
    {
        orders = new FleetMovementOrders(F, currentPositionalInfo);
    }

    public float GetSpinSpeed()
    {
        float engSpeed = 100;

        foreach (var force in F.forces)
        {
            // Each force's turn rate is its current speed divided by its distance from the fleet,
            // with that distance at least 10. Speed 20 at distance 40 gives 0.5 rad/s, and at
            // distance 5 gives 2. The slowest force limits the fleet, and the result is capped at
            // 100.
            engSpeed = Mathf.Min(engSpeed, force.GetSpeedNow() / Mathf.Max(10, force.GetDistanceFromFleet()));
        }

        // Converted to degrees per second for RotateTowards: 0.5 rad/s becomes about 28.6, and a
        // fleet with no forces gets about 5730.
        return Mathf.Rad2Deg * engSpeed;
    }


    public void RunClientPositionUpdate()
    {
        if (Net.IsClient)
        {
            currentPositionalInfo.UseNetworkInterp();

            // Client side only algorithms go here

            if (F.FactionId == GAME_STATE.MyTeam)
            {
                // Runs on the client for the local team's fleets only. On a fresh new order, path
                // nodes behind the current position are removed.
                OrderValidity ov = orders.Orders.GetOrder(out var orderevent);
                Vector3d pos = currentPositionalInfo.GetUniversalPosition();

                if (ov == OrderValidity.New)
                {
                    if (orderevent.AuxPacket.NodeManager.IsFreshAndNeedsChecking())
                    {
                        orderevent.AuxPacket.NodeManager.RemoveUpToThisUniversalPoint(pos);
                    }
                }


                // When a flagship is in play the fleet looks 50 nodes ahead, otherwise 2.
                int nodeCount = F.FlagshipInPlay() ? 50 : 2;
                orderevent.ReturnNextUniversalWaypoint(pos, nodeCount, out _);
            }
        }
    }


    public void RunPositionFixedUpdate()
    {
        orders.UpdateFleetBasedOrders();
        boardSectionDistanceFromClosestCamera = StaticPlayers.GetBoardLengthsFromClosestCamera(new Vector2(currentPositionalInfo.mapX, currentPositionalInfo.mapY));

        if (Net.IsClient)
        {
            RunClientPositionUpdate();
        }
        else if (Net.NotClient)
        {
            Vector3d UP = currentPositionalInfo.GetUniversalPosition();

            // Outside adventure mode the position is clamped to the board layout.
            if (!InstanceSpecification.i.Header.IsAdventure)
                UP = WorldSpecification.i.BoardLayout.KeepOnBoard(UP);

            Quaternion R = currentPositionalInfo.GetRotation();
            R = Angles.RemoveRollAndPitch(R);

            // Apply constraints

            float terrainAltitude = StaticTerrainAltitude.AltitudeForUniversalPosition(UP);
            // When the position is below the terrain, y is raised exactly to the terrain altitude.
            if (UP.y < terrainAltitude) // No less than the terrain
                UP.y += terrainAltitude - UP.y;

            // Computed once and reused by both rotation steps.
            float spinSpeed = GetSpinSpeed();


            // Mothership movement
            if (F.HasFlagship && F.MovementAllowed(enumFleetMovementType.WithFlagship))
            {
                Vector3d pos = F.GetFlagship().GetUniversalPositionOfForce(true);
                double   D   = (UP - pos).magnitude;

                // The fleet snaps to an in-play flagship that is more than 500 away. Otherwise it
                // closes on the flagship at 1.5 times top speed, for example 15 for a top speed of
                // 10.
                if (D > 500 && F.GetFlagship().State == enumForceState.InPlay)
                {
                    UP = pos;
                }
                else
                    UP += MoveAToB.MoveAToBAtSpeed(UP, pos, topSpeed * 1.5f);
            }


            // Movement order
            OrderValidity validity = orders.Orders.GetOrder(out var orderevent);

            if (validity == OrderValidity.New || validity == OrderValidity.Arrived)
            {
                // Fresh node lists are first trimmed up to the clamped current position.
                if (orderevent.AuxPacket.NodeManager.IsFreshAndNeedsChecking())
                {
                    orderevent.AuxPacket.NodeManager.RemoveUpToThisUniversalPoint(UP);
                }

                int nodeCount = F.FlagshipInPlay() ? 50 : 2;
                // The order also reports hurryup, which later raises the node count used for the
                // reached test.
                Vector3d v = orderevent.ReturnNextUniversalWaypoint(UP, nodeCount, out var hurryup);
                Quaternion target = orderevent.Point.GetRotationInFrame(PlanetList.MainFrame);

                // Option to disable for testing
                if (SeltaVel.Core.Constants.Get.IsUnitTesting)
                {
                    // Unit tests use the RotateTowards extension instead of Unity's static method.
                    R = R.RotateTowards(target, spinSpeed * GameTimer.Instance.DeltaTimeCache);
                }
                else
                    R = Quaternion.RotateTowards(R, target, spinSpeed * GameTimer.Instance.DeltaTimeCache);

                // This is the way we do it...just no pitch really
                UP.y += MoveAToB.MoveAToBAtSpeedLinear((float)UP.y, (float)v.y, topSpeed);
                

                // Move towards the end point
                if (F.FlagshipInPlay() == false && F.MovementAllowed(enumFleetMovementType.ToMoveOrder))
                    UP += MoveAToB.MoveAToBAtSpeed(UP, v, System.Math.Min(orderevent.SpeedLimit, topSpeed));


                // We've just moved
                currentPositionalInfo.SetUniversalPositionAndRotation(UP, R);


                // Only new orders are tested for being reached. Hurryup widens the test to 500
                // nodes, and the last argument is true when the flagship is in play.
                if (validity == OrderValidity.New)
                {
                    // Most likely blocked
                    if (hurryup)
                        nodeCount = 500;

                    if (F.FlagshipInPlay() == false)
                    {
                        // Possible order reached event

                        if (orders.Orders.AssessOrderReached(PlanetList.MainFrame, nodeCount, false))
                        {
                            // Only player teams notify AIWaypointControl that the order was
                            // reached.
                            if (F.IsAPlayerTeam) // Ew. I need to use Hybrids for player teams, so to break out events I need to use this ew thing...
                            {
                                AIWaypointControl.Instance.FleetOrderWasReached(F.Id);
                            }
                        }
                    }
                    else
                    {
                        // Possible order reached event

                        if (orders.Orders.AssessOrderReached(PlanetList.MainFrame, nodeCount, true))
                        {
                            if (F.IsAPlayerTeam)
                            {
                                AIWaypointControl.Instance.FleetOrderWasReached(F.Id);
                            }
                        }
                    }
                }
            }
            else if (validity == OrderValidity.Arrived)
            {
                // Rotate towards it
                Quaternion target = orderevent.Point.GetRotationInFrame(PlanetList.MainFrame);
                // Turns toward the order's rotation without moving.
                R = Quaternion.RotateTowards(R, target, spinSpeed * GameTimer.Instance.DeltaTimeCache);

                currentPositionalInfo.SetUniversalPositionAndRotation(UP, R);
            }
            else
            {
                // The position is still written back so the board, terrain and flagship
                // adjustments take effect even without an order.
                currentPositionalInfo.SetUniversalPositionAndRotation(UP, R);
            }
        }
    }


    public Vector3 GlobalToLocal(Vector3 global)
    {
        // Uses the fleet's world position and rotation as the local frame.
        return Transforms.GlobalToLocal(global, currentPositionalInfo.GetPosition(), currentPositionalInfo.GetRotation());
    }

    public Vector3 LocalToGlobal(Vector3 local)
    {
        return Transforms.LocalToGlobal(local, currentPositionalInfo.GetPosition(), currentPositionalInfo.GetRotation());
    }

    public Quaternion GlobalRotationToLocalRotation(Quaternion global)
    {
        return Transforms.GlobalRotationToLocalRotation(global, currentPositionalInfo.GetRotation());
    }

    public Quaternion LocalRotationToGlobalRotation(Quaternion local)
    {
        return Transforms.LocalRotationToGlobalRotation(local, currentPositionalInfo.GetRotation());
    }

    public Vector3 GetGlobalPosition()
    {
        return currentPositionalInfo.GetPosition();
    }

    public Vector3 GetGlobalPositionAtSeaLevel()
    {
        Vector3 seaLevelPosition = this.currentPositionalInfo.GetPosition();
        // Here y is set to 0, whereas the positional info's sea-level version uses the world water
        // level.
        seaLevelPosition.y = 0f;
        return seaLevelPosition;
    }
        

    public void CalculateMaximumAltitude()
    {
        // All limits are reset, then combined over every force. One force that can't fly
        // ground-locks the fleet, one that can't cross land water-locks it, and one that can't
        // cross water land-locks it.
        MaxAltitude = 10000;
        GroundLocked = false;
        WaterLocked = false;
        LandLocked = false;

        foreach (Force f in F.forces)
        {
           if (!f.ForceCanBeAirborne)
            {
                GroundLocked = true;
            }

            if (!f.ForceCanGoOverLand)
            {
                WaterLocked = true;
            }

            if (!f.ForceCanGoOverWater)
            {
                LandLocked = true;
            }

            // The lowest current maximum altitude among the forces wins.
            MaxAltitude = Mathf.Min(f.GetMaxAltitudeNow(), MaxAltitude);
        }

        if (GroundLocked)
        {
            // A ground-locked fleet gets a maximum altitude of 0.
            MaxAltitude = 0;
        }
    }

    public void CalculateMaximumSpeed()
    {
        topSpeed = 10000;


        for (int i = 0; i < F.forces.Count; i++)
        {
            Force f = F.forces[i];

            // Drones are left out, so non-drone forces with speeds 12 and 8 give a top speed of 8.
            if (f.MothershipAndDrone.IsDrone == false)
            { 
                topSpeed = Mathf.Min(f.GetSpeedNow(), topSpeed);
            }
        }

        // The 10000 value is a sentinel: if no non-drone force lowered it, the top speed becomes
        // 0.
        if (topSpeed == 10000)
            topSpeed = 0;
    }

    public float GetTopSpeed()
    {
        return topSpeed;
    }
}
