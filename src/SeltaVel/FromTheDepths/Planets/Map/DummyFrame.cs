/*
 * An IReferenceFrame that leaves game-scene values as they are: positions, scales, rotations and
 * directions come back unchanged, every point and mouse position counts as inside the frame, and
 * its represented length is unbounded. Only the mouse, altitude and universe-position methods do
 * real work, and they hand off to the flat-earth mouse helper and the main universe frame.
 */
using SeltaVel.Core.Frames;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public class DummyFrame : IReferenceFrame
    {
        public Vector3 GameToGameOnFrame_Position(Vector3 positionInUnityScene)
        {
            return positionInUnityScene;
        }
        
        public float GameToFrame_Scale (float unitySceneLength)
        {
            return unitySceneLength;
        }
        
        public Quaternion GameToFrame_Rotation(Quaternion unitySceneOrientation)
        {
            return unitySceneOrientation;
        }
        
        public Vector3 GameToFrame_Scale(Vector3 unitySceneCuboidSize)
        {
            return unitySceneCuboidSize;
        }
        
        public bool MousePositionAtSeaLevelInFrame (out Vector3 unitySceneMousePositionInUniversalFrame)
        {
            // Both the point and the bool come straight from the flat-earth sea-level mouse test.
            return MouseInFrame.MousePositionAtSeaLevelFlatEarth(out unitySceneMousePositionInUniversalFrame);
        }
        
        public float RepresentedLength
        {
            get { return Mathf.Infinity; }
        }
        
        public bool IsMouseOnFrame()
        {
            return true;
        }
        
        public bool IsGamePointInFrame(Vector3 p)
        {
            return true;
        }

        public float DistanceBelowWhichFullOrderIsDrawnRatherThanDirectionArrow
        {
            // A fixed threshold of 5000 in scene distance, since nothing in this frame is scaled.
            get { return 5000f; }
        }

        public Vector3 GameToFrame_Direction(Vector3 unitySceneDirectionVector)
        {
            return unitySceneDirectionVector;
        }
        
        public Vector3 GlobalPositionToLocalPosition(Vector3 p)
        {
            return p;
        }
        
        public Vector3 FrameToGame_Scale(Vector3 f)
        {
            return f;
        }

        public void ChangeAltitudeOfFramePoint(
            ref Vector3 position, 
            float altitude, 
            out Vector3 pointAtSeaLevel)
        {
            // The position is moved to the requested altitude through the main frame, by way of
            // PosRot.
            position =
                (Vector3)
                    SeltaVel.Core.UniverseRepresentation.UniMath.MainFrame.MovePointToAltitude(
                        (SeltaVel.Core.UniverseRepresentation.PosRot) position, altitude);
            // The sea-level point is derived from the position already moved above, taken to
            // altitude 0.
            pointAtSeaLevel = (Vector3)
                SeltaVel.Core.UniverseRepresentation.UniMath.MainFrame.MovePointToAltitude(
                    (SeltaVel.Core.UniverseRepresentation.PosRot) position, 0.0f);
        }
        
        public Core.Types.Vector3d FramePositionToUniversePosition (Vector3 framePoint)
        {
            return (SeltaVel.Core.Types.Vector3d) PlanetList.MainFrame.FramePositionToUniversalPosition(framePoint);
        }
    }
}
