using System;
using System.Collections.Generic;
using SeltaVel.GridCasts.Filters;
using UnityEngine;

namespace SeltaVel.GridCasts
{
	/// <summary>
	/// The ray of a cast (start, direction, range and what it asks for) and the hits found along
	/// it, kept in order of distance from the start.
	/// </summary>
	public class HitCollection<T> : IGridHitAdder<T> where T : BasicHit
	{
		private static readonly Comparison<T> ByDistance = (a, b) => a.TotalLengthOfRay.CompareTo(b.TotalLengthOfRay);

		public List<T> SortedHits { get; } = new List<T>();

		public Vector3 Position { get; private set; }

		public Vector3 Direction { get; private set; }

		public float Range { get; private set; }

		/// <summary>How many block surfaces a grid is cast through before its walk stops (0 or less: no limit).</summary>
		public int SurfacesToHit { get; private set; }

		/// <summary>Whether a block in the cell holding the ray's start counts as a hit.</summary>
		public bool CountStartingPoint { get; set; }

		/// <summary>With a velocity set, each construct is cast along the ray's motion relative to it.</summary>
		public Vector3 ProjectileVelocity { get; private set; }

		/// <summary>Whether a projectile velocity given to Setup is used (true unless turned off after Setup).</summary>
		public bool UseRelativeVelocity { get; set; } = true;

		public bool ReturnLightBlocks { get; set; }

		public bool IgnoreCutAwayBlocks { get; set; }

		public bool IgnoreMeshes { get; set; }

		/// <summary>What the ray's start is in, carried over from the previous cast of the same projectile.</summary>
		public BarrierCondition InitialBarrierCondition { get; set; }

		/// <summary>What the ray is in where the grid casts leave it.</summary>
		public BarrierCondition FinalBarrierCondition { get; set; } = BarrierCondition.Air;

		public bool HitSomething => SortedHits.Count > 0;

		public int HitCount => SortedHits.Count;

		public T FirstHit => SortedHits.Count > 0 ? SortedHits[0] : null;

		public HitCollection()
		{
		}

		public HitCollection(Vector3 p, Vector3 d, float r, int surfacesToHit, bool countStartingPoint) : this()
		{
			Setup(p, d, r, surfacesToHit, countStartingPoint);
		}

		/// <summary>
		/// Starts a new cast: the hits of the last one are given back to their pool.
		/// </summary>
		public void Setup(Vector3 p, Vector3 d, float r, int surfacesToHit = 1, bool countStartingPoint = false)
		{
			Setup(p, d, r, surfacesToHit, countStartingPoint, Vector3.zero);
		}

		public void Setup(Vector3 p, Vector3 d, float r, int surfacesToHit, bool countStartingPoint, Vector3 projectileVelocity)
		{
			FinishedWithForNow();
			Position = p;
			Direction = d.normalized;
			Range = r;
			SurfacesToHit = surfacesToHit;
			CountStartingPoint = countStartingPoint;
			ProjectileVelocity = projectileVelocity;
			UseRelativeVelocity = true;
			InitialBarrierCondition = BarrierCondition.None;
			FinalBarrierCondition = BarrierCondition.Air;
		}

		/// <summary>Adds a hit at the end; Sort puts the list in order afterwards.</summary>
		public void AddHit(T hit)
		{
			SortedHits.Add(hit);
		}

		/// <summary>Adds a hit in its place by distance.</summary>
		public void AddAndSort(T hit)
		{
			int index = SortedHits.Count;
			while (index > 0 && SortedHits[index - 1].TotalLengthOfRay > hit.TotalLengthOfRay)
			{
				index--;
			}
			SortedHits.Insert(index, hit);
		}

		public void Sort()
		{
			SortedHits.Sort(ByDistance);
		}

		/// <summary>Gives every hit back to its pool and empties the list.</summary>
		public void FinishedWithForNow()
		{
			for (int i = 0; i < SortedHits.Count; i++)
			{
				SortedHits[i].Recycle(true);
			}
			SortedHits.Clear();
		}
	}
}
