using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

/// <summary>
/// Governs a boiler node: the boilers joined to it burn material into steam at the rate set in its
/// data, and the burning heats the block.
/// </summary>
public class SteamBoilerController : Block, IGoverningBlock<SteamBoilerNode>, IBlockWithNode<SteamBoilerNode>, IBlockWithSteamStats
{
	public SteamBoilerControllerData Data { get; set; } = new SteamBoilerControllerData(0u);

	public SteamStorageData StorageData { get; set; } = new SteamStorageData(52u);

	/// <summary>
	/// Set once the saved pressure has been put back into the node's storage.
	/// </summary>
	public bool WasLoaded { get; set; }

	public SteamBoilerNode Node { get; set; }

	public INode NodeInterface => Node;

	public SteamPartType PartType => SteamPartType.Boiler;

	public SteamSize Size { get; protected set; }

	public SteamStats Stats { get; set; }

	public BlockModule_Hot Hot { get; protected set; }

	public override void ItemSet()
	{
		// Governing blocks take their diameter from x, as the turbine generator does.
		Size = SteamSize.GetByDiameter(item.SizeInfo.Dimensions.x);
	}

	public override void BlockStart()
	{
		base.BlockStart();
		Hot = new BlockModule_Hot(this)
		{
			TemperatureIncreaseUnderFullUsagePerSecond = 10f,
			CoolingFractionPerSecond = 0.1f,
			TotalTemperatureWeighting = 1f
		};
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		MainConstruct.iBlockTypeStorage.SteamBoilerControllerStore.AddRemove(change, this);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<SteamBoilerNodeSet>().AddSender(this);
			MainConstruct.HotObjectsRestricted.AddHotObject(Hot);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<SteamBoilerNodeSet>().RemoveSender(this);
			MainConstruct.HotObjectsRestricted.RemoveHotObject(Hot);
		}
	}

	/// <summary>
	/// Called by the node every fixed step with the material burned in it; the block heats in
	/// proportion to how close the burn comes to the node's maximum rate.
	/// </summary>
	public void GenerateHeat(float materialsBurned)
	{
		if (Hot == null || Node == null || Node.MaxMatPerSec <= 0f)
		{
			return;
		}
		float deltaTime = GameTimer.Instance.FixedDeltaTimeCache;
		if (deltaTime <= 0f)
		{
			return;
		}
		Hot.AddUsage(materialsBurned / deltaTime / Node.MaxMatPerSec, deltaTime);
	}

	public override void Secondary(Transform T)
	{
		new SteamBoilerUi(this).ActivateGui(GuiActivateType.Spawn);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		tip.SetSpecial_Name(item.DisplayName.ToString(), item.Description.ToString());
		if (Node == null)
		{
			tip.InfoOnly = true;
		}
	}
}
