/*
 * Keeps the main reference frame close to the camera by re-centring the universe when the camera
 * strays too far horizontally. A lazily created singleton registers RefFrameCheckAndShift with the
 * Twelve_Minute game event. On each tick it runs the distance check directly in single player, or
 * only on the server in multiplayer. A shift moves the main frame to the camera's universal
 * position with y forced to zero. A server-side shift is then sent to clients by RPC, and clients
 * apply it through Client_ChangeFrame without sending it on again.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

namespace SeltaVel.Game
{
    public class CoordFrameController
    {
        /// <summary>
        /// Private, so the event registration happens once, when Instance first builds the
        /// singleton.
        /// </summary>
        private CoordFrameController()
        {
            GameEvents.Twelve_Minute.RegWithEvent(RefFrameCheckAndShift);
        }

        public static CoordFrameController Instance
        {
            // Built on first access, which is also the moment the periodic frame check starts
            // running.
            get { return _instance ?? (_instance = new CoordFrameController()); }
        }

        private void RefFrameCheckAndShift(ITimeStep dt)
        {
            if (InstanceSpecification.i.Header.IsAnyMultiplayer)
            {
                MultiplayerLogic();
            }
            else
            {
                // Uses the public MaximumDistanceBeforeShift field, so changing that field changes
                // the trigger distance for later ticks.
                SinglePlayerLogic(MaximumDistanceBeforeShift);
            }
        }

        public void SinglePlayerLogic(float threshold)
        {
            // With no camera there is nothing to measure, so the frame stays where it is.
            if (CameraManager.GetSingleton() != null)
            {
                // Only Roaming mode shifts; any other ReferenceFrameMode leaves the frame fixed.
                if (InstanceSpecification.i.Header.CommonSettings.ReferenceFrameType ==
                    Ftd.Planets.Instances.Headers.ReferenceFrameMode.Roaming)
                {
                    var cameraPosition = CameraManager.GetSingleton().Position;
                    // y component handled elsewhere
                    cameraPosition.y = 0;

                    // Example: camera at (3000, 800, 2000) becomes (3000, 0, 2000), magnitude
                    // √(9,000,000 + 4,000,000) ≈ 3606, which is above 3500 and so triggers a
                    // shift.
                    var offsetMagnitude = cameraPosition.magnitude;
                    if (offsetMagnitude > threshold)
                    {
                        // we'll need to reset the universe to the
                        // appropriate coordinates
                        SetMainFrameUniverseCoords(CameraManager.GetSingleton().GlobalPosition.GetCoord().UniversalPosition,
                            true);
                    }
                }
                else
                {
                }
            }
        }

        private void MultiplayerLogic()
        {
            if (Core.Net.IsServer)
            {
                SinglePlayerLogic(MaximumDistanceBeforeShift);
            }
        }
        
        /// <summary>
        /// needsSync defaults to false so that frame moves applied on a client do not trigger
        /// another broadcast.
        /// </summary>
        public void SetMainFrameUniverseCoords(Vector3d universePosition, bool needsSync = false)
        {
            // NEVER VARY Y
            universePosition.y = 0;

            // The frame is moved with identity rotation, so only translation ever changes.
            PlanetList.MainFrame.MoveFrame(new UniversalTransform(universePosition, Quaternion.identity));


            //One of two things: We are/were the host, in which case we don't need to do anything, or we are a client. In the latter case, we must transmit the updates to the client!
            if (needsSync && Core.Net.IsServer)
            {
                AdvLogger.LogEvent("Telling clients to move frame to " + universePosition.ToStringInteger(), LogOptions.OnlyToOwnLogs);
                InstantComs.GetSingleton().SendRpc(new RpcRequest(n =>
                    ServerOutgoingRpcs.CoordinateFrameChange(n, universePosition)));
            }
        }

        public void Client_ChangeFrame(Vector3d frame)
        {
            AdvLogger.LogEvent("Changing co-ord frame to " + frame.ToStringInteger() + " at server request", LogOptions.None);
            // Called without needsSync, so the client only moves its own frame and sends nothing
            // back.
            SetMainFrameUniverseCoords(frame);
        }

        private static CoordFrameController _instance = null;

        /// <summary>
        /// Compared against the camera's horizontal distance from the frame origin, in the same
        /// units as the camera Position.
        /// </summary>
        public float MaximumDistanceBeforeShift = 3500;
    }
}
