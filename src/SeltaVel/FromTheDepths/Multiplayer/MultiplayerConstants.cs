/*
 * Holds fixed multiplayer sizes and, outside unit tests, sets Unity's minimum allocatable network
 * view IDs when constructed.
 */
using UnityEngine;

namespace SeltaVel.FromTheDepths.Multiplayer
{
	public class MultiplayerConstants
	{
		public int PacketSize { get; private set; } = 100;

		public int MaximumPlayers { get; private set; } = 12;

		public MultiplayerConstants()
		{
			if (!SeltaVel.Core.Constants.Get.IsUnitTesting)
			{
				this.SetViewIdCount();
			}
		}

		private void SetViewIdCount()
		{
			Network.minimumAllocatableViewIDs = 100;
		}
	}
}
