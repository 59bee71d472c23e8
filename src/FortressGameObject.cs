/*
 * Fortress body with a kinematic rigidbody. Over the network the writer sends position then
 * rotation, and the reader reads them in the same order.
 */
using SeltaVel.Core.Help;
using UnityEngine;

public class FortressGameObject : MainConstructGameObject
{
	public override void Awake()
	{
		base.Awake();
		Rigidbody.isKinematic = true;
	}

	public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		Vector3 position = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		if (stream.isWriting)
		{
			position = MainThreadPosition;
			rot = MainThreadRotation;
			stream.Serialize(ref position);
			stream.Serialize(ref rot);
			return;
		}
		stream.Serialize(ref position);
		stream.Serialize(ref rot);
		// The rigidbody is moved only for values that differ from the current ones.
		if (MainThreadPosition != position)
		{
			MainThreadMoveRigidbody(position);
		}
		if (MainThreadRotation != rot)
		{
			MainThreadRotateRigidbody(rot);
		}
	}
}
