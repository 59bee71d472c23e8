using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;

namespace SeltaVel.GridCasts
{
	/// <summary>
	/// Walks the ray of its hit collection through the block grids of constructs (and their
	/// sub-constructs), cell by cell, and lets each live block it meets add its hit. Blocks sit on
	/// whole local coordinates, each filling the cell from -0.5 to +0.5 around it.
	/// </summary>
	public class GridCaster<THit, TReturn> where THit : BasicHit where TReturn : HitCollection<THit>
	{
		public TReturn Hits { get; private set; }

		public bool ReturnLightBlocks
		{
			get { return Hits.ReturnLightBlocks; }
			set { Hits.ReturnLightBlocks = value; }
		}

		public bool IgnoreMeshes
		{
			get { return Hits.IgnoreMeshes; }
			set { Hits.IgnoreMeshes = value; }
		}

		public GridCaster(TReturn hits)
		{
			Hits = hits;
		}

		/// <summary>
		/// Casts against every construct that fnSelect accepts (all of them when it is null) and
		/// returns the hits, sorted by distance.
		/// </summary>
		public TReturn AllConstructs(IEnumerable<ICastableParent> constructs, Func<ICastableParent, bool> fnSelect = null)
		{
			foreach (ICastableParent construct in constructs)
			{
				if (construct != null && (fnSelect == null || fnSelect(construct)))
				{
					CastParent(construct);
				}
			}
			return Finish();
		}

		public TReturn OneConstruct(ICastableParent construct)
		{
			if (construct != null)
			{
				CastParent(construct);
			}
			return Finish();
		}

		private TReturn Finish()
		{
			Hits.Sort();
			if (Hits.HitCount == 0)
			{
				Hits.FinalBarrierCondition = BarrierCondition.Air;
			}
			else
			{
				BarrierCondition last = Hits.SortedHits[Hits.HitCount - 1].Into;
				// A ray that ends inside a block is still in the construct.
				Hits.FinalBarrierCondition = last == BarrierCondition.OutsideGrid ? BarrierCondition.Air : (last == BarrierCondition.None ? BarrierCondition.Construct : last);
			}
			return Hits;
		}

		private void CastParent(ICastableParent parent)
		{
			IAllConstructBlock entity = parent as IAllConstructBlock;
			if (entity == null || !entity.Exists)
			{
				return;
			}
			CastEntity(parent, entity);
			AllConstruct all = parent as AllConstruct;
			if (all != null)
			{
				foreach (ICastableParent child in all.ChildEntities)
				{
					if (child != null)
					{
						CastParent(child);
					}
				}
			}
		}

		private void CastEntity(ICastableParent parent, IAllConstructBlock entity)
		{
			Vector3 globalDirection = Hits.Direction;
			float range = Hits.Range;
			float speedRatio = 1f;
			// A moving ray is cast along its motion relative to the construct; distances inside
			// the grid are then scaled back to distances along the ray.
			if (Hits.UseRelativeVelocity && Hits.ProjectileVelocity != Vector3.zero)
			{
				Vector3 relative = Hits.ProjectileVelocity - parent.Velocity;
				if (relative.sqrMagnitude > 1E-06f)
				{
					speedRatio = Hits.ProjectileVelocity.magnitude / relative.magnitude;
					globalDirection = relative.normalized;
					range /= speedRatio;
				}
			}
			Vector3 o = entity.SafeGlobalToLocal(Hits.Position);
			Vector3 d = entity.SafeGlobalDirectionToLocalDirection(globalDirection).normalized;
			if (d == Vector3.zero)
			{
				return;
			}
			ICastableEntity grid = entity;
			Vector3i min = grid.GetMin();
			Vector3i max = grid.GetMax();
			if (max.x < min.x || max.y < min.y || max.z < min.z)
			{
				return;
			}
			Vector3 boxMin = new Vector3(min.x - 0.5f, min.y - 0.5f, min.z - 0.5f);
			Vector3 boxMax = new Vector3(max.x + 0.5f, max.y + 0.5f, max.z + 0.5f);
			if (!RayBox(o, d, boxMin, boxMax, out float tEnter, out float tExit, out int enterAxis) || tExit < 0f || tEnter > range)
			{
				return;
			}
			bool startedInside = tEnter <= 0f;
			float t = Mathf.Max(tEnter, 0f);
			Vector3 p = o + d * (t + 0.0001f);
			int[] cell =
			{
				Mathf.Clamp(Mathf.RoundToInt(p.x), min.x, max.x),
				Mathf.Clamp(Mathf.RoundToInt(p.y), min.y, max.y),
				Mathf.Clamp(Mathf.RoundToInt(p.z), min.z, max.z)
			};
			int[] lo = { min.x, min.y, min.z };
			int[] hi = { max.x, max.y, max.z };
			int[] step = new int[3];
			float[] tMax = new float[3];
			float[] tDelta = new float[3];
			for (int a = 0; a < 3; a++)
			{
				step[a] = d[a] > 0f ? 1 : (d[a] < 0f ? -1 : 0);
				tMax[a] = step[a] != 0 ? (cell[a] + 0.5f * step[a] - o[a]) / d[a] : float.PositiveInfinity;
				tDelta[a] = step[a] != 0 ? 1f / Mathf.Abs(d[a]) : float.PositiveInfinity;
			}
			Vector3 entryNormal = -d;
			if (!startedInside)
			{
				entryNormal = Vector3.zero;
				entryNormal[enterAxis] = -Mathf.Sign(d[enterAxis]);
			}
			BarrierCondition from = startedInside ? (Hits.InitialBarrierCondition != BarrierCondition.None ? Hits.InitialBarrierCondition : BarrierCondition.OpenFromSurface) : BarrierCondition.Air;
			THit pending = null;
			Block pendingBlock = null;
			int hitsHere = 0;
			bool first = true;
			while (true)
			{
				int axis = tMax[0] <= tMax[1] ? (tMax[0] <= tMax[2] ? 0 : 2) : (tMax[1] <= tMax[2] ? 1 : 2);
				float tNext = tMax[axis];
				Vector3 exitNormal = Vector3.zero;
				exitNormal[axis] = step[axis];
				IElement element = grid.GetElement(new Vector3i(cell[0], cell[1], cell[2]));
				Block block = element as Block;
				bool solid = block != null && !element.IsEmptyOrDead();
				bool extended = false;
				if (pending != null)
				{
					if (solid && block == pendingBlock)
					{
						// The same (multi-cell) block goes on: its exit moves to this cell's exit.
						if (pending.PleaseResetTheLocalOutPoint == OutpointResetType.YesPleaseResetToUseGlobalNormals)
						{
							SetExit(pending, o, d, t, tNext, range, exitNormal, speedRatio);
						}
						extended = true;
					}
					else
					{
						pending.Into = solid ? BarrierCondition.Construct : BarrierCondition.OpenFromSurface;
						from = pending.Into;
						pending = null;
						if (Hits.SurfacesToHit > 0 && hitsHere >= Hits.SurfacesToHit)
						{
							return;
						}
					}
				}
				if (!extended)
				{
					if (!solid)
					{
						from = BarrierCondition.OpenFromSurface;
					}
					else if (first && startedInside && !Hits.CountStartingPoint)
					{
						from = BarrierCondition.Construct;
					}
					else
					{
						int before = Hits.HitCount;
						if (block.GenerateGridCastHits(Hits, t * speedRatio, entryNormal, o + d * t, d, speedRatio) && Hits.HitCount > before)
						{
							THit hit = Hits.SortedHits[Hits.HitCount - 1];
							hit.From = from;
							hit.Into = BarrierCondition.None;
							if (hit.PleaseResetTheLocalOutPoint == OutpointResetType.YesPleaseResetToUseGlobalNormals)
							{
								SetExit(hit, o, d, t, tNext, range, exitNormal, speedRatio);
							}
							pending = hit;
							pendingBlock = block;
							hitsHere++;
						}
						else
						{
							from = BarrierCondition.OpenFromSurface;
						}
					}
				}
				if (tNext > range)
				{
					// The ray ends inside this cell: a pending hit keeps Into at None.
					return;
				}
				t = tNext;
				entryNormal = -exitNormal;
				cell[axis] += step[axis];
				tMax[axis] += tDelta[axis];
				first = false;
				if (cell[axis] < lo[axis] || cell[axis] > hi[axis])
				{
					if (pending != null)
					{
						pending.Into = BarrierCondition.OutsideGrid;
					}
					return;
				}
			}
		}

		/// <summary>
		/// Sets a hit's exit to where the ray leaves the cell (or where it ends, if sooner), with
		/// the cell face as the exit normal and the length walked inside as its penetration.
		/// </summary>
		private static void SetExit(THit hit, Vector3 o, Vector3 d, float tCell, float tNext, float range, Vector3 exitNormal, float speedRatio)
		{
			float tOut = Mathf.Min(tNext, range);
			hit.OutPointLocal = o + d * tOut;
			hit.LocalNormalOutHole = exitNormal;
			hit.PenetrationLengthIntoBlock = new Length(Vector3.Distance(hit.InPointLocal, hit.OutPointLocal) * speedRatio);
		}

		/// <summary>
		/// Slab test of a ray against an axis-aligned box: the distances along the ray where it
		/// enters and leaves, and the axis of the face it enters by.
		/// </summary>
		private static bool RayBox(Vector3 o, Vector3 d, Vector3 boxMin, Vector3 boxMax, out float tEnter, out float tExit, out int enterAxis)
		{
			tEnter = float.NegativeInfinity;
			tExit = float.PositiveInfinity;
			enterAxis = 0;
			for (int a = 0; a < 3; a++)
			{
				if (d[a] == 0f)
				{
					if (o[a] < boxMin[a] || o[a] > boxMax[a])
					{
						return false;
					}
					continue;
				}
				float t1 = (boxMin[a] - o[a]) / d[a];
				float t2 = (boxMax[a] - o[a]) / d[a];
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > tEnter)
				{
					tEnter = t1;
					enterAxis = a;
				}
				if (t2 < tExit)
				{
					tExit = t2;
				}
				if (tEnter > tExit)
				{
					return false;
				}
			}
			return true;
		}
	}
}
