// Replacement for the framework's IReferenceFrame (a view of the game scene, such as the map, with its own positions and scale), written from its implementers and callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Frames
{
	public interface IReferenceFrame
	{
		/// <summary>The length of the game the frame shows.</summary>
		float RepresentedLength { get; }

		float DistanceBelowWhichFullOrderIsDrawnRatherThanDirectionArrow { get; }

		Vector3 GameToGameOnFrame_Position(Vector3 positionInUnityScene);

		float GameToFrame_Scale(float unitySceneLength);

		Vector3 GameToFrame_Scale(Vector3 unitySceneCuboidSize);

		Quaternion GameToFrame_Rotation(Quaternion unitySceneOrientation);

		Vector3 GameToFrame_Direction(Vector3 unitySceneDirectionVector);

		Vector3 FrameToGame_Scale(Vector3 frameSize);

		Vector3 GlobalPositionToLocalPosition(Vector3 position);

		bool MousePositionAtSeaLevelInFrame(out Vector3 unitySceneMousePositionInUniversalFrame);

		bool IsMouseOnFrame();

		bool IsGamePointInFrame(Vector3 position);

		void ChangeAltitudeOfFramePoint(ref Vector3 position, float altitude, out Vector3 pointAtSeaLevel);

		Vector3d FramePositionToUniversePosition(Vector3 framePoint);
	}
}
