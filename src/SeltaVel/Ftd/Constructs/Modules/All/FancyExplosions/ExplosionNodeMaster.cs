/*
 * Grows one explosion breadth-first through empty or dead cells. ENvector is a fixed queue:
 * entries before _readIndex have been expanded, and those up to _writeIndex are waiting. Each Run
 * expands up to _expansionPerFrame waiting nodes by visiting their six face neighbours. Empty
 * cells become new nodes, live blocks become damage records, and a cell held by another running
 * master merges that master into this one. The master ends once its frame count reaches zero or it
 * has been merged away.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageLogging;
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.FancyExplosions
{
	public class ExplosionNodeMaster
	{
		public int NumberOfFramesRemaining { get; private set; }

		public ConstructableExplosion CE;

		public float _damagePerFrame;
		public int _expansionPerFrame;
		public IDamageLogger gunnerReward;

		public int _readIndex = 0;
		private int _writeIndex = 0;

		public ExplosionNode[] ENvector;

		public ExplosionDamage[] EDvector;
		public int _damageNodes = 0;

		private int _possibleExpansionsThisFrame;
		private int _expansionsThisFrame;

		public bool done;
		

		public ExplosionNodeMaster(ConstructableExplosion ce, Vector3i AP, float damagePerFrame, int expansionPerFrame, int numberOfFrames, IDamageLogger gunner)
		{
			// Capacities are fixed; CreateNode stops at 10000 nodes and CreateDamage at 999
			// records.
			ENvector = new ExplosionNode[10000];
			EDvector = new ExplosionDamage[1000];

			CE = ce;

			_damagePerFrame = damagePerFrame;
			NumberOfFramesRemaining = numberOfFrames;
			// The rate starts at one or more expansions per frame; later additions and merges
			// raise it.
			_expansionPerFrame = Mathf.Max( 1, expansionPerFrame);
			gunnerReward = gunner;

			CreateNode(AP);


		}

		public void CreateNode(Vector3i AP)
		{
			// Beyond 10000 nodes, new cells are ignored, which stops growth.
			if (_writeIndex < 10000)
			{
				ExplosionNode nodeToCreate = new ExplosionNode(this, AP);

				ENvector[_writeIndex++] = nodeToCreate;
				// Writing to the shared grid claims the cell and overwrites any node already
				// there.
				CE.ENarray.Write(AP.x, AP.y, AP.z, nodeToCreate);
			}
		}

		/// <summary>
		/// Strengths, frames and rates add up, but no node is created at the new position.
		/// </summary>
		public void AddAdditionalExplosion(Vector3i AP, float damagePerFrame, int expansionPerFrame, int numberOfFrames)
		{
			AdvLogger.LogEvent("Explosion added", LogOptions.ToEmptyLog);

			_damagePerFrame += damagePerFrame;
			NumberOfFramesRemaining += numberOfFrames;
			_expansionPerFrame += expansionPerFrame;
		}

		public void Run()
		{
			if (done)
				return;

			_possibleExpansionsThisFrame = 0;
			_expansionsThisFrame = 0;

			// For example, with write 10, read 4 and rate 3, endCount is 7 and nodes 4 to 6
			// expand; with write 5 it would be 5.
			int endCount = Mathf.Min(_writeIndex, _readIndex + _expansionPerFrame);

			for (int j = _readIndex; j < endCount; j++)
			{
				ExplosionNode EN = ENvector[j];
				Expand(EN);
			}

			// Advancing the read index marks those nodes as expanded; ConstructableExplosion uses
			// _readIndex as its particle count.
			_readIndex = endCount;

			ApplyDamage();

			// One frame is used up on every Run, even when nothing was expanded.
			NumberOfFramesRemaining--;
		}

		public bool HasEnded()
		{
			// Once set, done stays true; HasEnded never clears it.
			if (NumberOfFramesRemaining <= 0)
			{
				done = true;
			}
			return done;
		}

		public void SetDone( bool b)
		{
			done = b;
		}

		public void ApplyDamage()
		{
			if (done)
				return;

			float damagePerNode = _damagePerFrame / Mathf.Max( 1, _possibleExpansionsThisFrame);
		}

		public void Expand(ExplosionNode EN)
		{
			ExpandAP(EN.AP + new Vector3i(1, 0, 0));
			ExpandAP(EN.AP + new Vector3i(-1, 0, 0));
			ExpandAP(EN.AP + new Vector3i(0, 1, 0));
			ExpandAP(EN.AP + new Vector3i(0, -1, 0));
			ExpandAP(EN.AP + new Vector3i(0, 0, 1));
			ExpandAP(EN.AP + new Vector3i(0, 0, -1));
		}

		public void ExpandAP(Vector3i AP)
		{
			// Cells outside the construct's bounds are ignored.
			if (!CE.C.AllBasicsRestricted.InBounds(AP)) { return; }

			ExplosionNode EN = CE.ENarray.Read(AP.x, AP.y, AP.z);

			// A cell held by a live master is never re-entered, and if that master is another one
			// it is absorbed. Cells left by masters that have ended count as free.
			if (EN != null && !EN.ENM.HasEnded())
			{
				if (EN.ENM != this)
				{
					MergeExplosionIntoUs(CE.ENarray.Read(AP.x, AP.y, AP.z).ENM);
				}

				return;
			}

			Block B = CE.C.AllBasicsRestricted.GetBlockViaLocalPosition(AP);

			// Counted for every free in-bounds cell, whether it becomes a node or a damage record.
			_possibleExpansionsThisFrame++;
			// Missing or dead blocks let the explosion pass; live blocks stop it and are recorded
			// for damage.
			if (!B || !B.IsAlive)
			{
				CreateNode(AP);
				_expansionsThisFrame++;
			}


			else if (B.IsAlive)
			{
				CreateDamage(B);

			}
		}

		public ExplosionNode[] GetOpenNodes()
		{
			// Returns a copy of the waiting nodes, which is empty when all have been expanded.
			int dif = _writeIndex - _readIndex;
			ExplosionNode[] EN = new ExplosionNode[dif];
			Array.Copy(ENvector, _readIndex, EN, 0, dif);

			return EN;
		}

		public void MergeExplosionIntoUs(ExplosionNodeMaster ENM_)
		{
			AdvLogger.LogEvent("Explosion merged", LogOptions.ToEmptyLog);

			NumberOfFramesRemaining += ENM_.NumberOfFramesRemaining;
			_damagePerFrame += ENM_._damagePerFrame;
			_expansionPerFrame += ENM_._expansionPerFrame;

			int i = 0;

			int j = ENM_._readIndex;
			int k = ENM_._writeIndex;

			// Only the other master's waiting nodes are copied, and the new nodes take over their
			// grid cells. Its expanded nodes still point at it, but since it is done those cells
			// count as free.
			for ( i = j; i < k; i++)
			{
				CreateNode(ENM_.ENvector[i].AP);
			}


			for ( i = 0; i < ENM_._damageNodes; i++)
			{
				CreateDamage(ENM_.EDvector[i].B);
			}

			// Marking it done lets the filter in RunFixedUpdate remove it.
			ENM_.SetDone(true);

		}

		public void CreateDamage(Block B)
		{
			// A linear scan skips duplicate blocks, and no more than 999 records are kept.
			if (_damageNodes < 999)
			{
				for (int i = 0; i < _damageNodes; i++)
				{
					if (EDvector[i].B == B)
					{
						return;
					}
				}

				EDvector[_damageNodes++] = new ExplosionDamage(this, B);
			}
		}
	}
}
