/*
 * Spreads EMP damage through a construct's blocks with a best-first search. NewEmpSource queues
 * requests in a concurrent bag, and Perform, registered as a job in pool phase 2, takes at most
 * one request per call behind a latch. ServiceRequest starts the search at the block that was hit.
 * Iterate grows paths to face-adjacent blocks, ordered by FigureOfMerit. End then damages the
 * chosen path from the hit block outward and hands the block positions to DisplayCallback for
 * effects. The search state fields are reset at the start of each request.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.Help;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Modding;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Core.Types;
using SeltaVel.Core.Constants;
using UnityEngine;
using System.Collections.Generic;
using SeltaVel.Profiling;
using System;
using SeltaVel.Core.Threading.Pools;
using System.Collections.Concurrent;
using SeltaVel.Ftd.DamageModels;
using System.Collections;

namespace SeltaVel.Ftd.Constructs.Modules.All.EMP
{
	[ConstructModule(typeof(IEmp), typeof(IEmpRestricted))]
	public class ConstructableEmp : AllConstructModule, IEmp, IEmpRestricted, IThreadTask
	{
		/// <summary>
		/// Both flags return false; they are virtual so a subclass can override them.
		/// </summary>
		public virtual bool HasToBeFinishedAtTheEndOfThePhase
		{
			get
			{
				return false;
			}
		}

		public virtual bool HasToBeFinishedAtTheEndOfTheFrame
		{
			get
			{
				return false;
			}
		}

		public ConstructableEmp(AllConstruct C) : base(C)
		{
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			this._displayCallback = new ConstructableEmp.DisplayCallback(this);
			GameEvents.Pool.Phases[2].AddJob<ConstructableEmp>(this);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.AtBeginning)
			{
				GameEvents.Pool.Phases[2].RemoveJob(this);
			}
			else if (phase == CleanUpPhase.AtEnd)
			{
				// Releases each node's block and parent references before the list is dropped.
				_open.ForEach(t => t.CleanUp());

				_open?.Clear();
				_open = null;
				_requests = Aux.DestroyConcurrentBag(_requests);



				_nodeArray.Clear();
				_nodeArray = null;

				_lastNode = null;
				_bestNode = null;

				_currentRequest?.CleanUp();
				_currentRequest = null;
			}
		}

		public void NewEmpSource(Vector3i LP, float energy, IDamageLogger gunner)
		{
			if (!this.Active)
			{
				return;
			}

			// The bag is unordered, so when several requests are waiting, the one serviced next is
			// not necessarily the oldest.
			_requests.Add(new EmpRequest(LP, energy, gunner));
		}

		public void Perform(ITimeStep dt)
		{
			if (!Active) { return; }


			// The body runs only when NotJoinedThenJoin returns true, and the finally block calls
			// Finished even if servicing throws.
			if (_latch.NotJoinedThenJoin())
			{
				try
				{
					EmpRequest startLoc;
					if (_requests.TryTake(out startLoc))
					{
						float startTime = P.Active ? MiscProfile.Instance.Emp.Start() : 0f;

						ServiceRequest(startLoc);

						if (P.Active)
							MiscProfile.Instance.Emp.Finish(startTime);
					}
				}
				finally
				{
					_latch.Finished();
				}
			}
		}
		private void ServiceRequest(EmpRequest request)
		{
			// Nodes in _nodeArray stamped with an older iteration count are treated as absent by
			// Iterate.
			_iteration++;

			_open.Clear();
			_lastNode = null;
			_bestNode = null;
			_bestEnergyAsDamage = 0f;

			_currentRequest = request;

			// If no block sits at the hit position, the request ends with no damage.
			Block B = _construct.AllBasicsRestricted.GetBlockViaLocalPosition(request.LP);

			if (B != null)
			{
				// The root node goes into the open list but is not written into _nodeArray.
				var EN = new EmpNode(B, B.LocalPosition, request.Energy, _iteration);
				_open.Add(EN);

				_nodeArray.ClearLowestLevel();

				RunAllIterations();
			}
		}




		void RunAllIterations()
		{
			// Each request gets at most 1000 expansions; the loop also stops once Iterate sets
			// _lastNode when the open list empties.
			for (int i = 0; i < 1000; i++)
			{
				if (_lastNode != null) { break; }

				Iterate();
			}

			// If the cap runs out first, the path to the node that dealt the most damage is used.
			// If no closed node dealt more than zero, nothing is damaged.
			if (_lastNode == null)
			{
				if (_bestNode != null)
				{
					_lastNode = _bestNode;
				}
			}

			if (_lastNode != null)
			{
				End();
			}

		}

		void End()
		{
			// One damage description is shared along the whole path, starting from the last node's
			// total energy.
			var damageDescription = new EmpDamageDescription(_currentRequest.Gunner, _lastNode.TotalEnergy);

			float totalDamage = _lastNode.EnergyDealtAsDamageSoFar;

			var N = _lastNode;

			List<Block> blocks = new List<Block>();

			// Following Parent links from the last node back to the root fills the list end-first.
			while (N != null)
			{
				blocks.Add(N.Block);
				N = N.Parent;
			}


			List<Vector3i> blockList = new List<Vector3i>(blocks.Count);

			// Walking backwards applies damage from the hit block outward. The loop stops after
			// the first block that leaves DamagePotential at 1 or below, so blocks further along
			// the path are neither damaged nor displayed.
			for (int i = blocks.Count - 1; i >= 0; i--)
			{
				blockList.Add(blocks[i].LocalPosition); // We can't pass the block references to another thread or the main thread
														// may try and access destroyed references

				blocks[i].ApplyDamage(damageDescription);


				if (damageDescription.DamagePotential <= 1f)
				{
					break;
				}
			}

			if (blockList.Count > 0)
			{
				// totalDamage is the last node's accumulated EnergyDealtAsDamageSoFar, read before
				// any damage was applied.
				_displayCallback.Enqueue(blockList, totalDamage);
			}
		}

		void Iterate()
		{
			if (_open.Count == 0)
				return;

			// _open is kept sorted by FigureOfMerit, highest first, so the head is the best
			// candidate.
			var expandingNode = _open[0];

			_open.RemoveAt(0);

			// A node is expanded only while damage plus resistive loss stays under 1.2 times its
			// energy; for example, a total of 100 stops expanding once the sum reaches 120.
			// Exhausted nodes are still closed and can still become the best node.
			if ((expandingNode.EnergyDealtAsDamageSoFar + expandingNode.EnergyLostToResistivitySoFar) < (expandingNode.TotalEnergy * 1.2f))
			{
				for (int i = 0; i < 6; i++)
				{
					Vector3i np = expandingNode.AP + _moves[i];

					Block B = _construct.AllBasicsRestricted.GetBlockViaLocalPosition(np);

					if (B != null)
					{
						// Positions are stored shifted by one on each axis, and NewNode writes
						// with the same shift.
						var bNode = _nodeArray.Read(np.x + 1, np.y + 1, np.z + 1);

						if (bNode == null)
						{
							NewNode(np, B, expandingNode);
						} else if ( bNode.Iteration == _iteration)
						{
							// An open node from this request is replaced when the expanding node's
							// merit beats that of its current parent; closed nodes from this
							// request are never revisited. Stored nodes all come from NewNode, so
							// Parent is set.
							if (bNode.IsOpen)
							{
								if (bNode.Parent.FigureOfMerit < expandingNode.FigureOfMerit)
								{
									_open.Remove(bNode);
									NewNode(np, B, expandingNode);
								}
							}
						} else
						{
							// A node left over from an earlier request is overwritten as if the
							// cell were new.
							NewNode(np, B, expandingNode);
						}
					}
				}
			}

			expandingNode.IsOpen = false;

			// The best node is chosen by damage dealt alone, not by merit, and only a strictly
			// larger value replaces it.
			if (expandingNode.EnergyDealtAsDamageSoFar > _bestEnergyAsDamage)
			{
				_bestEnergyAsDamage = expandingNode.EnergyDealtAsDamageSoFar;
				_bestNode = expandingNode;
			}
			
			// An empty open list ends the search; _lastNode takes the best node, which may still
			// be null.
			if (_open.Count == 0)
			{
				_lastNode = _bestNode;
			}
		}

		void NewNode(Vector3i AP, Block B, EmpNode parent)
		{
			var newNode = new EmpNode(B, AP, parent, _iteration);
			_nodeArray.Write(AP.x + 1, AP.y + 1, AP.z + 1, newNode);

			// The new node goes before the first node of lower merit, keeping the order
			// descending, and equal merits go after existing ones. For example, merits [9,5,2]
			// plus a new 5 give [9,5,5,2].
			var insertIndex = _open.FindIndex(t => t.FigureOfMerit < newNode.FigureOfMerit);

			if (insertIndex != -1)
			{
				_open.Insert(insertIndex, newNode);
			} else
			{
				_open.Add(newNode);
			}
		}


		List<EmpNode> _open = new List<EmpNode>();

		ConcurrentBag<EmpRequest> _requests = new ConcurrentBag<EmpRequest>();

		/// <summary>
		/// Search nodes are keyed by shifted position; entries persist across requests and are told
		/// apart by Iteration.
		/// </summary>
		IStorage<EmpNode> _nodeArray = new ThreeDDictionary<EmpNode>(128);

		EmpRequest _currentRequest = null;
		EmpNode _lastNode;
		float _bestEnergyAsDamage;
		EmpNode _bestNode;

		int _iteration = 0;

		ConstructableEmp.DisplayCallback _displayCallback;

		JoinedLatch _latch = new JoinedLatch();

		/// <summary>
		/// These are the six face-adjacent offsets, with no diagonals.
		/// </summary>
		static readonly Vector3i[] _moves = new Vector3i[]
		{
			new Vector3i(0,0,1),
			new Vector3i(0,0,-1),
			new Vector3i(0,1,0),
			new Vector3i(0,-1,0),
			new Vector3i(1,0,0),
			new Vector3i(-1, 0, 0)};





		/// <summary>
		/// Receives the positions and total from End and plays one EmpBlast effect per position in
		/// a coroutine, yielding a frame between effects.
		/// </summary>
		public class DisplayCallback : CallbackWithObjects<ConstructableEmp, List<Vector3i>, float>
		{
			public DisplayCallback(ConstructableEmp obj) : base(obj)
			{ }

			protected override void ApplyTo(ConstructableEmp obj, List<Vector3i> blockList, float totalDamage)
			{
				CoroutineLaunch.StartThisCoroutine(RunOnCoroutine(blockList, totalDamage));
			}

			System.Collections.IEnumerator RunOnCoroutine(List<Vector3i> blockList, float totalDamage)
			{
				Transform T = _obj._construct.myTransform;

				for (int i = 0; i < blockList.Count; i++)
				{
					// Stops early if the module has been deactivated or the construct's transform
					// has been destroyed between frames.
					if (!_obj.Active || T == null)
					{
						yield break;
					}

					// The last argument grows by 0.05 per position: 0, 0.05, 0.10, and so on.
					R_Gameplay.EmpBlast.InstantiateACopy().ActivateHere(T, blockList[i], totalDamage, i * 0.05f);

					yield return null;
				}
			}
		}
	}
}
