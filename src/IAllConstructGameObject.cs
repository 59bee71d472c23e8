/*
 * Wraps the game object behind a construct. It offers Unity-style GetComponent and AddComponent
 * limited to Component types, a settable AllConstruct link, reparenting with a local pose, and a
 * rotate call that takes a Unity Space.
 */
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

public interface IAllConstructGameObject : IThreadedGameObject, ITransformer, ISettablePositionAndRotation, IPositionAndRotation, ILocalsToGlobals
{
	T GetComponent<T>() where T : Component;

	T AddComponent<T>() where T : Component;

	AllConstruct AllConstruct { get; set; }

	void MainThreadRotate(int i, float f, int i2, Space self);

	void ParentUp(IAllConstructGameObject parent, Vector3 localPos, Quaternion localRot);

	Transform SubconstructableParent { get; }

	Quaternion SafeGlobalRotationToLocalRotation(Quaternion global);

	void LeaveJustYaw();
}
