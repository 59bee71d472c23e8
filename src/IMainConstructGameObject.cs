/*
 * Game-object contract for a main construct. It combines the transform and position-and-rotation
 * interfaces with a settable link back to the MainConstruct and with main-thread calls that move
 * and rotate the rigidbody.
 */
using SeltaVel.Core.UniverseRepresentation;

public interface IMainConstructGameObject : IAllConstructGameObject, IThreadedGameObject, ITransformer, ISettablePositionAndRotation, IPositionAndRotation, ILocalsToGlobals
{
	MainConstruct MainConstruct { get; set; }

	void MainThreadMoveRigidbody(UnityEngine.Vector3 position);

	void MainThreadRotateRigidbody(UnityEngine.Quaternion rotation);
}
