using SeltaVel.Blocks.FuelEngines;
using SeltaVel.Blocks.FuelEngines.Uis;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

/// <summary>
/// The controller block of a fuel engine. It governs the engine's node (cylinders, injectors,
/// exhausts...), keeps the engine settings and the power priority, and opens the engine's window.
/// </summary>
public class EngineModelBlock : Block, IGoverningBlock<FuelEngineNode>, IBlockWithNode<FuelEngineNode>
{
	public EngineData Data { get; set; } = new EngineData(0u);

	public PowerCreatorData PriorityData { get; set; } = new PowerCreatorData(1u);

	public FuelEngineNode Node { get; set; }

	public INode NodeInterface => Node;

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		MainConstruct.iBlockTypeStorage.FuelEngineStore.AddRemove(change, this);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.NodeSetsRestricted.FuelEngineNodes.AddSender(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.NodeSetsRestricted.FuelEngineNodes.RemoveSender(this);
		}
	}

	/// <summary>
	/// Material cost of the controller and of every block joined to its node.
	/// </summary>
	public float GetTotalMaterialCost()
	{
		float cost = item.GetInventoryMaterialCostWithResources();
		if (Node != null)
		{
			for (int i = 0; i < Node.ComponentList.CurrentComponentCount; i++)
			{
				cost += Node.ComponentList.Blocks[i].item.GetInventoryMaterialCostWithResources();
			}
		}
		return cost;
	}

	/// <summary>
	/// Volume, in cells, of the controller and of every block joined to its node.
	/// </summary>
	public int GetTotalVolume()
	{
		int volume = item.SizeInfo.ArrayPositionsUsed;
		if (Node != null)
		{
			for (int i = 0; i < Node.ComponentList.CurrentComponentCount; i++)
			{
				volume += Node.ComponentList.Blocks[i].item.SizeInfo.ArrayPositionsUsed;
			}
		}
		return volume;
	}

	/// <summary>
	/// Weight of the controller and of every block joined to its node.
	/// </summary>
	public float GetTotalWeight()
	{
		float weight = item.Weight;
		if (Node != null)
		{
			for (int i = 0; i < Node.ComponentList.CurrentComponentCount; i++)
			{
				weight += Node.ComponentList.Blocks[i].item.Weight;
			}
		}
		return weight;
	}

	public override void Secondary(Transform T)
	{
		new FuelEngineUi(this).ActivateGui(GuiActivateType.Spawn);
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
