/*
 * Hands one projectile update to the main thread: Enqueue stores the values and dispatches this
 * object, and Do then sends them as an RPC, only on the server.
 */
using SeltaVel.Core.Networking;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	class ProjectileUpdateCallback : ICallback
	{
		private int _index;
		private Vector3 _position;
		private Vector3 _velocity;
		private ProjectileUpdateType _updateType;
		private ProjectilePoolType _poolType;

		public void Enqueue(int index, Vector3 position, Vector3 velocity, ProjectileUpdateType updateType, ProjectilePoolType poolType)
		{
			// Each call overwrites these fields, so an instance carries only its latest values.
			_index = index;
			_position = position;
			_velocity = velocity;
			_updateType = updateType;
			_poolType = poolType;
			GameEvents.Callbacks.DispatchToMainThread(this);
			return;
		}

		public void Do()
		{
			if (Core.Net.IsServer)
			{
				Coms.AddRpc(new RpcRequest(n => ServerOutgoingRpcs.UpdateProjectile(n, _index, _position, _velocity, _updateType, _poolType)));
			}
		}
	}
}
