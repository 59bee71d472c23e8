// Replacement for the framework's JoinedLatchPrecise (lets exactly one piece of work in at a time, without waiting, with a full memory fence), written from its callers.
using System.Threading;

namespace SeltaVel.Core.Threading.Pools
{
	public class JoinedLatchPrecise
	{
		int _joined;

		/// <summary>True (and now joined) when nothing had joined; false when something already had.</summary>
		public bool NotJoinedThenJoin()
		{
			return Interlocked.CompareExchange(ref _joined, 1, 0) == 0;
		}

		/// <summary>Lets the next piece of work join; what the finished work wrote is seen by the next.</summary>
		public void Finished()
		{
			Interlocked.Exchange(ref _joined, 0);
		}
	}
}
