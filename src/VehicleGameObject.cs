using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using UnityEngine;

public class VehicleGameObject : MainConstructGameObject
{
	/// <summary>
	/// Sends pose, velocities, forces and the control array; the reader must use the same order.
	/// </summary>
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
			float[] array = MainConstruct.Controls.Serialize();
			stream.Serialize(ref position);
			stream.Serialize(ref velocity);
			stream.Serialize(ref rot);
			stream.Serialize(ref angularVelocity);
			stream.Serialize(ref force);
			stream.Serialize(ref torque);
			// The length is sent first so the reader knows how many controls follow.
			int num = array.Length;
			stream.Serialize(ref num);
			for (int i = 0; i < num; i++)
			{
				stream.Serialize(ref array[i]);
			}
			return;
		}
		stream.Serialize(ref position);
		stream.Serialize(ref velocity);
		stream.Serialize(ref rot);
		stream.Serialize(ref angularVelocity);
		stream.Serialize(ref force);
		stream.Serialize(ref torque);
		int num2 = 0;
		stream.Serialize(ref num2);
		// A negative count or one above the local control count drops the rest of the update.
		if (num2 < 0 || num2 > MainConstruct.Controls.Serialize().Length)
		{
			return;
		}
		float[] array2 = new float[num2];
		for (int j = 0; j < num2; j++)
		{
			stream.Serialize(ref array2[j]);
		}
		MainConstruct.Controls.Deserialise(array2);
		// Received forces are kept as server values, then the full state goes to interpolation
		// with its timestamp.
		MainConstruct.PlatformPhysics.Forces.ServerProvidedForce.Force = force;
		MainConstruct.PlatformPhysics.Forces.ServerProvidedForce.Torque = torque;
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
