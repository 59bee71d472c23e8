/*
 * Drives a small flying repair drone that a RepairSelf block spawns and owns. Each FixedUpdate
 * advances a state machine. In noPath it queues a pathfinding request. In waitingForPath it waits
 * for nodes. In movingToDamage or movingHome it follows them. In repairing it waits five seconds,
 * then asks the construct to repair the target block. Targets come from the construct's repair
 * rules, on the server only, and the server pushes each chosen target to clients through the home
 * block. The bug asks its home block to unspawn it after 120 seconds, when self-repair is
 * disallowed, when it reaches home, or when its first search finds nothing. Awake must run before
 * Setup, and Setup before FixedUpdate, because both later steps depend on fields the earlier one
 * sets.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Returns.Position_Types;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Pools.Smashes;
using SeltaVel.Ftd.Avatar.Repair;
using SeltaVel.Ftd.Constructs.Modules.All.Paths;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Modding;
using UnityEngine;

public class RepairBug : Damageable, IRepairEntity
{
	public Transform myTransform;

	/// <summary>
	/// Starts when a path request is queued. After five seconds without nodes, the wait ends.
	/// </summary>
	private readonly GameTime _pathFindingStartTime = new GameTime();

	/// <summary>
	/// Set in Setup. FixedUpdate unspawns the bug once this passes 120 seconds.
	/// </summary>
	private readonly GameTime _spawnTime = new GameTime();

	/// <summary>
	/// Set when the bug arrives at damage. ContinueRepairs compares it against RepairTimePerBlock.
	/// </summary>
	private readonly GameTime _repairStartTime = new GameTime();

	public ConstructableNodeManager NodeManager = new ConstructableNodeManager();

	/// <summary>
	/// Starting in noPath makes the first FixedUpdate after Setup try to queue a path.
	/// </summary>
	private enumRepairBugState _state = enumRepairBugState.noPath;

	private Rigidbody _myRigidbody;

	public IMainConstructBlock _construct;

	private RepairSelf _homeBlock;

	private Block _targetForRepair;

	/// <summary>
	/// ApplyDamage asks the home block to unspawn the bug once health is 1 or less.
	/// </summary>
	private float _health = 20f;

	private static readonly float RepairTimePerBlock = 5f;

	/// <summary>
	/// Static, so every bug shares one jitter source for its hover offset.
	/// </summary>
	private static RandomPositionOffsets _positions = new RandomPositionOffsets
	{
		Speed = 0.02f,
		Scale = 0.5f
	};

	/// <summary>
	/// Construct-local point that the bug travels along its path. MaintainPosition adds jitter to
	/// it each step to get the drawn position.
	/// </summary>
	private Vector3 _localPositionToMaintain;

	/// <summary>
	/// Created in Setup and cleaned up in OnDestroy. FindPath reuses the same object for every
	/// request.
	/// </summary>
	public RegisteredInterest _pathfindingRequest;

	public void AssignBlock(Block B)
	{
		_targetForRepair = B;
	}

	public bool IsBlockAssigned(Block B)
	{
		return _targetForRepair == B;
	}

	public bool StillExists()
	{
		if ((Object)myTransform != (Object)null)
		{
			return true;
		}
		return false;
	}

	public bool AllowFasterOption()
	{
		return true;
	}

	public bool IsFasterOption()
	{
		return false;
	}

	public override Rigidbody Rigidbody => _myRigidbody;

	public override void ApplyDamage(IDamageDescription DD)
	{
		if ((Object)myTransform != (Object)null)
		{
			// The clamp keeps health at zero or above. For example, 20 health minus 19.5 damage
			// leaves 0.5, which fails the greater-than-1 test below and triggers unspawning.
			_health -= DD.CalculateDamage(1f, _health, myTransform.position);
			_health = Mathf.Max(0f, _health);
		}
		// Runs even when the transform is gone, in which case health is unchanged from the
		// previous hit.
		if (!(_health > 1f))
		{
			TellBoxToDestroyUs();
		}
	}

	public void Awake()
	{
		myTransform = ((Component)this).transform;
		_myRigidbody = ((Component)this).GetComponent<Rigidbody>();
		// Registration here is undone in OnDestroy, which keeps the global bug list free of
		// destroyed bugs.
		Objects.Instance.RepairBugs.Add(this);
	}

	public void OnDestroy()
	{
		Objects.Instance.RepairBugs.Remove(this);
		_pathfindingRequest.CleanUp();
		_construct = null;
		_homeBlock = null;
		_targetForRepair = null;
	}

	public void Setup(IMainConstructBlock C, RepairSelf homeBlock)
	{
		_construct = C;
		_homeBlock = homeBlock;
		// Captures the spawn point as the first hover point and starts the 120-second lifetime. It
		// passes false so that a bug with nothing to repair is unspawned at once instead of flying
		// home.
		_localPositionToMaintain = myTransform.localPosition;
		_spawnTime.Now();
		FindTarget(returnHomeIfNoTargetFound: false);
		// Built after FindTarget may already have asked for unspawning. Object.Destroy is deferred
		// to the end of the frame, so the request exists by the time OnDestroy calls CleanUp on
		// it.
		_pathfindingRequest = new RegisteredInterest(((Component)this).transform, NodeManager, C);
	}

	private void FindTarget(bool returnHomeIfNoTargetFound)
	{
		// Only the server chooses targets. Clients receive them through the home block's
		// SyncroniseUpdate, which calls SetTarget.
		if (Net.IsClient)
		{
			return;
		}
		// The stub is billed to the construct's force resource store. WhichBlockCanIRepair fills
		// in blockToRepair when something can be repaired.
		RepairStub repairStub = new RepairStub((IResourceStoreGroup)_construct.GetForce().GetResourceStore());
		repairStub.SetRepairEntity(this);
		_construct.RepairsRestricted.WhichBlockCanIRepair(repairStub);
		if (repairStub.IsThereABlockToRepair())
		{
			_targetForRepair = repairStub.blockToRepair;
			_state = enumRepairBugState.noPath;
			_homeBlock.SetTargetBlockOnClient(_targetForRepair);
		}
		else if (returnHomeIfNoTargetFound)
		{
			// Targeting the home block makes the bug path back to it. FixedUpdate then sees the
			// home position and switches to movingHome.
			_targetForRepair = _homeBlock;
			_state = enumRepairBugState.noPath;
			_homeBlock.SetTargetBlockOnClient(_targetForRepair);
		}
		else
		{
			TellBoxToDestroyUs();
		}
	}

	public void SetTarget(Block B)
	{
		_targetForRepair = B;
		_state = enumRepairBugState.noPath;
	}

	public void TellBoxToDestroyUs()
	{
		if (!Net.IsClient)
		{
			_homeBlock.UnspawnBug();
		}
	}

	public void FixedUpdate()
	{
		// Checked before any state handling, so a timed-out bug or forbidden self-repair ends the
		// bug regardless of state.
		if (_spawnTime.Since > 120f || !_construct.RepairsRestricted.AmIAllowedToRepairMyself)
		{
			TellBoxToDestroyUs();
			return;
		}
		else if (_state == enumRepairBugState.noPath)
		{
			// FindPath returns false for a missing or deleted target, and the bug stays in noPath
			// and retries next step.
			if (FindPath())
			{
				_pathFindingStartTime.Now();
				_state = enumRepairBugState.waitingForPath;
			}
		}
		else if (_state == enumRepairBugState.waitingForPath)
		{
			if (NodeManager.HasNext)
			{
				// Compares positions rather than block identity to tell a trip home from a trip to
				// damage.
				if (_targetForRepair.LocalPosition == _homeBlock.LocalPosition)
				{
					_state = enumRepairBugState.movingHome;
				}
				else
				{
					_state = enumRepairBugState.movingToDamage;
				}
			}
			else if (_pathFindingStartTime.Since > 5f)
			{
				// After five seconds with no path, a bug heading home is unspawned, and any other
				// bug starts repairing from where it is.
				if (_targetForRepair == (Block)_homeBlock)
				{
					TellBoxToDestroyUs();
				}
				else
				{
					_state = enumRepairBugState.repairing;
				}
			}
		}
		else if (_state == enumRepairBugState.movingToDamage || _state == enumRepairBugState.movingHome)
		{
			// A target that is alive again no longer needs this bug, so it picks another, falling
			// back to going home.
			if (_state == enumRepairBugState.movingToDamage && _targetForRepair.IsAlive)
			{
				FindTarget(returnHomeIfNoTargetFound: true);
			}
			else
			{
				FollowPath();
			}
		}
		else if (_state == enumRepairBugState.repairing)
		{
			ContinueRepairs();
		}
		// Runs after every state branch; only the early unspawn return skips it.
		MaintainPosition();
	}

	public bool FindPath()
	{
		if (_targetForRepair != null && _targetForRepair.IsNotDeleted)
		{
			ConstructablePathfindFlyingSmall instance = ConstructablePathfindFlyingSmall.Instance;
			// Converts the bug's world position to an integer construct-local cell, sets start and
			// target, and queues the request. Nodes later appear in NodeManager, which
			// waitingForPath polls.
			_pathfindingRequest.Update((Vector3i)((IAllConstructBlock)_construct).SafeGlobalToLocal(myTransform.position), _targetForRepair);
			instance.AddRequest(_pathfindingRequest);
			return true;
		}
		return false;
	}

	public void MaintainPosition()
	{
		Vector3 targetPosition = _localPositionToMaintain + _positions.GetOffset();
		Vector3 toTarget = targetPosition - myTransform.localPosition;
		// Skipping a zero vector avoids building a look rotation from no direction. Rotation eases
		// toward the travel direction by 2 times deltaTime per step, while position snaps straight
		// to the target.
		if (toTarget != Vector3.zero)
		{
			myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.LookRotation(toTarget, Vector3.up), Time.deltaTime * 2f);
		}
		myTransform.localPosition = targetPosition;
	}

	public void FollowPath()
	{
		if (NodeManager.HasNext)
		{
			Vector3 nextNodePosition = (Vector3)NodeManager.Next.LocalPosition;
			float sqrDistance = (nextNodePosition - _localPositionToMaintain).sqrMagnitude;
			// Distance is measured before the move of up to 2 units. A node is dropped when its
			// squared distance is under 3 with two or fewer nodes left, and under 1 otherwise.
			// That means within about 1.73 units near the end and within 1 unit elsewhere.
			_localPositionToMaintain += MoveAToB.MoveAToBAtSpeed(_localPositionToMaintain, nextNodePosition, 2f);
			if (sqrDistance < (float)((NodeManager.NodeCount <= 2) ? 3 : 1))
			{
				NodeManager.RemoveLastNode();
			}
		}
		else
		{
			BeginRepairs();
		}
	}

	private void BeginRepairs()
	{
		// Arriving home ends the bug. Arriving at damage starts the repair timer and clears
		// leftover nodes.
		if (_state == enumRepairBugState.movingHome)
		{
			TellBoxToDestroyUs();
		}
		else if (_state == enumRepairBugState.movingToDamage)
		{
			_repairStartTime.Now();
			NodeManager.ClearNodes();
			_state = enumRepairBugState.repairing;
		}
	}

	private void ContinueRepairs()
	{
		// Retargets when someone else has restored the block or it was deleted.
		if (_targetForRepair.IsAlive || _targetForRepair.IsDeleted)
		{
			FindTarget(returnHomeIfNoTargetFound: true);
		}
		else if (!(_repairStartTime.Since <= (float)RepairTimePerBlock) && !Net.IsClient)
		{
			RepairStub repairStub = new RepairStub((IResourceStoreGroup)_construct.GetForce().GetResourceStore());
			repairStub.SetRepairEntity(this);
			repairStub.blockToRepair = _targetForRepair;
			_construct.RepairsRestricted.RepairBlock(repairStub);
			FindTarget(returnHomeIfNoTargetFound: true);
		}
	}
}
