using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public interface IAutoSyncProto
	{
		/// <summary>Starts watching the system for changes, under the tag, at the local position of its owner.</summary>
		void Register(PrototypeSystem system, Vector3i localPosition, uint tag);

		/// <summary>Stops watching the system.</summary>
		void Unregister(PrototypeSystem system);

		/// <summary>Takes the local changes since the last call as the next ones to send.</summary>
		void PushLocalChanges();

		/// <summary>Sends the changes waiting to be sent through the view's RPC of that name.</summary>
		void RunTheSync(NetworkView view, string rpcName);
	}
}
