using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

/// <summary>
/// Exhaust pipe of a fuel engine. The pipes joined together make an exhaust node. Gas enters the
/// node at the pipes next to cylinders and leaves it at the pipes with an open face (the exits);
/// turbochargers sit in the pipework and use the gas passing through them.
/// </summary>
public class ExhaustComponent : BlockComponent<ExhaustNode, ExhaustFeeler, ExhaustConnectedTypeInfo>
{
	public static ILocFile _locFile = Loc.GetFile("FuelEngines_Exhaust");

	/// <summary>
	/// Cells checked beyond an exit for something blocking the gas.
	/// </summary>
	private const int VentCheckDistance = 10;

	private Vector3i _exitLocalDirection = Vector3i.zero;

	protected override int ConnectionType
	{
		get { return (int)FuelEngineConnectionTypes.Exhaust; }
	}

	public virtual bool IsTurbo
	{
		get { return false; }
	}

	/// <summary>
	/// Cylinders that blow their gas into this pipe.
	/// </summary>
	public List<FuelEngineCylinderBlock> Cylinders { get; } = new List<FuelEngineCylinderBlock>();

	/// <summary>
	/// For a turbocharger, the pipework the gas passing through it goes on into; null for an exit.
	/// </summary>
	public ExhaustSection Section { get; set; }

	/// <summary>
	/// How well the gas from this pipe gets out of the vehicle, set when the paths are processed and
	/// when the vehicle changes.
	/// </summary>
	public ExhaustExitInfo ExitInfo { get; set; }

	/// <summary>
	/// Depth in the pipework counted from the exits; set when the paths are processed.
	/// </summary>
	public int DistanceToExit { get; set; }

	public int LastProcessingId { get; set; }

	public float GasAmount { get; set; }

	public float NewGasAmount { get; set; }

	public float GasPressure { get; set; }

	public float NewGasPressure { get; set; }

	/// <summary>
	/// Smoke waiting to be shown at an exit; a particle is emitted each time it passes 1.
	/// </summary>
	public float BuildUp { get; set; }

	public bool IsOutputting
	{
		get { return _exitLocalDirection != Vector3i.zero; }
	}

	public void AddCylinder(FuelEngineCylinderBlock cylinder)
	{
		if (!Cylinders.Contains(cylinder))
		{
			Cylinders.Add(cylinder);
		}
	}

	/// <summary>
	/// Whether something coming along arrayDirection may enter this pipe through the face it meets.
	/// anyFace skips the face check.
	/// </summary>
	public bool AccessibleFromArrayDirection(Vector3i arrayDirection, bool anyFace)
	{
		if (anyFace)
		{
			return true;
		}
		Vector3i localInDirection = (Vector3i)(Quaternion.Inverse(LocalRotation) * (Vector3)arrayDirection);
		return CheckAccessDirection(localInDirection);
	}

	/// <summary>
	/// The open face of an exit, in the pipe's own frame; zero for a pipe that is not an exit.
	/// </summary>
	public Vector3 GetExitLocalDirection()
	{
		return (Vector3)_exitLocalDirection;
	}

	public override void GroupwideResetBeforeRespread()
	{
		base.GroupwideResetBeforeRespread();
		_exitLocalDirection = Vector3i.zero;
		Section = null;
		ExitInfo = null;
		DistanceToExit = 0;
		// Cylinders put themselves back on the next fuel engine pass.
		Cylinders.RemoveAll(t => t == null || !t.IsAlive);
	}

	/// <summary>
	/// A face that would connect but finds nothing makes this pipe an exit.
	/// </summary>
	protected override void EmptySpaceFound(Vector3i localDirection, Vector3i arrayDirection)
	{
		if (_exitLocalDirection != Vector3i.zero || Node == null)
		{
			return;
		}
		_exitLocalDirection = new Vector3i(System.Math.Sign(localDirection.x), System.Math.Sign(localDirection.y), System.Math.Sign(localDirection.z));
		if (!Node.ExhaustsOutputting.Contains(this))
		{
			Node.ExhaustsOutputting.Add(this);
		}
	}

	/// <summary>
	/// An exit vents outside when the cells beyond its open face are free up to the edge of the
	/// construct (or for the checked distance); a blocked exit lets out only the blocked fraction.
	/// </summary>
	public void CheckIfExternal()
	{
		if (ExitInfo == null)
		{
			ExitInfo = new ExhaustExitInfo();
		}
		if (!IsOutputting)
		{
			return;
		}
		IAllBasicsRestricted basics = GetConstructableOrSubConstructable().AllBasicsRestricted;
		Vector3i step = (Vector3i)(LocalRotation * (Vector3)_exitLocalDirection);
		Vector3i min = basics.GetMin();
		Vector3i max = basics.GetMax();
		Vector3i cell = LocalPosition;
		bool blocked = false;
		for (int i = 0; i < VentCheckDistance; i++)
		{
			cell += step;
			if (cell.x < min.x || cell.y < min.y || cell.z < min.z || cell.x > max.x || cell.y > max.y || cell.z > max.z)
			{
				break;
			}
			Block block = basics.GetBlockViaLocalPosition(cell);
			if (block != null && block.IsAlive)
			{
				blocked = true;
				break;
			}
		}
		ExitInfo.AirflowModifier = blocked ? FuelConstants.BlockedExhaustFactor : 1f;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		ExhaustNodeSet exhaustNodes = MainConstruct.NodeSetsRestricted.ExhaustNodes;
		if (change.IsAvailableToConstruct)
		{
			exhaustNodes.AddBlock(this);
			exhaustNodes.Components.Add(this);
			exhaustNodes.MarkForRebuild();
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			exhaustNodes.RemoveBlock(this);
			exhaustNodes.Components.Remove(this);
			exhaustNodes.MarkForRebuild();
		}
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to a cylinder or to other exhaust pipes", true);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		int width = 500;
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Exhaust", true), _locFile.Get("SpecialDescription", "Takes the exhaust gas of the cylinders out of the vehicle, cooling them.", true));
		if (Node == null)
		{
			return;
		}
		if (IsOutputting)
		{
			AppendExitStats(tip, width);
		}
		else if (Section != null)
		{
			AppendConsumerStats(tip, width);
		}
	}

	/// <summary>
	/// The pipework downstream of this block: how many exits and turbochargers share its gas.
	/// </summary>
	protected void AppendConsumerStats(ProTip tip, int width)
	{
		tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Format("Tip_Consumers", "Gas passed on to <<{0}>> exits and turbochargers", Section.Consumers.Count)));
		tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Format("Tip_SectionGas", "Gas in the pipework: <<{0}>>", Rounding.R2(Section.GasAmount))));
	}

	/// <summary>
	/// The gas leaving through this exit and how well it vents.
	/// </summary>
	protected void AppendExitStats(ProTip tip, int width)
	{
		tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Format("Tip_ExitGas", "Gas leaving: <<{0}>>", Rounding.R2(GasAmount))));
		if (ExitInfo != null && ExitInfo.AirflowModifier < 1f)
		{
			tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Get("Tip_ExitBlocked", "<!Exit is blocked!> Leave the cells in front of it free", true)));
		}
		else
		{
			tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Get("Tip_ExitVented", "Vents outside the vehicle", true)));
		}
	}
}
