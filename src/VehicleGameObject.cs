/*
 * Exchanges vehicle motion and controls over the network. The writer sends position, velocity,
 * rotation, angular velocity, force and torque, then a control count and that many floats, and the
 * reader has to read in exactly this order. Received force and torque are stored as the
 * server-provided values, and the full sample goes to AllConstruct.NI as a new State with its
 * timestamp.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using UnityEngine;

public class VehicleGameObject : MainConstructGameObject
{
	public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		Vector3 position = Vector3.zero;
		Vector3 velocity = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		Vector3 angularVelocity = Vector3.zero;
		Vector3 force = Vector3.zero;
		Vector3 torque = Vector3.zero;
		if (stream.isWriting)
		{
			position = this.MainThreadPosition;
			velocity = MainConstruct.MyRigidbody.velocity;
			rot = this.MainThreadRotation;
			angularVelocity = MainConstruct.PartPhysics.iVelocities.AngularVelocity;
			force = MainConstruct.PlatformPhysics.Forces.CalculatedForce.Force;
			torque = MainConstruct.PlatformPhysics.Forces.CalculatedForce.Torque;
			float[] controls = MainConstruct.Controls.Serialize();
			stream.Serialize(ref position);
			stream.Serialize(ref velocity);
			stream.Serialize(ref rot);
			stream.Serialize(ref angularVelocity);
			stream.Serialize(ref force);
			stream.Serialize(ref torque);
			int controlCount = controls.Length;
			stream.Serialize(ref controlCount);
			for (int i = 0; i < controlCount; i++)
			{
				stream.Serialize(ref controls[i]);
			}
			return;
		}
		stream.Serialize(ref position);
		stream.Serialize(ref velocity);
		stream.Serialize(ref rot);
		stream.Serialize(ref angularVelocity);
		stream.Serialize(ref force);
		stream.Serialize(ref torque);
		int receivedCount = 0;
		stream.Serialize(ref receivedCount);
		// A negative count, or one larger than the local control array, stops reading here, so no
		// controls, forces or state are applied for this packet.
		if (receivedCount < 0 || receivedCount > MainConstruct.Controls.Serialize().Length)
		{
			return;
		}
		float[] receivedControls = new float[receivedCount];
		for (int j = 0; j < receivedCount; j++)
		{
			stream.Serialize(ref receivedControls[j]);
		}
		MainConstruct.Controls.Deserialise(receivedControls);
		MainConstruct.PlatformPhysics.Forces.ServerProvidedForce.Force = force;
		MainConstruct.PlatformPhysics.Forces.ServerProvidedForce.Torque = torque;
		// The vectors go in as position, velocity, angular velocity, force and torque, with the
		// rotation passed separately.
		State state = new State(new []
		{
			position,
			velocity,
			angularVelocity,
			force,
			torque
		}, new []
		{
			rot
		}, info.timestamp);
		AllConstruct.NI.NewState(state);
	}
}
