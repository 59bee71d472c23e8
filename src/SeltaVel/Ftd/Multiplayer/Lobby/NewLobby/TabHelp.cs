/*
 * Moves both the global camera and the demo camera to the planet's default world position raised
 * 50 units, with a 20-degree pitch and 45-degree yaw. The demo camera's position is first
 * converted into main-frame coordinates.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Planets;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby
{
    public static class TabHelp
    {
        public static void NormalUpdate()
        {
            Vector3d defaultWorldPosition = Planet.i.File.Header.DefaultWorldPosition + new Vector3(0.0f, 50f, 0.0f);
            
            CameraManager.GetSingleton().GlobalPosition.PositionUsingUniversalPosition(defaultWorldPosition, Quaternion.Euler(20f, 45f, 0.0f));
            DemoCamera.Singleton.PositionCamera(PlanetList.MainFrame.UniversalPositionToFramePosition(defaultWorldPosition), Quaternion.Euler(20f, 45f, 0.0f));
        }
    }
}
