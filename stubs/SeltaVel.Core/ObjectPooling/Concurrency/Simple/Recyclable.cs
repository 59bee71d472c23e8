// Replacement for the framework's Recyclable (an object handed out by a pool, which can give itself back), written from its callers.
using System;
using System.Threading;

namespace SeltaVel.Core.ObjectPooling.Concurrency.Simple
{
	public abstract class Recyclable
	{
		Action _giveBack;

		/// <summary>Called by the pool that hands this object out, with how to give it back (null once it is back).</summary>
		public void HandedOut(Action giveBack)
		{
			_giveBack = giveBack;
		}

		/// <summary>Gives the object back to the pool it came from; false when it is not out of a pool.</summary>
		public bool TryRelease()
		{
			Action giveBack = Interlocked.Exchange(ref _giveBack, null);
			if (giveBack == null)
			{
				return false;
			}
			giveBack();
			return true;
		}
	}
}
