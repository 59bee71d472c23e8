/*
 * Runs a refinery block that turns the force's shared material store into commodities, builds up
 * dangerous gas as it works and explodes when the gas reaches capacity or the block is killed or
 * separated. StateChanged adds the block to its construct's node set and block store and schedules
 * FixedCalculate once per second. Each tick updates the node's stats for height and attitude,
 * refines, burns off gas and checks for an explosion. The on/off flag belongs to the force, not to
 * the block, so every refinery on the force shares it. Tooltip and status code read the same node
 * values.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Effects.Creators;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;

public class FuelRefineryStill : Block, IGoverningBlock<FuelRefineryNode>
{
    /// <summary>
    /// Loaded once by the static constructor at the end of the class, before any instance uses it.
    /// </summary>
    public static ILocFile _locFile;

    public FuelRefineryNode Node { get; set; }

    public INode NodeInterface => Node;

    /// <summary>
    /// World height clamped to at least 1, so a block at y = -0.5 reports 1; refining itself stops
    /// below -1.
    /// </summary>
    public float RefineryHeight;

    /// <summary>
    /// Sum of absolute pitch and roll over 90, clamped to 0..1: pitch 30 and roll 15 give 0.5,
    /// while pitch 60 and roll 45 give 1.
    /// </summary>
    public float RefineryPitchRoll;

    /// <summary>
    /// Share of the last refining step's material demand that was met, from 0 to 1; the tooltip
    /// shows it as the working percentage.
    /// </summary>
    public float LastLoad;

    /// <summary>
    /// The force's material store, assigned in BlockStart and shared with the force's other
    /// consumers.
    /// </summary>
    private IResourcePacket _materials;

    /// <summary>
    /// Reads and writes the force-wide fuel production flag, so a toggle turns every refinery on
    /// the force on or off together.
    /// </summary>
    public bool IsOn
    {
        get
        {
            return MainConstruct.GetForce().ZENLELIX.FuelProductionOnOff;
        }
        set
        {
            // Syncs only a real change, so setting the current value sends nothing.
            if (MainConstruct.GetForce().ZENLELIX.FuelProductionOnOff != value)
            {
                FleetForceChangeSync.Instance.ChangeFuelProcessingOnOff(MainConstruct.GetForce(), value);
            }
        }
    }

    [MainThread("Calls for damage to the block, and UI calls. All done in main thread at the moment.")]
    public void FixedCalculate(ITimeStep dt)
    {
        // Warnings go only to the local player's team and start above a quarter of gas capacity.
        if (MainConstruct.GetTeam() == GAME_STATE.MyTeam && Node.GasFraction > 0.25f)
        {
            GasWarning();
        }
        RefineryHeight = Mathf.Max(1f, GameWorldPosition[1]);
        RefineryPitchRoll = Mathf.Clamp01((Mathf.Abs(MainConstruct.Pitch) + Mathf.Abs(MainConstruct.Roll)) / 90f);
        // Runs before refining so this tick's rates reflect the current height and attitude.
        Node.UpdateStatsForPosition(RefineryHeight, RefineryPitchRoll);
        // Gas burns off in both branches, so a switched-off or idle refinery still drains its gas;
        // only a refinery that is refining can explode from buildup.
        if (IsOn && IsAlive && Node.MaterialsProcessedPerSec > 0f)
        {
            RunRefining(dt);
            BurnGases(dt);
            ExplosionCheck();
        }
        else
        {
            BurnGases(dt);
        }
    }

    /// <summary>
    /// Removes up to one step's dissipation from the stored gas, clamped at zero, and records what
    /// share of that budget was used: gas 3 with budget 5 ends at 0 and gives 0.6, gas 10 with
    /// budget 5 ends at 5 and gives 1.
    /// </summary>
    private void BurnGases(ITimeStep dt)
    {
        float gasAmount = Node.GasAmount;
        float burnBudget = Node.GasDissipatedPerSecond * dt.DeltaTime;
        Node.GasAmount -= burnBudget;
        Node.GasAmount = Mathf.Max(Node.GasAmount, 0f);
        Node.LastGasBurnedFraction = (gasAmount - Node.GasAmount) / burnBudget;
    }

    private void RunRefining(ITimeStep dt)
    {
        // Below -1 in world height the refinery counts as underwater and does nothing but post a
        // notice to its own team.
        if (GameWorldPosition[1] < -1f)
        {
            if (MainConstruct.GetTeam() == GAME_STATE.MyTeam)
            {
                InfoStore.Add(_locFile.Get("String_OilRefineryIsUnderwater", "Refinery is underwater and has turned off!"));
            }
            return;
        }
        // Below the fixed minimum stock, the refinery skips the step and leaves LastLoad
        // unchanged.
        if (_materials.Quantity < GameConstants.MaterialNeededToRunRefinery)
        {
            return;
        }
        float materialDemand = Node.MaterialsProcessedPerSec * dt.DeltaTime;
        float fQuantity = _materials.fQuantity;
        // Met share of the demand: a demand of 10 with 4 in stock gives 0.4, and with 50 in stock
        // it gives 1.
        LastLoad = Mathf.Min(1f, Mathf.Min(materialDemand, fQuantity) / materialDemand);
        if (LastLoad > 0f)
        {
            float amount = LastLoad * materialDemand;
            _materials.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(amount);
            // Pays the node's per-second commodity figure into the team's resource store and
            // counts it for player stats.
            ResourceManager.GetResourceStore(GetTeam()).Material.Give(Node.MaxComoditiesCreatedPerSecond);
            if (OnPlayerTeam)
            {
                FtdAchievementAndStatListener.Instance.CommoditiesMade(Node.MaxComoditiesCreatedPerSecond);
            }
            // Gas grows in proportion to the load, so a half-loaded step makes half the gas.
            Node.GasAmount += LastLoad * Node.GasPerSecond * dt.DeltaTime;
        }
    }

    private void ExplosionCheck()
    {
        if (Node.GasAmount >= Node.GasCapacity)
        {
            GasExplosion();
        }
    }

    private float GasExplosionDamage()
    {
        // Stored gas hits harder when the node has any desalters; the second term adds damage from
        // the gas production rate, so the damage can be above zero even with an empty tank.
        float desalterMultiplier = ((Node.Desalters > 0) ? FuelRefineryConstants.DesalterBuildupHeMultiplier : 1f);
        float storedGasDamage = Node.GasAmount * FuelRefineryConstants.ExplosionDamagePerGas * desalterMultiplier;
        return PayloadDerivedValues.GetScaledExplosionDamage(storedGasDamage + Node.GasPerSecond * FuelRefineryConstants.ExplosionDamagePerGasPerSec);
    }

    /// <summary>
    /// Always empties the gas store, whether or not the damage was large enough to cause an
    /// explosion.
    /// </summary>
    private void GasExplosion()
    {
        float damage = GasExplosionDamage();
        if (damage > 0f)
        {
            ExplosionCreator.Explosion(MainConstruct, new ExplosionDamageDescription(MainConstruct.GunnerReward, GasExplosionDamage(), PayloadDerivedValues.GetExplosionRadius(GasExplosionDamage()), GameWorldPosition));
        }
        Node.GasAmount = 0f;
    }

    private void GasWarning()
    {
        // Highest threshold first, so a fraction of 0.8 posts only the 75% message.
        if (Node.GasFraction >= 0.9f)
        {
            InfoStore.Add(_locFile.Get("String_FuelRefineryCriticalGasLevels", "<color=red>Refinery dangerous gas levels above 90%! Explosion imminent!</color>"));
        }
        else if (Node.GasFraction >= 0.75f)
        {
            InfoStore.Add(_locFile.Get("String_FuelRefinerySevereGasLevels", "<color=orange>Refinery dangerous gas levels over 75%, reduce gas levels immediately!</color>"));
        }
        else if (Node.GasFraction >= 0.5f)
        {
            InfoStore.Add(_locFile.Get("String_FuelRefineryDangerousGasLevels", "<color=yellow>Refinery dangerous gas levels over 50%, reduce gas levels to a safe amount.</color>"));
        }
        else if (Node.GasFraction >= 0.25f)
        {
            InfoStore.Add(_locFile.Get("String_ReduceGasLevels", "Dangerous gases are building up in your refinery, reduce gas levels to a safe amount to prevent it exploding."));
        }
    }

    public void AppendCommonTooltip(ProTip tip)
    {
        int width = 400;
        string buildupText = _locFile.Format("Tip_DangerousGasBuildup", "Dangerous gas buildup: {0}/{1}", Rounding.R1(Node.GasAmount), Rounding.R1(Node.GasCapacity));
        // Bar fill for the gas buildup segment, computed from amount over capacity.
        float gasFraction = Node.GasAmount / Node.GasCapacity;
        string cokerRatioText = "";
        // The ratio is shown only when both counts are positive, which keeps the divisor nonzero:
        // 3 cokers and 2 crackers show 1.5.
        if (Node.Cokers > 0 && Node.Crackers > 0)
        {
            cokerRatioText = _locFile.Format("String_Cokers/Cracker", " (<<{0}>> cokers/cracker)", Rounding.R1((float)Node.Cokers / (float)Node.Crackers));
        }
        tip.Add(Position.DownStats_Left, new ProTipSegment_BarWithTextOnIt(width + 100, buildupText, gasFraction));
        tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Format("Tip_FuelGenerated", "Commodities created:  <<{0}/s>>", Rounding.R1(Node.MaxComoditiesCreatedPerSecond))));
        tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Format("Tip_Materials", "Materials used:   <<{0}/s>>", Rounding.R1(Node.MaterialsProcessedPerSec))));
        tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Format("Tip_Fuel/Material", "Efficiency:     <<{0}%>>{1}", Rounding.R1(Node.Efficiency * 100f), cokerRatioText)));
        tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Format("Tip_Working", "Working at:        <<{0}%>>", Rounding.R0(100f * LastLoad))));
        tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Format("Tip_DangerousGasesCreated", "Dangerous gases created: <<{0}/s>>", Rounding.R0(Node.GasPerSecond))));
        tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Format("Tip_DangerousGasesBurned", "Dangerous gases burned: <<{0}/s>>", Rounding.R0(Node.GasDissipatedPerSecond))));
        tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Format("Tip_GasExplosionDamage", "Gas explosion damage:      <<{0}>>", Rounding.R0(GasExplosionDamage()))));
        tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Format("Tip_GasExplosionRadius", "Gas explosion radius:         <<{0}>>", Rounding.R1(PayloadDerivedValues.GetExplosionRadius(GasExplosionDamage())))));
        // Off takes precedence, so an underwater refinery that is switched off shows only the off
        // line.
        if (!IsOn)
        {
            tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Get("Tip_TurnedOff", "Currently turned <!off!>")));
        }
        else if (GameWorldPosition[1] < -1f)
        {
            tip.Add(Position.DownStats_Left, new ProTipSegment_Text(width, _locFile.Get("Tip_Underwater", "<!UNDERWATER (cannot function!)!>")));
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("Specialname", "Refinery Still"), _locFile.Get("SpecialDescription", "Refines material into a globally accessible commodity form that any unit in allied territory can request. Explodes when destroyed or if dangerous gases build up too much."));
        tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQForInfo", "Press <<Q>> to toggle all refineries on/off"));
        // Marks the tip as interactive, matching the Q toggle described above.
        tip.InfoOnly = false;
        AppendCommonTooltip(tip);
    }

    public override void Secondary(Transform T)
    {
        // Flips the shared force flag, so every refinery on the force follows.
        IsOn = !IsOn;
    }

    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        if (Node != null)
        {
            // Checks run in priority order and flag at most one message. Gas levels come first,
            // then a store that can never hold enough material, then a store that holds too little
            // right now.
            if (Node.GasFraction > 0.8f)
            {
                updater.FlagError(this, _locFile.Get("Error_GasLevelsVeryHigh", "Gas levels very high, explosion imminent!"));
            }
            else if (Node.GasFraction > 0.5f)
            {
                updater.FlagWarning(this, _locFile.Get("Error_GasLevelsHigh", "Gas levels high"));
            }
            else if (_materials.Maximum < GameConstants.MaterialNeededToRunRefinery)
            {
                updater.FlagError(this, _locFile.Format("Error_Capacity", "Material capacity ({0}) is less than the {1} needed to run the refinery", _materials.Maximum.ToLargeReadable(), GameConstants.MaterialNeededToRunRefinery.ToLargeReadable()));
            }
            else if (_materials.Quantity < GameConstants.MaterialNeededToRunRefinery)
            {
                updater.FlagWarning(this, _locFile.Format("Error_Quantity", "Material level ({0}) is less than the {1} needed to run the refinery", _materials.Quantity.ToLargeReadable(), GameConstants.MaterialNeededToRunRefinery.ToLargeReadable()));
            }
        }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<FuelRefineryNodeSet>().AddSender(this);
            MainConstruct.iBlockTypeStorage.FuelRefineryStore.Add(this);
            GetConstructable().SchedulerRestricted.RegisterFor1PerSecond(FixedCalculate);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            // A killed or separated refinery explodes with its current gas before it is
            // unregistered.
            if (change.KilledOrSeparated)
            {
                GasExplosion();
            }
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<FuelRefineryNodeSet>().RemoveSender(this);
            MainConstruct.iBlockTypeStorage.FuelRefineryStore.Remove(this);
            // Unregistering here stops FixedCalculate on a block that no longer belongs to the
            // construct.
            GetConstructable().SchedulerRestricted.UnregisterFor1PerSecond(FixedCalculate);
        }
    }

    public override void BlockStart()
    {
        base.BlockStart();
        _materials = MainConstruct.GetForce().ResourceStore.iMaterial;
    }

    static FuelRefineryStill()
    {
        _locFile = Loc.GetFile("Refinery_Still");
    }
}
