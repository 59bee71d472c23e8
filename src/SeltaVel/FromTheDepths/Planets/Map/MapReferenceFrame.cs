/*
 * An IReferenceFrame for the map view: positions and lengths go through MapToWorld, rotations and
 * directions pass unchanged, and every game point counts as inside the frame. Scaling uses the
 * map's factor for a length of 1, applied by multiplication one way and by division the other, so
 * the two vector scale methods undo each other.
 */
using SeltaVel.Core.Frames;
using SeltaVel.Core.UniverseRepresentation;
using static SeltaVel.Core.UniverseRepresentation.UniMath;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Modding;
using UnityEngine;
using Vector3d = SeltaVel.Core.Types.Vector3d;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public partial class MapReferenceFrame : IReferenceFrame
    {
        public Vector3 GameToGameOnFrame_Position(Vector3 positionInUnityScene)
        {
            return MapToWorld.GameToGameOnMap(positionInUnityScene);
        }
        
        public float GameToFrame_Scale (float unitySceneLength)
        {
            return MapToWorld.WorldScaleToGlobalScale(unitySceneLength);
        }
        
        public Quaternion GameToFrame_Rotation(Quaternion unitySceneOrientation)
        {
            return unitySceneOrientation;
        }
        
        public Vector3 GameToFrame_Scale(Vector3 unitySceneCuboidSize)
        {
            return unitySceneCuboidSize * GameToFrame_Scale(1f);
        }
        
        public bool MousePositionAtSeaLevelInFrame(out Vector3 unitySceneMousePositionInUniversalFrame)
        {
            unitySceneMousePositionInUniversalFrame = MapCameraControl.GetGameWorldMousePosition();
            // A mouse position of exactly zero is taken as no hit, so a real hit at the origin
            // also reports false.
            return unitySceneMousePositionInUniversalFrame != Vector3.zero;
        }
        
        public bool IsMouseOnFrame()
        {
            return MouseInFrame.MousePositionAtSeaLevelFlatEarth(out var _);
        }

        public float RepresentedLength
        {
            get { return Mathf.Infinity; }
        }
        
        public bool IsGamePointInFrame(Vector3 p)
        {
            return true;
        }

        /// <summary>
        /// It has no initializer here, so it reads 0 unless a constructor assigns it.
        /// </summary>
        public float DistanceBelowWhichFullOrderIsDrawnRatherThanDirectionArrow { get; }

        public Vector3 GameToFrame_Direction(Vector3 unitySceneDirectionVector)
        {
            return unitySceneDirectionVector;
        }

        /// <summary>
        /// A game-world position as a position on the map, measured from the map's own origin.
        /// </summary>
        public Vector3 GlobalPositionToLocalPosition(Vector3 p)
        {
            return MapToWorld.GameWorldToLocalOnMap(p);
        }

        /// <summary>
        /// A size on the map back to the game-world size it stands for.
        /// </summary>
        public Vector3 FrameToGame_Scale(Vector3 frameSize)
        {
            // If GameToFrame_Scale(1f) were 0.01, a map box 5 wide maps back to 500, the inverse
            // of GameToFrame_Scale(Vector3).
            return frameSize / GameToFrame_Scale(1f);
        }

        public void ChangeAltitudeOfFramePoint(
            ref Vector3 position, 
            float altitude, 
            out Vector3 pointAtSeaLevel)
        {
            // Altitude on the map is just the y value; the sea-level point keeps the same x and z
            // with y set to 0.
            position.y = altitude;
            pointAtSeaLevel = position;
            pointAtSeaLevel.y = 0;
        }
        
        public Vector3d FramePositionToUniversePosition (Vector3 framePoint)
        {
            return PlanetList.MainFrame.FramePositionToUniversalPosition(framePoint);
        }
    }
}
