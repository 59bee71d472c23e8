/*
 * Keeps a process-wide registry of live main constructs, guarded by a single lock. Queries count
 * them, pick one at random, or find the nearest by squared distance, optionally inside a
 * construct's bounds or among vehicles with air pumps. Constructs are added on spawn and removed
 * on destruction, and an error is logged for a duplicate spawn or an unknown construct. The
 * registry is emptied on load and by a teardown registered for static resets.
 */
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using UnityEngine;

public static class StaticConstructablesManager
{
	/// <summary>
	/// Every method that touches constructables locks on this object.
	/// </summary>
	public static object LOCK;

	public static List<MainConstruct> constructables;

	static StaticConstructablesManager()
	{
		LOCK = new object();
		constructables = new List<MainConstruct>();
		TestTearDown.RegisterForStaticReset(TeardownPhase.BeforeScene, TearDown);
	}

	/// <summary>
	/// Destroys constructs from a copy of the list, so the enumeration is unaffected if the
	/// registry changes meanwhile. Then it clears the registry, runs a collection and resets the
	/// construct counters.
	/// </summary>
	private static void TearDown()
	{
		lock (LOCK)
		{
			var all = new List<MainConstruct>(constructables);
			foreach (var c in all)
			{
				System.Console.WriteLine("Destroying construct " + c.GetName());
				c.DestroyCompletely(DestroyReason.Wiped, false);
			}
			constructables.Clear();
			Aux.CallGc();
			MainConstruct.Collected = 0;
			MainConstruct.CreatedVsCollected = 0;
		}
	}

	public static int GetNumberOfConstructables()
	{
		lock (LOCK)
		{
			return constructables.Count;
		}
	}

	public static void NewConstructableSpawned(MainConstruct C)
	{
		lock (LOCK)
		{
			// A duplicate spawn is logged and not added again, so each construct appears at most
			// once.
			if (!constructables.Contains(C))
			{
				constructables.Add(C);
			}
			else
			{
				AdvLogger.LogError("Why has a construct been reported as spawned to StaticConstructablesManager more than once?",
					LogOptions.LogThread | LogOptions.ToLog);
			}
		}
	}

	public static void ConstructableDestroyed(MainConstruct C)
	{
		lock (LOCK)
		{
			if (constructables.Contains(C))
			{
				constructables.Remove(C);
			}
			else
			{
				AdvLogger.LogError(
					"Why have we reported a construct as destroyed that was not registered with StaticConstructablesManager?",
					LogOptions.LogThread | LogOptions.ToLog);
			}
		}
	}

	public static void ClearOnLoad()
	{
		lock (LOCK)
		{
			constructables.Clear();
		}
	}

	public static MainConstruct GetRandomConstructable()
	{
		lock (LOCK)
		{
			var count = constructables.Count;
			MainConstruct result = null;
			if (count > 0)
			{
				// Unity's integer Random.Range excludes its maximum, so the index runs from 0 to
				// count - 1.
				var index = Random.Range(0, count);
				result = constructables[index];
			}
			return result;
		}
	}

	/// <summary>
	/// Returns null when the registry is empty. Because the comparison is strict, the first of two
	/// equally distant constructs wins.
	/// </summary>
	public static MainConstruct FindClosestConstructable(Vector3 globalPos)
	{
		lock (LOCK)
		{
			float sqrDistance;
			var closestSqrDistance = float.PositiveInfinity;
			MainConstruct result = null;
			foreach (var c in constructables)
			{
				sqrDistance = (c.SafePosition - globalPos).sqrMagnitude;
				if (sqrDistance < closestSqrDistance)
				{
					closestSqrDistance = sqrDistance;
					result = c;
				}
			}
			return result;
		}
	}

	public static MainConstruct FindClosestConstructableInBounds(Vector3 globalPos, System.Func<MainConstruct, bool> fnSelect)
	{
		lock (LOCK)
		{
			float sqrDistance;
			var closestSqrDistance = float.PositiveInfinity;
			MainConstruct result = null;
			foreach (var c in constructables)
			{
				// A null fnSelect accepts every construct. The position must also lie inside the
				// construct's bounds.
				if (fnSelect != null && !fnSelect(c)) continue;
				if (!c.AllBasicsRestricted.InBoundsGlobal(globalPos)) continue;
				sqrDistance = (c.SafePosition - globalPos).sqrMagnitude;
				if (sqrDistance < closestSqrDistance)
				{
					closestSqrDistance = sqrDistance;
					result = c;
				}
			}
			return result;
		}
	}

	public static MainConstruct FindClosestVehicleWithAirPump(Vector3 globalPos)
	{
		lock (LOCK)
		{
			float sqrDistance;
			var closestSqrDistance = float.PositiveInfinity;
			MainConstruct result = null;
			foreach (var mainConstruct in constructables)
			{
				sqrDistance = (mainConstruct.SafePosition - globalPos).sqrMagnitude;
				// Skips any construct that is no nearer than the best so far, is not a vehicle, or
				// has no air pumps. Only a construct that passes all three becomes the new best.
				if (sqrDistance >= closestSqrDistance || mainConstruct.GetConstructableType() != enumConstructableTypes.vehicle ||
				    mainConstruct.iBlockTypeStorage.AirPumpStore.Count == 0)
					continue;
				closestSqrDistance = sqrDistance;
				result = mainConstruct;
			}
			return result;
		}
	}
}
