/*
 * Makes each battery add its capacity to the construct's shared energy pool and take it back out
 * as the block's state changes. Whether the energy is kept or lost depends on how the block
 * leaves. Capacity and Initial come from the item's variables, and Quantity is this battery's
 * share worked out from the pool's fill fraction. Feeler flow adds the capacity to the connected
 * node's battery total, and the tooltip and cost queries read the same pool.
 */
using Assets.Scripts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using Files = SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Logger;
using UnityEngine;

public class Battery : ElectricEngineComponent
{
    public static Files.ILocFile _locFile;
    public const float batteryCapacityPerVolume = 15000f;
	public const float batteryCostPerVolume = 90f;
	/// <summary>
	/// The construct's shared energy pool, not storage owned by this battery alone. It is assigned
	/// in ComponentStart.
	/// </summary>
	private IResourcePacket RzStorage;
	/// <summary>
	/// ItemSet replaces this default and Initial with the item's "Maximum" and "Initial" variables,
	/// passing 0f as the fallback for each.
	/// </summary>
	public float Capacity { get; private set;} = 15000f;
	public float Initial { get; private set;} = 15000f;
	static Battery()
	{
		_locFile = Loc.GetFile("Resources_Battery");
	}
	protected override int ConnectionType
    {
        get
        {
            return 0;
        }
    }
	private float Quantity
	{
		get
		{
			// For example, a pool at fraction 0.5 with capacity 15000 gives 7500.
			return this.RzStorage.Fraction * this.Capacity;
		}
	}
	public override void ComponentStart()
	{
		base.ComponentStart();
		this.RzStorage = this.MainConstruct.GetForce().Energy;
	}
	public override void ItemSet()
	{
		base.ItemSet();
		this.Capacity = (float)this.item.Code.Variables.GetFloat("Maximum", 0f);
		this.Initial = (float)this.item.Code.Variables.GetFloat("Initial", 0f);
	}
	protected override bool CheckAccessToFeeler(ElectricEngineFeeler Feeler)
	{
		return true;
	}
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// The checks run in order. A newly placed battery brings its Initial charge, and one
		// rejoining the construct adds empty room. A killed or separated one removes capacity and
		// loses some energy, and a construct taken out of play changes nothing. Any other loss
		// removes capacity and redistributes the energy.
		if (change.IsNewlyPlaced)
		{
			this.RzStorage.AddStorage(this.Capacity, this.Initial);
			return;
		}
		if (change.IsAvailableToConstruct)
		{
			this.RzStorage.AddStorage(this.Capacity, 0f);
			return;
		}
		if (change.KilledOrSeparated)
		{
			this.RzStorage.RemoveStorageLoseSome(this.Capacity);
			return;
		}
		if (change.ConstructTakenOutOfPlay)
		{
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			this.RzStorage.RemoveStorageRedistribute(this.Capacity);
		}
	}
	public override void LoadWithoutState(bool isAlive, SpawnInstructions spawnInstructions)
	{
		base.LoadWithoutState(isAlive, spawnInstructions);
		// When the spawn keeps its state, no charge is bought. Otherwise Initial is added to the
		// construct's energy purchase order.
		if (spawnInstructions.HasAFlagNoGarbage(SpawnInstructions.MaintainState))
		{
			return;
		}
		this.MainConstruct.PurchaseRequests.Energy.ToBuy += this.Initial;
	}
	public override float GetContentMaterialCostForBlueprint()
	{
		return this.Initial / FuelConstants.EnergyPerMaterial;
	}
	/// <summary>
	/// Destructive queries price this battery's current share. Redistribute prices the capacity
	/// beyond the pool's headroom, floored at 0, so capacity 15000 with headroom 4000 gives 11000
	/// energy. Any other type is logged and priced as destructive.
	/// </summary>
	protected override float GetContentMaterialCost(ContentsCostType queryType)
	{
		if (queryType == ContentsCostType.Destructive)
		{
			return this.Quantity / FuelConstants.EnergyPerMaterial;
		}
		if (queryType == ContentsCostType.Redistribute)
		{
			return Mathf.Max(0f, this.Capacity - this.RzStorage.HeadRoom) / FuelConstants.EnergyPerMaterial;
		}
		AdvLogger.LogError(string.Format("Unknown query type {0}", queryType), LogOptions.Everything);
		return this.Quantity / FuelConstants.EnergyPerMaterial;
	}
	public override void FeelerFlowDown(ElectricEngineFeeler feeler)
	{
		// Adds capacity to the node's running battery total as the feeler passes through.
		this.Node.BatteryCapacityTemp += this.Capacity;
	}
	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_EnergyCapacity" , "Energy capacity"), this.Capacity).AddStatement(_locFile.Get("TechInfo_ElectricEngines", "Used by electric engines, railguns and particle cannons"));
	}
	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.main, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Battery"), _locFile.Get("SpecialDescription", "Batteries store energy created by fuel engines and RTGs. Energy can be used to make power using an electric engine or be used to power Particle Accelerator Cannons, certain types of shields and warp drives.")));
		if (this.Node != null)
		{
		    tip.Add(Position.middle, new ProTipSegment_Text(500, _locFile.Get("Tip_Connected", "Connected to Electric Engine")));
		    tip.Add(string.Format("Battery volume: {0} {1}", this.Node.ComponentList.ArrayVolume, "m³"));
		    tip.Add(string.Format("Battery cost: {0:0} mat", this.Node.ComponentList.Cost));
		}
		else
		{
			tip.Add(Position.middle, new ProTipSegment_Text(500, _locFile.Get("Tip_NotConnected","Not connected to an electric engine but still capable of storing energy"))); 
		}
		// The bar's fill is the whole pool's fraction, the same fraction that Quantity scales.
		tip.Add(new ProTipSegment_BarWithTextOnIt(_locFile.Format("Tip_Charge","Charge: {0} of {1}", Quantity.R0(), this.Capacity.R0()) , this.RzStorage.Fraction, true), Position.middle);
	}
}
