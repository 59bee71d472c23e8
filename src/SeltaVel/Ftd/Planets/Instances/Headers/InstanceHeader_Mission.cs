/*
 * Holds serializable settings for a game instance: a mission header, a multiplayer map header, and
 * a large set of rule and display options in InstanceConstants. Each class has a DeepCopy that
 * builds a fresh object and copies every property its initializer lists. InstanceConstants also
 * deep-copies its nested ConstructableCleanUpSettings and CustomScriptSaveData. Defaults come from
 * property initializers and the constructor, and anything not set there keeps the type's default
 * value. Properties marked JsonIgnore are worked out on each read from stored fields or game
 * state, so Newtonsoft JSON does not save them.
 */
using System;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.Types;
using SeltaVel.Core.Id;
using Assets.Scripts;
using SeltaVel.Core.JsonPlus;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.Instances.Headers
{
    [Serializable]
    public class InstanceHeader_Mission
    {
        public int MissionIndex
        {
            get;
            set;
        }

        public ObjectId FactionId
        {
            get;
            set;
        }

        public bool HasBeenSetup
        {
            get;
            set;
        }

        public InstanceHeader_Mission()
        {
        }


        /// <summary>
        /// Returns a new header with the same three values, so changing the copy's index or setup
        /// flag leaves this header unchanged. FactionId is assigned directly, so the copy shares
        /// whatever that value refers to.
        /// </summary>
        public InstanceHeader_Mission DeepCopy()
        {
            return new InstanceHeader_Mission
            {
                MissionIndex = this.MissionIndex,
                FactionId = this.FactionId,
                HasBeenSetup = this.HasBeenSetup
            };
        }
    }

    [Serializable]
    public class InstanceHeader_MultiplayerMap
    {
        public bool HasBeenSetup
        {
            get;
            set;
        }

        /// <summary>
        /// Copies the only field, so the new header starts with the same setup state and can change
        /// on its own.
        /// </summary>
        public InstanceHeader_MultiplayerMap DeepCopy()
        {
            return new InstanceHeader_MultiplayerMap
            {
                HasBeenSetup = this.HasBeenSetup
            };
        }
    }

    [Serializable]
    public class InstanceConstants
    {
        /// <summary>
        /// With the defaults of 0 added and a multiplier of 1, the material cap is unchanged until
        /// these are edited.
        /// </summary>
        public float MaterialCapPlusMinus { get; set; }= 0f;

        public float MaterialCapMultiplier { get; set; } = 1;

        public MaterialCapType MaterialCapType
        {
            get;
            set;
        } = MaterialCapType.Replenish;

        public bool DisplayRelationshipMatrix
        {
            get;
            set;
        }

        public bool DisplayReinforcementsInMenu
        {
            get;
            set;
        }

        public bool DisplayEnemiesInMenu
        {
            get;
            set;
        }

        public bool DisplayNextEnemyWaveSpawn
        {
            get;
            set;
        }

        public bool DisplayFailureConditions
        {
            get;
            set;
        }

        public FogOfWarType FogOfWarType
        {
            get;
            set;
        } = FogOfWarType.Standard;

        public bool FactionHqGrowFactorAllowEdit
        {
            get;
            set;
        }

        public bool EnemyBlockDestroyedResourceDropAllowEdit
        {
            get;
            set;
        }

        public bool DifficultyDamageModifierAllowEdit
        {
            get;
            set;
        }

        public bool DesignDifficultyWeightingAllowEdit
        {
            get;
            set;
        }

        public float FactionHqGrowthFactor
        {
            get;
            set;
        }

        public float AllowableBattlePoints
        {
            get;
            set;
        }

        public float EnemyBlockDestroyedResourceDrop
        {
            get;
            set;
        }

        public float ResourcePointAllowance
        {
            get;
            set;
        }

        public float ParTime
        {
            get;
            set;
        }

        /// <summary>
        /// The value (-1, -1, -1) means no reference frame has been set, and HasReferenceFrame
        /// tests against exactly this value.
        /// </summary>
        public Vector3d ReferenceFrame
        {
            get;
            set;
        } = new Vector3d(-1, -1, -1);

        public HeartStoneRequirement HeartStoneRequirement
        {
            get;
            set;
        }

        public WarpAbility WarpAbility
        {
            get;
            set;
        }

        public ConstructableCleanUp ConstructableCleanUp
        {
            get;
            set;
        }

        public ConstructableCleanUpSettings ConstructableCleanUpSettings
        {
            get;
            set;
        }

        public TeamAutoAssignType TeamAutoAssignType
        {
            get;
            set;
        } = TeamAutoAssignType.AllTogether;

        public ReferenceFrameMode ReferenceFrameType
        {
            get;
            set;
        } = ReferenceFrameMode.Roaming;


        public AvatarAvailability AvatarAvailability
        {
            get;
            set;
        }

        public AvatarDamage AvatarDamage
        {
            get;
            set;
        }

        public HeartStonePlacement HeartstonePlacement { get; set; }

        public BlueprintSpawningOptions BlueprintSpawningOptions
        {
            get;
            set;
        }

        public DesignerOptions DesignerOptions
        {
            get;
            set;
        }

        public SavingOptions SavingOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any code that reads or writes it will not
        /// compile. For the same reason DeepCopy leaves it out, and copies keep the initializer
        /// value.
        /// </summary>
        [Obsolete("Now obsolete- use localised- left here in case we want to revert", true)]
        public LocalisedResourceMode LocalisedResourceMode
        {
            get;
            set;
        } = LocalisedResourceMode.UseCentralStore;

        public float DifficultyDamageModifier
        {
            get;
            set;
        }

        public float DesignDifficultyWeighting
        {
            get;
            set;
        }

        public BribingRules BribingRules
        {
            get;
            set;
        }

        public BuildBarRules BuildBarRules
        {
            get;
            set;
        }

        public BuildModeRules BuildModeRules
        {
            get;
            set;
        }

        public AccessToMap AccessToMap
        {
            get;
            set;
        }

        public AccessToThirdPersonView AccessToThirdPersonView
        {
            get;
            set;
        }

        public LuckyMechanic LuckyMechanic
        {
            get;
            set;
        }

        /// <summary>
        /// Both strings start empty rather than null, so DeepCopy and readers get a string even
        /// when no script or song is set.
        /// </summary>
        public string CustomScriptName
        {
            get;
            set;
        } = "";

        public string SongHashTag
        {
            get;
            set;
        } = "";

        /// <summary>
        /// Starts as a new object rather than null, because DeepCopy calls DeepCopy on it without a
        /// null check.
        /// </summary>
        public MiscDataSerialisation CustomScriptSaveData
        {
            get;
            set;
        } = new MiscDataSerialisation();

        /// <summary>
        /// Compares against the sentinel from the ReferenceFrame initializer. A frame set to
        /// exactly (-1, -1, -1) therefore reads as absent.
        /// </summary>
        [JsonIgnore]
        public bool HasReferenceFrame => ReferenceFrame != new Vector3d(-1,-1,-1);

        /// <summary>
        /// Gives the fog mode to use at run time, which can differ from the stored FogOfWarType.
        /// The override to None applies only in unit tests or debug builds, only when the profile
        /// is valid, and only when the graphics option HideFogOfWar is on.
        /// </summary>
        public FogOfWarType IsFogOfWarActuallyActive()
        {
            // The && operators run left to right and stop early, so ProfileValid is checked before
            // GetModule is called on the profile. Release builds outside unit tests never reach
            // the profile.
            if ((SeltaVel.Core.Constants.Get.IsUnitTesting || Aux.IsDebugBuild()) && ProfileManager.Instance.ProfileValid() && ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().HideFogOfWar)
            {
                return FogOfWarType.None;
            }
            return FogOfWarType;
        }

        /// <summary>
        /// Worked out from DesignDifficultyWeighting by SpawnChanceModifier on every read and never
        /// stored, so it always follows the current weighting.
        /// </summary>
        [JsonIgnore]
        public float KillToDeathDesired => Planets.Factions.SpawnChanceModifier.DesignDifficultyToKillToDeath(DesignDifficultyWeighting);


        /// <summary>
        /// Turns on every display flag and every AllowEdit flag, and sets the multipliers
        /// DesignDifficultyWeighting, DifficultyDamageModifier and FactionHqGrowthFactor to 1.
        /// ResourcePointAllowance and ConstructableCleanUp are not set, so they stay at their type
        /// defaults, such as 0 for the float.
        /// </summary>
        public InstanceConstants()
        {
            DisplayRelationshipMatrix = true;
            DisplayReinforcementsInMenu = true;
            DisplayEnemiesInMenu = true;
            DisplayNextEnemyWaveSpawn = true;
            DisplayFailureConditions = true;
            DesignDifficultyWeighting = 1;
            DifficultyDamageModifier = 1;
            FactionHqGrowthFactor = 1;
            AllowableBattlePoints = 10000;
            EnemyBlockDestroyedResourceDrop = 0.1f;
            ParTime = 60;
            HeartStoneRequirement = HeartStoneRequirement.None;
            WarpAbility = WarpAbility.On;
            // DeepCopy calls DeepCopy on this object, so it has to be created here.
            ConstructableCleanUpSettings = new ConstructableCleanUpSettings();
            AvatarAvailability = AvatarAvailability.All;
            AvatarDamage = AvatarDamage.Full;
            HeartstonePlacement = HeartStonePlacement.On;
            BlueprintSpawningOptions = BlueprintSpawningOptions.FullDamaged;
            DesignerOptions = DesignerOptions.Off;
            BribingRules = BribingRules.FullUiBribing;
            BuildBarRules = BuildBarRules.Full;
            BuildModeRules = BuildModeRules.Enabled;
            FactionHqGrowFactorAllowEdit = true;
            EnemyBlockDestroyedResourceDropAllowEdit = true;
            DifficultyDamageModifierAllowEdit = true;
            DesignDifficultyWeightingAllowEdit = true;
            AccessToMap = AccessToMap.Enabled;
            AccessToThirdPersonView = AccessToThirdPersonView.Enabled;
            LuckyMechanic = LuckyMechanic.Leaderboard;
        }


        /// <summary>
        /// Builds a new InstanceConstants and assigns each listed property from this one. The
        /// constructor runs first, so any property missing from the list keeps its constructor or
        /// initializer default, not this object's value.
        /// </summary>
        public InstanceConstants DeepCopy()
        {
            var novel = new InstanceConstants
            {
                ConstructableCleanUp = this.ConstructableCleanUp,
                FactionHqGrowthFactor = this.FactionHqGrowthFactor,
                AllowableBattlePoints = this.AllowableBattlePoints,
                EnemyBlockDestroyedResourceDrop = this.EnemyBlockDestroyedResourceDrop,
                FogOfWarType = this.FogOfWarType,
                ResourcePointAllowance = this.ResourcePointAllowance,
                ParTime = this.ParTime,
                ReferenceFrame = this.ReferenceFrame,
                HeartStoneRequirement = this.HeartStoneRequirement,
                WarpAbility = this.WarpAbility,
                ConstructableCleanUpSettings = this.ConstructableCleanUpSettings.DeepCopy(),
                AvatarAvailability = this.AvatarAvailability,
                TeamAutoAssignType = this.TeamAutoAssignType,
                AvatarDamage = this.AvatarDamage,
                HeartstonePlacement = this.HeartstonePlacement,
                BlueprintSpawningOptions = this.BlueprintSpawningOptions,
                DesignerOptions = this.DesignerOptions,
                SavingOptions = this.SavingOptions,
                DifficultyDamageModifier = this.DifficultyDamageModifier,
                DesignDifficultyWeighting = this.DesignDifficultyWeighting,
                BribingRules = this.BribingRules,
                BuildBarRules = this.BuildBarRules,
                BuildModeRules = this.BuildModeRules,
                DesignDifficultyWeightingAllowEdit = this.DesignDifficultyWeightingAllowEdit,
                DifficultyDamageModifierAllowEdit = this.DifficultyDamageModifierAllowEdit,
                EnemyBlockDestroyedResourceDropAllowEdit = this.EnemyBlockDestroyedResourceDropAllowEdit,
                FactionHqGrowFactorAllowEdit = this.FactionHqGrowFactorAllowEdit,
                DisplayRelationshipMatrix = this.DisplayRelationshipMatrix,
                DisplayReinforcementsInMenu = this.DisplayReinforcementsInMenu,
                DisplayEnemiesInMenu = this.DisplayEnemiesInMenu,
                DisplayNextEnemyWaveSpawn = this.DisplayNextEnemyWaveSpawn,
                DisplayFailureConditions = this.DisplayFailureConditions,
                AccessToMap = this.AccessToMap,
                AccessToThirdPersonView = this.AccessToThirdPersonView,
                LuckyMechanic = this.LuckyMechanic,
                CustomScriptName = this.CustomScriptName,
                SongHashTag = this.SongHashTag,
                MaterialCapType = this.MaterialCapType,
                MaterialCapMultiplier = this.MaterialCapMultiplier,
                MaterialCapPlusMinus = this.MaterialCapPlusMinus,
                ReferenceFrameType = this.ReferenceFrameType,

            };
            // Set after the initializer, through the nested object's own DeepCopy, so the copy's
            // script save data is separate from the original's.
            novel.CustomScriptSaveData = this.CustomScriptSaveData.DeepCopy();
            return novel;
        }

        /// <summary>
        /// Divides ParTime by the elapsed time, so finishing faster gives a higher factor. With the
        /// default ParTime of 60, a time of 120 gives 0.5 and a time of 30 gives 2. These are float
        /// values, so a time of 0 gives infinity rather than an exception.
        /// </summary>
        public float GetTimeScoreFactor(float currentTime)
        {
            return this.ParTime / currentTime;
        }

        /// <summary>
        /// Chooses how newly spawned blueprints treat damage, based on the game type and
        /// BlueprintSpawningOptions. It is not saved, so it is decided again on each read.
        /// </summary>
        [JsonIgnore]
        public ConversionDamageMode ConversionDamageModeForNewSpawns {
            get
            {
                // In the world editor, spawns ignore damage whatever the spawning option is.
                if (GAME_STATE.GetGameType() == enumGameType.worldeditor)
                {
                    return ConversionDamageMode.IgnoreDamage;
                }

                // Only the two options ending in Alive make spawns ignore damage. For example,
                // FullAlive returns IgnoreDamage.
                if (BlueprintSpawningOptions == BlueprintSpawningOptions.FullAlive ||
                    BlueprintSpawningOptions == BlueprintSpawningOptions.PrecachedOnlyAlive)
                {
                    return ConversionDamageMode.IgnoreDamage;
                }

                // Every other option, including the constructor default FullDamaged, forces damage
                // to be applied.
                return ConversionDamageMode.ForceDamage;
            }
        }
    }
}
