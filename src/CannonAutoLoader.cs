/*
 * A CRAM packer block. When the cannon's connection spread reaches it, it probes up to four sides
 * for connection points and counts connected sides, skipping a side once three are counted. It
 * then turns its mesh toward the first free side. SeeConnections receives the gathered pellet and
 * compactor counts, keeps the latest set and adds them into the node's stats. The tooltip reads
 * these values to show attachments, capacity and packing rate.
 */
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Core.Help;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class CannonAutoLoader : CannonComponent
{
	/// <summary>
	/// Counts last given to SeeConnections; while null the tooltip shows only the name and
	/// description.
	/// </summary>
	protected CramConnectedTypeInfo lastConnectedTypeInfo;

	/// <summary>
	/// One flag per side, indexed 0 down, 1 up, 2 right, 3 left, where true means no connection was
	/// found there; the array is reused and reset at the start of each spread.
	/// </summary>
	private bool[] _allPossibleOrientations = new bool[4];

	public static ILocFile _locFile;

	protected override int ConnectionType => 1;

	public CannonAutoLoader() {
	}

	static CannonAutoLoader() {
		_locFile = Loc.GetFile("CRAM_AutoLoader");
	}


	/// <summary>
	/// Rotates the mesh by the side the feeler came in from: up gives +90° about z, down −90°,
	/// right none, and left a 180° turn about y. Any other direction leaves the rotation unchanged.
	/// </summary>
	public override void FeelerFlowDown(CramFeeler feeler)
	{
		if (feeler.LocalInDirection == Vector3i.up)
		{
			ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 90f));
		}
		if (feeler.LocalInDirection == Vector3i.down)
		{
			ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, -90f));
		}
		else if (feeler.LocalInDirection == Vector3i.right)
		{
			ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 0f));
		}
		else if (feeler.LocalInDirection == Vector3i.left)
		{
			ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 180f, 0f));
		}
	}

	protected override void OptionalFeelerSpread(IStack<ICall<CramNode, CramFeeler, CramConnectedTypeInfo>> stack, CramFeeler feeler)
	{
		BlockComponent<CramNode, CramFeeler, CramConnectedTypeInfo> blockComponent = null;
		Block block = null;
		int connectedSides = 0;
		CramConnectedTypeInfo connectedTypeInfo = new CramConnectedTypeInfo();
		IAllBasicsRestricted allBasicsRestricted = GetConstructableOrSubConstructable().AllBasicsRestricted;
		_allPossibleOrientations[0] = true;
		_allPossibleOrientations[1] = true;
		_allPossibleOrientations[2] = true;
		_allPossibleOrientations[3] = true;
		// The after-call carries the same connectedTypeInfo instance that the Direction probes
		// below fill in.
		stack.AddToStack(new AfterCall<CramNode, CramFeeler, CramConnectedTypeInfo>(this, feeler, connectedTypeInfo));
		// A side is skipped once three connections are counted; since connectedSides starts at 0,
		// the up side is always probed.
		if (connectedSides < 3)
		{
			// The count starts at 1 and is replaced through the out parameter of
			// UpConnectionPoint, so every point on this side is probed; if it reports 2, i runs 0
			// and 1.
			int upPointCount = 1;
			int i = 0;
			for (; i < upPointCount; i++)
			{
				// Trailing arguments are the jump to the next block on this side, a fixed per-side
				// number (2 to 5) and the point index; a true result counts as one connected side
				// and marks the side as taken.
				if (Direction(stack, allBasicsRestricted, blockComponent, block, feeler, UpConnectionPoint(i, out upPointCount), connectedTypeInfo, Vector3i.up, LocalUp, item.SizeInfo.UpJumpToNextBlock, 2, i))
				{
					_allPossibleOrientations[1] = false;
					connectedSides++;
				}
			}
		}
		if (connectedSides < 3)
		{
			int downPointCount = 1;
			int j = 0;

			for (; j < downPointCount; j++)
			{
				if (Direction(stack, allBasicsRestricted, blockComponent, block, feeler, DownConnectionPoint(j, out downPointCount), connectedTypeInfo, Vector3i.down, -LocalUp, item.SizeInfo.DownJumpToNextBlock, 3, j))
				{
					_allPossibleOrientations[0] = false;
					connectedSides++;
				}
			}
		}
		if (connectedSides < 3)
		{
			int rightPointCount = 1;
			int k = 0;
			for (; k < rightPointCount; k++)
			{
				if (Direction(stack, allBasicsRestricted, blockComponent, block, feeler, RightConnectionPoint(k, out rightPointCount), connectedTypeInfo, Vector3i.right, LocalRight, item.SizeInfo.RightJumpToNextBlock, 4, k))
				{
					_allPossibleOrientations[2] = false;
					connectedSides++;
				}
			}
		}
		if (connectedSides < 3)
		{
			int leftPointCount = 1;
			int l = 0;
			for (; l < leftPointCount; l++)
			{
				if (Direction(stack, allBasicsRestricted, blockComponent, block, feeler, LeftConnectionPoint(l, out leftPointCount), connectedTypeInfo, Vector3i.left, -LocalRight, item.SizeInfo.LeftJumpToNextBlock, 5, l))
				{
					_allPossibleOrientations[3] = false;
					connectedSides++;
				}

			}
		}

		// Picks the first free side in the order down, up, left, right and sets the z rotation to
		// 90°, 270°, 0° or 180° in turn. If only up and down are connected, left is first free and
		// gives 0°. With all four sides taken, no rotation is set.
		if (_allPossibleOrientations[0])
		{
			ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 90f));
		}
		else if (_allPossibleOrientations[1])
		{
			ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 270f));
		}
		else if (_allPossibleOrientations[3])
		{
			ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 0f));
		}
		else if (_allPossibleOrientations[2])
		{
			ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 180f));
		}
	}

	public override void SeeConnections(CramConnectedTypeInfo connectedTypeInfo)
	{
		// Counts are added to the node's running totals rather than replacing them, and
		// TotalPerSec is recomputed as the sum of the four material rates after each addition.
		lastConnectedTypeInfo = connectedTypeInfo;
		Node.Stats.Compactors += connectedTypeInfo.compactors;
		Node.Stats.HardPerSec += connectedTypeInfo.hardenerMaterials;
		Node.Stats.ExpPerSec += connectedTypeInfo.expMaterials;
		Node.Stats.EmpPerSec += connectedTypeInfo.empMaterials;
		Node.Stats.FragPerSec += connectedTypeInfo.fragMaterials;
		Node.Stats.TotalPerSec = Node.Stats.HardPerSec + Node.Stats.ExpPerSec + Node.Stats.EmpPerSec + Node.Stats.FragPerSec;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Payload packer"), _locFile.Get("SpecialDescription", "Fills shells with damaging material from the attached pellets."));
		// Without stored counts or a node, only the name and description are shown.
		if (lastConnectedTypeInfo == null || Node == null)
		{
			return;
		}
		int maxLines = 500;
		int pelletCount = lastConnectedTypeInfo.hardenerMaterials + lastConnectedTypeInfo.expMaterials + lastConnectedTypeInfo.fragMaterials + lastConnectedTypeInfo.empMaterials;

		// Pellets and compactors share a cap of three attachments; 2 pellets and 1 compactor show
		// 3/3 and a full bar.
		float attachmentCount = (float)(pelletCount + lastConnectedTypeInfo.compactors);
		string attachmentsText = _locFile.Format("String_Attachments", "Attachments: {0}/3", attachmentCount);
		float howFull = attachmentCount / 3f;
		tip.Add(Position.Header, new ProTipSegment_BarWithTextOnIt(maxLines, attachmentsText, howFull, defaultsOnEmpty: true));

		if (lastConnectedTypeInfo.compactors > 0)
		{
			// Extra capacity is base capacity × BoxCapacityFactor × compactor count.
			float extraCapacity = Node.Stats.BaseCapacity * CramConstants.BoxCapacityFactor * (float)lastConnectedTypeInfo.compactors;
			tip.Add(new ProTipSegment_Text((int)maxLines, _locFile.Format("Tip_ConnectedAmmoBoxes", "Compactors: <<{0}>> (<<+{1}>> capacity)", lastConnectedTypeInfo.compactors, Rounding.R0(extraCapacity))), Position.Header);
		}
		if (pelletCount > 0)
		{
			// The packing rate shown is the raw pellet count per second.
			tip.Add(new ProTipSegment_Text((int)maxLines, _locFile.Format("Tip_PackingPerSec", "Packing rate: <<+{0}/s>>", pelletCount)), Position.Header);
		}
		if (lastConnectedTypeInfo.hardenerMaterials > 0)
		{
			tip.Add(new ProTipSegment_Text((int)maxLines, _locFile.Format("Tip_ConnectedHardBoxes", "Hardener pellets: <<{0}>>", lastConnectedTypeInfo.hardenerMaterials)), Position.Header);
		}
		if (lastConnectedTypeInfo.expMaterials > 0)
		{
			tip.Add(new ProTipSegment_Text((int)maxLines, _locFile.Format("Tip_ConnectedExplosiveBoxes", "HE pellets: <<{0}>>", lastConnectedTypeInfo.expMaterials)), Position.Header);
		}
		if (lastConnectedTypeInfo.fragMaterials > 0)
		{
			tip.Add(new ProTipSegment_Text((int)maxLines, _locFile.Format("Tip_ConnectedFragBoxes", "Frag pellets: <<{0}>>", lastConnectedTypeInfo.fragMaterials)), Position.Header);
		}
		if (lastConnectedTypeInfo.empMaterials > 0)
		{
			tip.Add(new ProTipSegment_Text((int)maxLines, _locFile.Format("Tip_ConnectedEMPBoxes", "EMP pellets: <<{0}>>", lastConnectedTypeInfo.empMaterials)), Position.Header);
		}
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to a connector or directly to the firing piece");
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_Connect", "Connect to a firing piece or connector"));
	}
}
