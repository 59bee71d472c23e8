// Replacement for the framework's TestTearDown (resets registered by singletons and statics, run phase by phase between tests), written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core
{
	public static class TestTearDown
	{
		static readonly List<KeyValuePair<TeardownPhase, Action>> Resets = new List<KeyValuePair<TeardownPhase, Action>>();
		static readonly object Sync = new object();

		/// <summary>Registers a singleton's teardown. Singletons register again when they are made anew, so each runs once.</summary>
		public static void RegisterForSingletonTeardown(TeardownPhase phase, Action teardown)
		{
			lock (Sync)
			{
				Resets.Add(new KeyValuePair<TeardownPhase, Action>(phase, teardown));
			}
		}

		/// <summary>Registers a reset of static state, kept across teardowns.</summary>
		public static void RegisterForStaticReset(TeardownPhase phase, Action reset)
		{
			lock (Sync)
			{
				StaticResets.Add(new KeyValuePair<TeardownPhase, Action>(phase, reset));
			}
		}

		static readonly List<KeyValuePair<TeardownPhase, Action>> StaticResets = new List<KeyValuePair<TeardownPhase, Action>>();

		/// <summary>Runs every registered reset, phase by phase (in registration order within a phase). Singleton teardowns are then forgotten.</summary>
		public static void TearDown()
		{
			List<KeyValuePair<TeardownPhase, Action>> all;
			lock (Sync)
			{
				all = Resets.Concat(StaticResets).ToList();
				Resets.Clear();
			}
			foreach (KeyValuePair<TeardownPhase, Action> reset in all.Select((r, i) => new { r, i }).OrderBy(x => x.r.Key).ThenBy(x => x.i).Select(x => x.r))
			{
				reset.Value();
			}
		}
	}
}
