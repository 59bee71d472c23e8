/*
 * Generic base for blocks that join a node network by receiving feelers from a governing node.
 * SpreadFeelers gates each incoming feeler three ways: the face it enters, its type, and whether
 * this block sits on the feeler's line. SpreadFeelerPartTwo then claims the node, registers with
 * its ComponentList, queues an AfterCall and probes every enabled send direction, queuing a
 * MainCall for each same-type neighbour. Node, lastID and the cached local axes are state shared
 * across these calls. Clearing a component drops its node and later asks its neighbours' nodes to
 * recalculate so the block can be picked up again.
 */
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using System;
using UnityEngine;
using SeltaVel.Core.ChangeControl;

public abstract class BlockComponent<TNode, TFeeler, TConnectedType> : BlockComponentBase, IBlockWithNode<TNode>, IBlock, IAlive, IFlagState where TNode : class, INode where TFeeler : GenericFeeler<TNode> where TConnectedType : ConnectedTypeInfo, new()
{
	/// <summary>
	/// Loads the localisation file once for each closed generic type, because the static field
	/// belongs to each type argument set separately.
	/// </summary>
	static BlockComponent()
	{
		BlockComponent<TNode, TFeeler, TConnectedType>._locFile = Loc.GetFile("Base_BlockComponent");
	}

	public virtual void GroupwideResetBeforeRespread()
	{
	}

	public virtual void UpdateConnectedTypeInfo(TConnectedType ConnectedTypeInfo)
	{
	}

	/// <summary>
	/// ID of the last feeler this block handled; SpreadFeelerPartTwo compares it to stop one spread
	/// from processing the block twice.
	/// </summary>
	public float lastID { get; private set; }

	public TNode Node { get; set; }

	/// <summary>
	/// True only when a node is assigned and that node reports itself alive.
	/// </summary>
	public bool LinkedUp
	{
		get
		{
			return this.Node != null && this.Node.IsAlive;
		}
	}

	public override INode node
	{
		get
		{
			return this.Node;
		}
	}

	public override Type TypeOfOurSet
	{
		get
		{
			return typeof(TNode);
		}
	}

	public override Vector3i LocalForward
	{
		get
		{
			return this._localForward;
		}
	}

	public override Vector3i LocalRight
	{
		get
		{
			return this._localRight;
		}
	}

	public override Vector3i LocalUp
	{
		get
		{
			return this._localUp;
		}
	}

	/// <summary>
	/// Sealed so the order holds for every subclass: ComponentSubClassStart runs before the axes
	/// are cached from LocalRotation, and ComponentStart runs after, so it sees current axes.
	/// </summary>
	public sealed override void BlockStart()
	{
		base.BlockStart();
		this.ComponentSubClassStart();
		this._localForward = (Vector3i)(this.LocalRotation * Vector3.forward);
		this._localRight = (Vector3i)(this.LocalRotation * Vector3.right);
		this._localUp = (Vector3i)(this.LocalRotation * Vector3.up);
		this.ComponentStart();
	}

	/// <summary>
	/// Flags this block's own node, then has neighbouring nodes recalculate, and reports the change
	/// to both the main constructable and the one holding the block.
	/// </summary>
	public void OnWirelessChannelChange(int newChannel, int oldChannel, ChangeFunctionCallType type)
	{
		if (this.Node != null)
		{
			this.Node.RecalculationNeeded = true;
		}
		this.RelinkNeighbourNodes();
		((IAllConstructBlock)this.GetConstructable()).UpdatesRestricted.ChangeMade((ChangeType)1, this.GetBlockType());
		this.GetConstructableOrSubConstructable().UpdatesRestricted.ChangeMade((ChangeType)1, this.GetBlockType());
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		// Only in build mode does an unlinked block raise an error; the message appends whatever
		// GetConnectionInstructions returns, which by default is empty.
		if (updater.IsBuildMode && !this.LinkedUp)
		{
			updater.FlagError(this, BlockComponent<TNode, TFeeler, TConnectedType>._locFile.Format("Error_NotConnected", "Not connected. {0}", new object[]
			{
				this.GetConnectionInstructions()
			}));
		}
	}

	/// <summary>
	/// A block becoming available wakes its neighbours' nodes so they can absorb it, while a block
	/// lost to the constructable only flags its own node.
	/// </summary>
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			this.RelinkNeighbourNodes();
			return;
		}
		if (change.IsLostToConstructable && this.Node != null)
		{
			this.Node.RecalculationNeeded = true;
		}
	}

	/// <summary>
	/// Does nothing when the block has no constructable or element storage; otherwise each
	/// neighbour goes through RelinkBlock.
	/// </summary>
	protected override void RelinkNeighbourNodes()
	{
		IAllConstructBlock constructableOrSubConstructable = this.GetConstructableOrSubConstructable();
		if (constructableOrSubConstructable != null)
		{
			var elementStorage = constructableOrSubConstructable.AllBasicsRestricted?.ElementStorage;
			if (elementStorage != null)
			{
				elementStorage.ForEachNeighbour(this, delegate(Block B)
				{
					this.RelinkBlock(B);
					return false;
				}, false);
			}
		}
	}

	/// <summary>
	/// Dead or deleted neighbours are skipped; for a live one, the node it belongs to is marked for
	/// recalculation rather than rebuilt here.
	/// </summary>
	protected virtual void RelinkBlock(Block B)
	{
		if (!B.IsAlive || B.IsDeleted)
		{
			return;
		}
		BlockComponent<TNode, TFeeler, TConnectedType> blockComponent = B as BlockComponent<TNode, TFeeler, TConnectedType>;
		BlockComponent<TNode, TFeeler, TConnectedType> castComponent = blockComponent;
		// A neighbour that is a component of this same generic type is handled first; only
		// otherwise is it tried as a governing block of the same node type.
		if (blockComponent != null && castComponent.Node != null)
		{
			castComponent.Node.RecalculationNeeded = true;
			return;
		}
		IGoverningBlock<TNode> governingBlock = B as IGoverningBlock<TNode>;
		IGoverningBlock<TNode> castGoverningBlock = governingBlock;
		if (governingBlock != null && castGoverningBlock.Node != null)
		{
			castGoverningBlock.Node.RecalculationNeeded = true;
		}
	}

	public virtual string GetConnectionInstructions()
	{
		return "";
	}

	/// <summary>
	/// Unlatches and forgets the node, and sets lastID to -1 so the next feeler is processed
	/// afresh.
	/// </summary>
	public sealed override void ClearMainComponent()
	{
		this.Unlatch();
		this.Node = default(TNode);
		this.lastID = -1f;
		if (base.IsAlive)
		{
			// The relink is deferred by a delay of 1 through the one-time caller instead of
			// running at once.
			this.MainConstruct.SchedulerRestricted.OneTimeCaller.AddFromDelay(1f, delegate
			{
				// Skips the work if the block died or was already given a new node during the
				// delay.
				if (!this.IsAlive || this.Node != null)
				{
					return;
				}
				this.RelinkNeighbourNodes();
				IAllConstructBlock constructableOrSubConstructable = this.GetConstructableOrSubConstructable();
				if (constructableOrSubConstructable == null)
				{
					return;
				}
				constructableOrSubConstructable.UpdatesRestricted?.ChangeMade((ChangeType)4, this.GetBlockType());
			});
		}
	}

	public virtual void Unlatch()
	{
	}

	public virtual void ComponentSubClassStart()
	{
	}

	public virtual void SenderAssigned()
	{
	}

	public virtual void ComponentStart()
	{
	}

	public virtual void FeelerFlowDown(TFeeler feeler)
	{
	}

	public virtual void SeeConnections(TConnectedType connectedTypeInfo)
	{
	}

	public virtual void SeeFeelerAfterAllConnections(TFeeler Feeler)
	{
	}

	/// <summary>
	/// Maps a local direction to an extra mesh rotation; up is identity, right is -90 about z, back
	/// is -90 about x. Any other vector leaves the mesh rotation as it was.
	/// </summary>
	protected virtual void Orientate(Vector3i localIn)
	{
		if (localIn == Vector3i.up)
		{
			this.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 0f));
			return;
		}
		if (localIn == Vector3i.right)
		{
			this.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, -90f));
			return;
		}
		if (localIn == Vector3i.left)
		{
			this.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 90f));
			return;
		}
		if (localIn == Vector3i.down)
		{
			this.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 180f));
			return;
		}
		if (localIn == Vector3i.back)
		{
			this.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(-90f, 0f, 0f));
			return;
		}
		if (localIn == Vector3i.forward)
		{
			this.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(90f, 0f, 0f));
		}
	}

	protected virtual void ConnectionAllowedButAlreadyAssigned(TFeeler feeler)
	{
	}

	/// <summary>
	/// True only when both given corners, offset from positionToCheck, are occupied by the exact
	/// propagating block.
	/// </summary>
	protected bool CheckCorners(Vector3i positionToCheck, Vector3i updatedSizeNeg, Vector3i updatedSizePos, IAllBasicsRestricted constructRestricted, Block propagatingBlock)
	{
		if (propagatingBlock != constructRestricted.GetBlockViaLocalPosition(positionToCheck + updatedSizeNeg))
		{
			return false;
		}
		if (propagatingBlock != constructRestricted.GetBlockViaLocalPosition(positionToCheck + updatedSizePos))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Checks that the block passing the feeler covers this block's whole face on the entry side.
	/// It rotates the size extents into construct space and flattens them on the travel axis so
	/// they span the face. It then steps back against the travel direction by the jump for the
	/// entered face and tests both corners there.
	/// </summary>
	protected bool CheckFullFace(TFeeler Feeler)
	{
		Vector3i localPosition = this.LocalPosition;
		Vector3i vector3i = this.LocalRotation * this.item.SizeInfo.SizeNeg;
		Vector3i vector3i2 = this.LocalRotation * this.item.SizeInfo.SizePos;
		IAllBasicsRestricted allBasicsRestricted = this.GetConstructableOrSubConstructable().AllBasicsRestricted;
		// Zeroing the axis of travel leaves only the two face-spanning extents; for travel along
		// z, SizeNeg (-1,-1,-2) becomes (-1,-1,0).
		if (Vector3i.forward == Feeler.ArrayDirection || Vector3i.back == Feeler.ArrayDirection)
		{
			vector3i.z = 0;
			vector3i2.z = 0;
		}
		else if (Vector3i.up == Feeler.ArrayDirection || Vector3i.down == Feeler.ArrayDirection)
		{
			vector3i.y = 0;
			vector3i2.y = 0;
		}
		else if (Vector3i.right == Feeler.ArrayDirection || Vector3i.left == Feeler.ArrayDirection)
		{
			vector3i.x = 0;
			vector3i2.x = 0;
		}
		// Moving forward in local terms means the feeler entered through the back face, so the
		// back jump and the left-down-back extra z jumps give the step back.
		if (Vector3i.forward == Feeler.LocalInDirection)
		{
			localPosition -= Feeler.ArrayDirection * (this.item.SizeInfo.BackJumpToNextBlock + this.item.Code.GroupConnectionInfo.ExtraLeftDownBackElementJumps.z);
		}
		else if (Vector3i.back == Feeler.LocalInDirection)
		{
			localPosition -= Feeler.ArrayDirection * (this.item.SizeInfo.ForwardJumpToNextBlock + this.item.Code.GroupConnectionInfo.ExtraRightUpForwardElementJumps.z);
		}
		else if (Vector3i.up == Feeler.LocalInDirection)
		{
			localPosition -= Feeler.ArrayDirection * (this.item.SizeInfo.DownJumpToNextBlock + this.item.Code.GroupConnectionInfo.ExtraLeftDownBackElementJumps.y);
		}
		else if (Vector3i.down == Feeler.LocalInDirection)
		{
			localPosition -= Feeler.ArrayDirection * (this.item.SizeInfo.UpJumpToNextBlock + this.item.Code.GroupConnectionInfo.ExtraRightUpForwardElementJumps.y);
		}
		else if (Vector3i.right == Feeler.LocalInDirection)
		{
			localPosition -= Feeler.ArrayDirection * (this.item.SizeInfo.LeftJumpToNextBlock + this.item.Code.GroupConnectionInfo.ExtraLeftDownBackElementJumps.x);
		}
		else if (Vector3i.left == Feeler.LocalInDirection)
		{
			localPosition -= Feeler.ArrayDirection * (this.item.SizeInfo.RightJumpToNextBlock + this.item.Code.GroupConnectionInfo.ExtraRightUpForwardElementJumps.x);
		}
		else
		{
			// Any non-axis value, including zero, logs an error and fails the check.
			AdvLogger.LogError(string.Format("Unknown 'Feeler.LocalInDirection' ('{0}') in '{1}.CheckFullFace()'", Feeler.LocalInDirection, base.GetType().Name), (LogOptions)26);
			return false;
		}
		return this.CheckCorners(localPosition, vector3i, vector3i2, allBasicsRestricted, Feeler.propagatingBlock);
	}

	/// <summary>
	/// Accepts the feeler only if this block lies on its line: the coordinates across the axis of
	/// travel must match. With ArrayDirection (1,0,0) and ArrayPoint (5,2,3), a block at (9,2,3)
	/// passes and one at (9,2,4) fails. A zero direction needs an exact position match.
	/// </summary>
	protected virtual bool CheckAccessToFeeler(TFeeler Feeler)
	{
		if (Feeler.ArrayDirection.x != 0)
		{
			return Feeler.ArrayPoint.y == this.LocalPosition.y && Feeler.ArrayPoint.z == this.LocalPosition.z;
		}
		if (Feeler.ArrayDirection.y != 0)
		{
			return Feeler.ArrayPoint.x == this.LocalPosition.x && Feeler.ArrayPoint.z == this.LocalPosition.z;
		}
		if (Feeler.ArrayDirection.z != 0)
		{
			return Feeler.ArrayPoint.x == this.LocalPosition.x && Feeler.ArrayPoint.y == this.LocalPosition.y;
		}
		return Feeler.ArrayPoint == this.LocalPosition;
	}

	public void SpreadFeelers(IStack<ICall<TNode, TFeeler, TConnectedType>> stack, TFeeler feeler)
	{
		// Converts the construct-space travel direction into this block's local frame, which both
		// the direction check and CheckFullFace read.
		feeler.LocalInDirection = (Vector3i)(Quaternion.Inverse(this.LocalRotation) * (Vector3)feeler.ArrayDirection);
		if (!this.CheckAccessDirection(feeler.LocalInDirection))
		{
			return;
		}
		if (!this.CheckAccessType(feeler))
		{
			return;
		}
		if (!this.CheckAccessToFeeler(feeler))
		{
			return;
		}
		this.SpreadFeelerPartTwo(stack, feeler);
	}

	/// <summary>
	/// Subclasses returning true may take a block already claimed by another node, unlatching that
	/// node's whole component list.
	/// </summary>
	public virtual bool AllowStealingOfComponentsForHeadlessSets
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Claims the block for the feeler's node, then fans the spread out to neighbours through the
	/// call stack. The same TConnectedType instance is shared by the AfterCall and every direction
	/// probe. That lets connection data gathered from all sides reach the block's later callbacks
	/// together.
	/// </summary>
	public void SpreadFeelerPartTwo(IStack<ICall<TNode, TFeeler, TConnectedType>> stack, TFeeler feeler)
	{
		// A repeat visit from the same spread is reported to ConnectionAllowedButAlreadyAssigned
		// and goes no further.
		if (feeler.ID == this.lastID)
		{
			this.ConnectionAllowedButAlreadyAssigned(feeler);
			return;
		}
		this.lastID = feeler.ID;
		if (!this.AllowStealingOfComponentsForHeadlessSets)
		{
			if (this.Node != null)
			{
				// Without stealing, a block owned by a different node stops the spread here,
				// though lastID has already been updated.
				if (this.Node != feeler.Node)
				{
					return;
				}
			}
			else
			{
				this.Node = feeler.Node;
				this.SenderAssigned();
				// When the item must match the core block's orientation, the block takes the
				// governing rotation. It then recomputes its cached axes and the feeler's local
				// entry direction, and requests a redraw if it has a CM.
				if (this.item.Code.GroupConnectionInfo.MatchCoreBlockOrientation && feeler.GoverningBlockLocalRotation != this.LocalRotation)
				{
					this.LocalRotation = feeler.GoverningBlockLocalRotation;
					this._localForward = (Vector3i)(this.LocalRotation * Vector3.forward);
					this._localRight = (Vector3i)(this.LocalRotation * Vector3.right);
					this._localUp = (Vector3i)(this.LocalRotation * Vector3.up);
					feeler.LocalInDirection = (Vector3i)(Quaternion.Inverse(this.LocalRotation) * (Vector3)feeler.ArrayDirection);
					if (this.ChunkStuff.CM != null)
					{
						this.ChunkStuff.CalculateCMTransforms(Vector3.zero);
						this.ChunkStuff.RequestRedrawOfBlockInDifferentPositionOrOrientation();
					}
				}
			}
		}
		else if (this.Node != null)
		{
			if (this.Node != feeler.Node)
			{
				this.Node.ComponentList.UnlatchAll();
				this.Node = feeler.Node;
				this.SenderAssigned();
			}
		}
		else
		{
			this.Node = feeler.Node;
			this.SenderAssigned();
		}
		// Reached only when the block ends up owned by the feeler's node, so registration,
		// FeelerFlowDown and OptionalFeelerSpread all see the final owner.
		feeler.Node.ComponentList.AddComponent(this);
		this.FeelerFlowDown(feeler);
		this.OptionalFeelerSpread(stack, feeler);
		BlockComponent<TNode, TFeeler, TConnectedType> blockComponent = null;
		Block block = null;
		TConnectedType connectedTypeInfo = Activator.CreateInstance<TConnectedType>();
		IAllBasicsRestricted allBasicsRestricted = this.GetConstructableOrSubConstructable().AllBasicsRestricted;
		// AfterCall is queued before any neighbour MainCall is added.
		stack.AddToStack(new AfterCall<TNode, TFeeler, TConnectedType>(this, feeler, connectedTypeInfo));
		if (this.item.Code.GroupConnectionInfo.SendDirections.Forwards)
		{
			// The count starts at 1 and each ForwardConnectionPoint call may reset it; if the
			// first call reports 3, points 0, 1 and 2 are all probed.
			int forwardPointCount = 1;
			for (int i = 0; i < forwardPointCount; i++)
			{
				this.Direction(stack, allBasicsRestricted, blockComponent, block, feeler, this.ForwardConnectionPoint(i, out forwardPointCount), connectedTypeInfo, Vector3i.forward, this.LocalForward, this.item.SizeInfo.ForwardJumpToNextBlock, 0, i);
			}
		}
		if (this.item.Code.GroupConnectionInfo.SendDirections.Back)
		{
			int backPointCount = 1;
			for (int j = 0; j < backPointCount; j++)
			{
				this.Direction(stack, allBasicsRestricted, blockComponent, block, feeler, this.BackConnectionPoint(j, out backPointCount), connectedTypeInfo, Vector3i.back, -this.LocalForward, this.item.SizeInfo.BackJumpToNextBlock, 1, j);
			}
		}
		if (this.item.Code.GroupConnectionInfo.SendDirections.Up)
		{
			int upPointCount = 1;
			for (int k = 0; k < upPointCount; k++)
			{
				this.Direction(stack, allBasicsRestricted, blockComponent, block, feeler, this.UpConnectionPoint(k, out upPointCount), connectedTypeInfo, Vector3i.up, this.LocalUp, this.item.SizeInfo.UpJumpToNextBlock, 2, k);
			}
		}
		if (this.item.Code.GroupConnectionInfo.SendDirections.Down)
		{
			int downPointCount = 1;
			for (int l = 0; l < downPointCount; l++)
			{
				this.Direction(stack, allBasicsRestricted, blockComponent, block, feeler, this.DownConnectionPoint(l, out downPointCount), connectedTypeInfo, Vector3i.down, -this.LocalUp, this.item.SizeInfo.DownJumpToNextBlock, 3, l);
			}
		}
		if (this.item.Code.GroupConnectionInfo.SendDirections.Right)
		{
			int rightPointCount = 1;
			for (int m = 0; m < rightPointCount; m++)
			{
				this.Direction(stack, allBasicsRestricted, blockComponent, block, feeler, this.RightConnectionPoint(m, out rightPointCount), connectedTypeInfo, Vector3i.right, this.LocalRight, this.item.SizeInfo.RightJumpToNextBlock, 4, m);
			}
		}
		if (this.item.Code.GroupConnectionInfo.SendDirections.Left)
		{
			int leftPointCount = 1;
			for (int n = 0; n < leftPointCount; n++)
			{
				this.Direction(stack, allBasicsRestricted, blockComponent, block, feeler, this.LeftConnectionPoint(n, out leftPointCount), connectedTypeInfo, Vector3i.left, -this.LocalRight, this.item.SizeInfo.LeftJumpToNextBlock, 5, n);
			}
		}
	}

	protected virtual void OptionalFeelerSpread(IStack<ICall<TNode, TFeeler, TConnectedType>> stack, TFeeler feeler)
	{
	}

	/// <summary>
	/// The B and b arguments are overwritten, not read. Returns true when a live block is at
	/// pointToCheck, false for empty or dead space. directionIndex runs 0 to 5 for forward, back,
	/// up, down, right and left.
	/// </summary>
	protected bool Direction(IStack<ICall<TNode, TFeeler, TConnectedType>> stack, IAllBasicsRestricted C, BlockComponent<TNode, TFeeler, TConnectedType> B, Block b, TFeeler feeler, Vector3i pointToCheck, TConnectedType connectedTypeInfo, Vector3i localDirection, Vector3i arrayDirection, int jumpSize, int directionIndex, int positionIndex)
	{
		b = C.GetBlockViaLocalPosition(pointToCheck);
		if (b != null && b.IsAlive)
		{
			// A block of the same type that is not this generic component type is treated as an
			// ordinary block.
			if (b.GetBlockType() == this.GetBlockType())
			{
				B = (b as BlockComponent<TNode, TFeeler, TConnectedType>);
				if (B != null)
				{
					// FeelerInspect is queued ahead of the MainCall only for subclasses that opt
					// in via NeedsInspectFeelerAfterDirection.
					if (this.NeedsInspectFeelerAfterDirection)
					{
						stack.AddToStack(new FeelerInspect<TNode, TFeeler, TConnectedType>(this, feeler, localDirection, directionIndex));
					}
					stack.AddToStack(new MainCall<TNode, TFeeler, TConnectedType>(this, B, feeler, localDirection, arrayDirection, pointToCheck, connectedTypeInfo, directionIndex, positionIndex));
				}
				else
				{
					this.OtherBlockFound(b, pointToCheck, arrayDirection, localDirection, jumpSize);
				}
			}
			else
			{
				// A different type that still belongs to some node network is reported separately
				// from plain blocks.
				BlockComponentBase blockComponentBase = b as BlockComponentBase;
				if (blockComponentBase != null)
				{
					this.OtherNodeNetworkFound(blockComponentBase, pointToCheck, arrayDirection, localDirection);
				}
				else
				{
					this.OtherBlockFound(b, pointToCheck, arrayDirection, localDirection, jumpSize);
				}
			}
			return true;
		}
		// Both directions are scaled by the jump size, so a forward jump of 2 reports (0,0,2).
		this.EmptySpaceFound(localDirection * jumpSize, arrayDirection * jumpSize);
		return false;
	}

	protected virtual void OtherNodeNetworkFound(BlockComponentBase link, Vector3i pointToCheck, Vector3i arrayDirection, Vector3i localDirection)
	{
	}

	protected virtual void OtherBlockFound(Block link, Vector3i pointToCheck, Vector3i arrayDirection, Vector3i localDirection, int jumpSize)
	{
	}

	protected virtual void EmptySpaceFound(Vector3i localDirection, Vector3i arrayDirection)
	{
	}

	public virtual void InspectFeelerBeforeDirection(TFeeler feeler, Vector3i localDirection, int directionIndex, int positionIndex)
	{
	}

	public virtual bool NeedsInspectFeelerAfterDirection
	{
		get
		{
			return false;
		}
	}

	public virtual void InspectFeelerAfterDirection(TFeeler feeler, Vector3i localDirection, int index)
	{
	}

	/// <summary>
	/// The argument is the direction of travel, so it maps to the opposite receiving face: a feeler
	/// moving back entered through the front, so ReceiveDirections.Forwards decides.
	/// </summary>
	public bool CheckAccessDirection(Vector3i localInDirection)
	{
		// A zero vector only logs a warning; it then matches none of the axes and returns false.
		if (localInDirection == Vector3i.zero)
		{
			AdvLogger.LogWarning("Vector is zero!!!!!", (LogOptions)26);
		}
		if (localInDirection == Vector3i.back)
		{
			return this.item.Code.GroupConnectionInfo.ReceiveDirections.Forwards;
		}
		if (localInDirection == Vector3i.forward)
		{
			return this.item.Code.GroupConnectionInfo.ReceiveDirections.Back;
		}
		if (localInDirection == Vector3i.right)
		{
			return this.item.Code.GroupConnectionInfo.ReceiveDirections.Left;
		}
		if (localInDirection == Vector3i.left)
		{
			return this.item.Code.GroupConnectionInfo.ReceiveDirections.Right;
		}
		if (localInDirection == Vector3i.down)
		{
			return this.item.Code.GroupConnectionInfo.ReceiveDirections.Up;
		}
		return localInDirection == Vector3i.up && this.item.Code.GroupConnectionInfo.ReceiveDirections.Down;
	}

	/// <summary>
	/// Lets a spread cross from a subconstruct down into its parent construct. It applies only to
	/// blocks on a subconstruct whose local forward has a vertical part. The block directly below
	/// must also be a subconstructable active block.
	/// </summary>
	protected void ThroughTurretSpread(IStack<ICall<TNode, TFeeler, TConnectedType>> stack, TFeeler feeler)
	{
		if (!this.IsOnSubConstructable)
		{
			return;
		}
		if (this.LocalForward.y == 0)
		{
			return;
		}
		Vector3i down = new Vector3i(0, -1, 0);
		Vector3i localPosition = this.LocalPosition + down;
		Block blockBelow = ((IAllConstructBlock)this.SubConstruct).AllBasicsRestricted.GetBlockViaLocalPosition(localPosition);
		if (blockBelow == null)
		{
			return;
		}
		if (blockBelow.item.ItemType != enumItemType.subconstructableActiveBlock)
		{
			return;
		}
		// The cell two below this block is mapped through the subconstruct's spawn position and
		// rotation into parent coordinates to find the block there.
		Vector3i pointToCheck = (Vector3i)Transforms.LocalToGlobal((Vector3)(this.LocalPosition + down + down), (Vector3)this.SubConstruct.SpawnedLocalPosition, this.SubConstruct.SpawnedLocalRotation);
		Block parentBlock = this.ParentConstruct.AllBasicsRestricted.GetBlockViaLocalPosition(pointToCheck);
		// The feeler travels along the subconstruct's rotated down axis, so the parent block's own
		// checks see the right entry direction.
		feeler.ArrayDirection = this.SubConstruct.SpawnedLocalRotation * Vector3i.down;
		BlockComponent<TNode, TFeeler, TConnectedType> blockComponent = parentBlock as BlockComponent<TNode, TFeeler, TConnectedType>;
		if (blockComponent == null)
		{
			return;
		}
		// The feeler is tagged and this block becomes its propagating block before it enters the
		// parent component through the normal gated path.
		this.TagFeelerConnectRules(feeler);
		feeler.propagatingBlock = this;
		blockComponent.SpreadFeelers(stack, feeler);
	}

	public static ILocFile _locFile;

	/// <summary>
	/// Axes cached from LocalRotation in BlockStart and refreshed when orientation matching rotates
	/// the block.
	/// </summary>
	private Vector3i _localForward;

	private Vector3i _localRight;

	private Vector3i _localUp;
}
