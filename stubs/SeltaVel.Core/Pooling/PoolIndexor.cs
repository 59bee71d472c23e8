// Replacement for the framework's pool indexor (walks a pool's places looking for an idle object, starting after the last one handed out), written from its callers.
using System;

namespace SeltaVel.Core.Pooling
{
	public class PoolIndexor
	{
		int _next;
		int _start;

		/// <summary>How many places the pool has.</summary>
		public int PoolSize { get; set; }

		/// <summary>How many places are used in a network game (0 for all of them).</summary>
		public int MultiplayerPoolCap { get; set; }

		int Limit => Net.IsConnected && MultiplayerPoolCap > 0 ? Math.Min(PoolSize, MultiplayerPoolCap) : PoolSize;

		/// <summary>
		/// Gives the next place to look at in index, counting the places looked at in tries (start it at 0). False once
		/// every place has been looked at; index then still holds the last place tried.
		/// </summary>
		public bool CycleInactiveIndex(ref int tries, ref int index)
		{
			int limit = Limit;
			if (limit <= 0 || tries >= limit)
			{
				return false;
			}
			if (tries == 0)
			{
				_start = _next % limit;
			}
			index = (_start + tries) % limit;
			_next = (index + 1) % limit;
			tries++;
			return true;
		}
	}
}
