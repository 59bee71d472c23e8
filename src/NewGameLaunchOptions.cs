/*
 * Starts a new campaign on a chosen planet and instance as a mode change, with the difficulty
 * values set on the properties beforehand. PriorToChange clears the timer, the game state and the
 * strategic AI state. AwakeFromChange loads the planet, then selects Instance and loads it with
 * CustomCodeModule. Finally it writes the difficulty values into InstanceSpecification.i and
 * rebuilds its strength assessment.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.CustomCode;
using SeltaVel.Ftd.Planets.Instances.PlayerStrengthAssessment;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances.Headers;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Help;

public class NewGameLaunchOptions : ModeChangeSequence
{
    public Planet Planet { get; set; }

    public bool IsBuiltIn { get; set; }

    public InstanceSpecification Instance { get; set; }

    public float EnemyHqGrowth { get; set; }

    public float BlocksInPlay { get; set; }

    public float ResourceFromEnemyBlocksDestroyed { get; set; }

    public float EnemyDesignDifficulty { get; set; }

    public float DamageDifficulty { get; set; }

    public DifficultySettings DifficultyPreset { get; set; }

    public IInstanceCustomCode CustomCodeModule { get; set; }

    /// <summary>
    /// Only the planet and the built-in flag are set here. Instance and every difficulty value must
    /// be assigned before AwakeFromChange, which reads Instance.Header at once.
    /// </summary>
    public NewGameLaunchOptions(Planet planet, bool isBuiltIn)
    {
        this.Planet = planet;
        this.IsBuiltIn = isBuiltIn;
    }

    public override void PriorToChange()
    {
        GameTimer.Instance.Reset();
        GAME_STATE.SetGameType(enumGameType.instance);
        GAME_STATE.DeleteGameStateFile();
        // The new campaign's strategic AI is made afresh from it on its first run.
        SeltaVel.FromTheDepths.Game.GameProgression.Instance.AiProject.DumpAiState();
    }

    public override void AwakeFromChange()
    {
        A.LogCustomEvent(EventName.STARTED_NEW_PLANET_INSTANCE);
        A.LogCustomEventWithData(EventName.NEW_INSTANCE_DETAILS, "Name", this.Instance.Header.Name.ScrapableEnglish);
        // The planet is fully loaded and handed to PlanetLoader before an instance is selected
        // from it.
        this.Planet.Load(ThingsToLoad.All);
        PlanetLoader.UseThisPlanet(this.Planet, this.IsBuiltIn);
        this.Planet.SelectAnInstance(this.Instance, PostLoadInitiateType.New);
        PlanetInstanceLoad.LoadInstance(SpawnReason.Fresh, this.CustomCodeModule);
        // Written after LoadInstance, into InstanceSpecification.i rather than this.Instance.
        // SetDifficultyPreset runs after these five writes.
        InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDrop = this.ResourceFromEnemyBlocksDestroyed;
        InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints = this.BlocksInPlay;
        InstanceSpecification.i.Header.CommonSettings.FactionHqGrowthFactor = this.EnemyHqGrowth;
        InstanceSpecification.i.Header.CommonSettings.DifficultyDamageModifier = this.DamageDifficulty;
        InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeighting = this.EnemyDesignDifficulty;
        InstanceSpecification.i.Header.CampaignHeader.SetDifficultyPreset(InstanceSpecification.i, this.DifficultyPreset);
        NewGameLaunchOptions.SetKillToDeath(this.EnemyDesignDifficulty);
    }

    public override void StartFromChange()
    {
    }

    /// <summary>
    /// Replaces any existing StrengthAssessment with a new one, prefilled from the difficulty
    /// scaled into 0..1 and from the kill-to-death ratio, then logs the results. Example: 1.5 gives
    /// 0.5, 4.5 gives 1.5 clamped to 1, and negative values give 0.
    /// </summary>
    public static void SetKillToDeath(float enemyDesignDifficulty)
    {
        float warningRatio = SpawnChanceModifier.DesignDifficultyToKillToDeath(enemyDesignDifficulty);
        InstanceSpecification.i.Progression.StrengthAssessment = new StrengthAssessment();
        InstanceSpecification.i.Progression.StrengthAssessment.Prefill(Clamping.Clamp01(enemyDesignDifficulty / 3f), warningRatio);
        AdvLogger.LogInfo(InstanceSpecification.i.Progression.StrengthAssessment.GetResultsToPrint(warningRatio), LogOptions.None);
    }
}
