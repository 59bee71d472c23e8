/*
 * An AI card that keeps aim point settings in an AimPointData object and hands the chosen
 * selection type to its AI node. Card flow points the node at this card and copies the type, and a
 * change action set in ComponentStart pushes later edits of the type to the node. Stored settings
 * come back from an extra-info array, and state changes add the card to, or remove it from, the
 * construct's aim point store. A secondary action opens the settings UI only while the card is
 * linked, and the tooltip sums up the current settings.
 */
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AIAimPointSelection : AICard
{
	public AimPointData Data { get; set; } = new AimPointData(0u);

	public static ILocFile _locFile = Loc.GetFile("AI_Cards_AimPointSelection");

	/// <summary>
	/// Sets the node's card reference and its selection type together, so the node matches Data as
	/// soon as the card joins the flow.
	/// </summary>
	public override void CardFlowDown(AiFeeler feeler)
	{
		Node.m_AimPointCard = this;
		Node.AimpointSelectionType = (enumAimpointSelection)Data.AimPointType;
	}

	public override void SeeFeelerAfterAllConnections(AiFeeler feeler)
	{
		// Only the node's card reference is set again here; the type reaches the node through
		// CardFlowDown and the change action.
		Node.m_AimPointCard = this;
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		// The action gets the new and old values; only the new one is used. The null check lets
		// the type change while the card has no node, and that edit then reaches the node only on
		// the next CardFlowDown.
		Data.AimPointType.SetChangeAction(delegate(enumAimpointSelection t, enumAimpointSelection told, ChangeFunctionCallType type)
		{
			if (Node != null)
			{
				Node.AimpointSelectionType = t;
			}
		});
	}

	public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
	{
		base.SetExtraInfo(v);
		// Skips to the stage delimiter, then counts the elements up to the next delimiter or the
		// array end. Each value is read only if it is present, so with one element only the type
		// is set and MaxTimeBeforeReTargeting keeps its default of 5.
		v.FindDelimiterAndSpoolToIt(DelimiterType.DelimiterStage);
		int elementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.DelimiterStage);
		// The type is stored as a float and cut to an int before the enum cast, so 2.7 reads as 2.
		if (elementCount >= 1)
		{
			// The first stored element holds the aim point type.
			Data.AimPointType.Us = (enumAimpointSelection)(int)v.GetNextFloat();
		}
		if (elementCount >= 2)
		{
			Data.MaxTimeBeforeReTargeting.Us = v.GetNextFloat();
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// The card is added when it becomes available to the construct and removed when it is
		// lost, so the store holds it only while it is part of the construct.
		if (change.IsAvailableToConstruct)
		{
			base.MainConstruct.iBlockTypeStorage.AIAimPointStore.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			base.MainConstruct.iBlockTypeStorage.AIAimPointStore.Remove(this);
		}
	}

	public override void Secondary(Transform T)
	{
		// Cards that are not linked open no UI; their tooltip shows the not-connected error
		// instead.
		if (LinkedUp)
		{
			new AIAimPointSelectionUi(Data).ActivateGui();
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Aimpoint selection card", true), _locFile.Get("SpecialDescription", "Allows configuration over which parts of the enemy vehicle the AI will target.", true));
		int tipWidth = 400;
		string msg = _locFile.Format("Tip_MaximumLockTime", "Maximum lock time: \t{0}s", Data.MaxTimeBeforeReTargeting);
		tip.Add(Position.Body, new ProTipSegment_Text(tipWidth, msg));
		// Above water is checked first, so if both flags are set, only the above-water line is
		// shown.
		if (Data.AboveWater)
		{
			tip.Add(Position.Body, new ProTipSegment_Text(tipWidth, _locFile.Get("Tip_BlocksAboveWater", "Tries to lock on to blocks above water", true)));
		}
		else if (Data.BelowWater)
		{
			tip.Add(Position.Body, new ProTipSegment_Text(tipWidth, _locFile.Get("Tip_BlocksBelowWater", "Tries to lock on to blocks below water", true)));
		}
		// Only hot and cluster have their own text; random and any other value fall to the
		// random-blocks line.
		switch (Data.AimPointType.Us)
		{
		case enumAimpointSelection.hot:
			tip.Add(Position.Body, new ProTipSegment_Text(tipWidth, _locFile.Get("Tip_TargetsHotBlocks", "Targets hot blocks", true)));
			break;
		case enumAimpointSelection.cluster:
			tip.Add(Position.Body, new ProTipSegment_Text(tipWidth, _locFile.Get("Tip_TargetsClusters", "Targets clusters of blocks", true)));
			break;
		default:
			tip.Add(Position.Body, new ProTipSegment_Text(tipWidth, _locFile.Get("Tip_TargetsRandomBlocks", "Targets random blocks", true)));
			break;
		}
	}
}

public class AimPointData : PrototypeSystem
{
	/// <summary>
	/// The limit of 20 matches the retry count given in the AboveWater and BelowWater descriptions.
	/// </summary>
	public const int MaxAboveWaterIterations = 20;

	/// <summary>
	/// The slider runs from 1 to 60 in steps of 0.1, the same range as the clamp, whose default is
	/// 5.
	/// </summary>
	[LocalSliderScrapedAttribute(0u, "###AI_Cards_AimPointSelection.Attribute_ChangingTargetedBlockSeconds", "Max time before changing targeted block {0} seconds", "No new block will be targeted until the current one is destroyed or the given time is up", 1f, 60f, 0.1f, 10f)]
	public VarFloatClamp MaxTimeBeforeReTargeting { get; set; } = new VarFloatClamp(5f, 1f, 60f);

	public const int ClusterAimpoints = 5;

	[LocalVariableScrapedAttribute(1u, "###AI_Cards_AimPointSelection.Attribute_AimPointType", "The aim point type", "")]
	public Var<enumAimpointSelection> AimPointType { get; set; } = new Var<enumAimpointSelection>(enumAimpointSelection.random);

	[LocalVariableScrapedAttribute(2u, "###AI_Cards_AimPointSelection.Attribute_TargetBlocksAboveWater", "Try to target blocks above water", "Retarget until a block above water is found, or looked 20 times.")]
	public Var<bool> AboveWater { get; set; } = new Var<bool>(false);

	[LocalVariableScrapedAttribute(3u, "###AI_Cards_AimPointSelection.Attribute_TargetBlocksBelowWater", "Try to target blocks below water", "Retarget until a block below water is found, or looked 20 times.")]
	public Var<bool> BelowWater { get; set; } = new Var<bool>(false);

	public AimPointData(uint uniqueId)
		: base(uniqueId)
	{
	}
}
