/*
 * Runs a block that projects a flat, tintable shield panel in front of itself and decides whether
 * incoming projectiles reflect off it. Player scrolling, drive input and loaded data write into
 * ShieldData, whose change action re-places, re-sizes and re-tints the carried shield object. Each
 * power tick, Allow regenerates CurrentStrength toward the factored drive, sets heat and queues
 * on/off changes through ActivateCallback. IdealUse reports the power wanted. Reflect compares a
 * roll against a chance built from CurrentStrength and the impact angle. StateChanged adds the
 * block to, or removes it from, the construct's shield, power, heat and scheduler lists.
 */
using System;
using SeltaVel.Blocks.Shields.Ui;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Units;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class ShieldProjector : BlockWithControl {
    /// <summary>
    /// Lets Allow ask for a shield state change through Enqueue instead of calling SetShieldState
    /// directly, which is marked for the main thread only; ApplyTo forwards the bool and the sync
    /// flag unchanged.
    /// </summary>
    public class ActivateCallback : CallbackWithObjects<ShieldProjector, bool, bool> {
        public ActivateCallback(ShieldProjector obj)
            : base(obj) {
        }

        protected override void ApplyTo(ShieldProjector obj, bool toApply, bool sync) {
            obj.SetShieldState(toApply, sync);
        }
    }

    public static ILocFile _locFile;

    public const float BasePowerCost = 0.005f;

    private BlockModule_Hot Hot;

    /// <summary>
    /// Game time after which Allow may roll the power-shortfall check again; each check pushes it
    /// 0.1 to 1 seconds further ahead.
    /// </summary>
    public float reliabilityTimeCheck;

    public IPowerRequestRecurring PowerUse;

    public ShieldData ShieldData { get; set; } = new ShieldData(0u);

    public PowerUserData PriorityData { get; set; } = new PowerUserData(34852u);

    public ShieldProjectorShield ShieldClass = new ShieldProjectorShield();

    private readonly Rect m_ColoringShieldWindowRect = new Rect(850f, 530f, 425f, 265f);

    public float CurrentStrength { get; private set; }

    private const float ENHANCED_WINDOW_TOP = 530f;

    private const float ENHANCED_WINDOW_LEFT = 850f;

    private const float ENHANCED_WINDOW_MARGIN = 5f;

    private ActivateCallback _activateCallback;

    static ShieldProjector() {
        _locFile = Loc.GetFile("Shields_Projector");
    }

    /// <summary>
    /// Each scroll step moves the drive by 2 × timeScale, kept within 0 to 10; at timeScale 1 a
    /// drive of 9.5 scrolled up becomes 11.5 and is clamped to 10.
    /// </summary>
    protected override void RunControl(StimulusDirection stimDirection) {
        if (stimDirection == StimulusDirection.Scroll_Up) {
            float raisedDrive = Mathf.Clamp((float)ShieldData.ExcessDrive + 2f * Time.timeScale, 0f, 10f);
            ShieldData.ExcessDrive.Us = raisedDrive;
        } else if (stimDirection == StimulusDirection.Scroll_Down) {
            float loweredDrive = Mathf.Clamp((float)ShieldData.ExcessDrive - 2f * Time.timeScale, 0f, 10f);
            ShieldData.ExcessDrive.Us = loweredDrive;
        }
    }

    /// <summary>
    /// Unlike RunControl, a drive value sets ExcessDrive outright (clamped to 0–10) for either
    /// scroll direction.
    /// </summary>
    protected override void RunControlFromDrive(StimulusDirection stimDirection, float driveValue) {
        if (stimDirection == StimulusDirection.Scroll_Up || stimDirection == StimulusDirection.Scroll_Down) {
            driveValue = Mathf.Clamp(driveValue, 0f, 10f);
            ShieldData.ExcessDrive.Us = driveValue;
        }
    }

    public override void BlockStart() {
        base.BlockStart();
        // The shield object has to exist before SetShieldSizePositionAndType runs, because that
        // method positions and colours it through ShieldClass.
        ShieldClass.shield = CarryThisWithUs(R_Blocks.ShieldProjectorShield.InstantiateACopy(GameWorldPosition, GameWorldRotation));
        ShieldClass.shield.AllowShrinking = false;
        SetShieldSizePositionAndType();
        // Allow and IdealUse become this request's callbacks, so they run whenever the construct's
        // power system services it.
        PowerUse = new PowerRequestRecurring(this, PowerRequestType.Shield, PriorityData.Get, PriorityData.Set) {
            fnSetRequestLevel = Allow,
            fnCalculateIdealPowerUse = IdealUse
        };
        Hot = new BlockModule_Hot(this) {
            TemperatureIncreaseUnderFullUsagePerSecond = 0.01f,
            CoolingFractionPerSecond = 0.15f,
            TotalTemperatureWeighting = 0.2f
        };
        Hot.SetWeightings(LocalForward);
        // From here on, every ShieldData change re-applies geometry, colour and type through
        // SetShieldSizePositionAndType.
        ShieldData.SetChangeAction(SetShieldSizePositionAndType, false);
        _activateCallback = new ActivateCallback(this);
    }

    public override void PrepForDelete() {
        // Destroys the material instance that ShieldClass took from the renderer.
        ShieldClass.CleanUp();
    }

    private void SetShieldSizePositionAndType() {
        // The panel sits Range units along the block's local z axis and is scaled Width × Height ×
        // 0.1. Elevation turns it about x and azimuth about y.
        ShieldClass.SetPositionSizeRotation(new Vector3(0f, 0f, ShieldData.Range), new Vector3(ShieldData.Width, ShieldData.Height, 0.1f), Quaternion.Euler(ShieldData.Elevation, ShieldData.Azimuth, 0f));
        ShieldClass.SetColor(ShieldData.Color);
        // Type is forced to multipurpose on every change, whatever was loaded or set before.
        ShieldData.Type.Us = enumShieldType.multipurpose;
        MainConstruct.ShieldsChanged();
    }

    /// <summary>
    /// Uses CurrentStrength rather than the target drive, so a disrupted shield reflects less until
    /// regeneration in Allow restores it.
    /// </summary>
    public bool Reflect(Angle angleOfIncidence, float piercingRoll) {
        float reflectChance = ProbabilityOfReflection(CurrentStrength, angleOfIncidence.FDeg);
        bool reflected = piercingRoll < reflectChance;
        if (reflected) {
            // The reflect chance also becomes the hit flash duration in seconds used by
            // ShieldClass.UpdateColorBasedOnHit.
            ShieldClass.HitByProjectile(reflectChance);
        } else {
            CriticalCalculator.IsCriticalScored(GetTeam(), CriticalType.Maneuvering);
        }
        return reflected;
    }

    /// <summary>
    /// The chance grows linearly with the angle and scales with the drive. At 45° the angle adds
    /// half of ShieldAngleVariance. A drive of 1 gives a multiplier of 1, and a drive of 10 gives 1
    /// + ShieldStrengthRange.
    /// </summary>
    public static float ProbabilityOfReflection(float excessDrive, float angleOfIncidence) {
        float angleBonus = angleOfIncidence / 90f * AdvCannonConstants.ShieldAngleVariance;
        float baseChance = AdvCannonConstants.ShieldMinReflect + angleBonus;
        float driveBonus = AdvCannonConstants.ShieldStrengthRange * (excessDrive - 1f) / 9f;
        return baseChance * (1f + driveBonus);
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v) {
        base.SetExtraInfo(v);
        // Block-specific values start after the custom delimiter. With fewer than 7 elements,
        // ShieldData keeps its current values.
        v.FindDelimiterAndSpoolToIt(DelimiterType.Custom);
        int elementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Custom);
        if (elementCount >= 7) {
            ShieldData.Range.Us = v.GetNextFloat();
            ShieldData.Height.Us = v.GetNextFloat();
            ShieldData.Width.Us = v.GetNextFloat();
            ShieldData.ExcessDrive.Us = v.GetNextFloat();
            ShieldData.Azimuth.Us = v.GetNextFloat();
            ShieldData.Elevation.Us = v.GetNextFloat();
            ShieldData.Type.Us = (enumShieldType)v.GetNextInt();
            // Four extra floats, for 11 in all, carry an RGBA colour. Older 7-element data leaves
            // the colour unchanged.
            if (elementCount >= 11) {
                ShieldData.Color.Us = new Color(v.GetNextFloat(), v.GetNextFloat(), v.GetNextFloat(), v.GetNextFloat());
            }
        }
    }

    /// <summary>
    /// The four vector components map, in order, to range, height, width and drive.
    /// </summary>
    public override void SetParameters1(Vector4 v) {
        ShieldData.Range.Us = v.x;
        ShieldData.Height.Us = v.y;
        ShieldData.Width.Us = v.z;
        ShieldData.ExcessDrive.Us = v.w;
    }

    public override void SetParameters2(Vector4 v) {
        float x = v.x;
        if (x == 0f) {
            ShieldData.Type.Us = enumShieldType.multipurpose;
        } else if (x == 1f) {
            ShieldData.Type.Us = enumShieldType.multipurpose;
        } else if (x == 2f) {
            ShieldData.Type.Us = enumShieldType.multipurpose;
        } else if (x == 3f) {
            ShieldData.Type.Us = enumShieldType.multipurpose;
        }
        ShieldData.Azimuth.Us = v.y;
        ShieldData.Elevation.Us = v.z;
    }

    protected override void AppendToolTip(ProTip tip) {
        base.AppendToolTip(tip);
        float excessDriveAfterFactoring = GetExcessDriveAfterFactoring();
        string text = _locFile.Get("SpecialName", "Shield projector");
        tip.SetSpecial(UniqueTipType.Something, new ProTipSegment_TitleSubTitle(text, _locFile.Get("SpecialDescription", "Projects a defensive shield in front of itself")));
        tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Format("Tip_TotalDrive", "Total drive {0} (basic drive {1} and an external factor of {2})", excessDriveAfterFactoring, ShieldData.ExcessDrive, ShieldData.ExternalDriveFactor)));
        // Below a factored drive of 1 the shield is off. Otherwise it is charging while
        // CurrentStrength is still below the factored drive.
        if (excessDriveAfterFactoring < 1f) {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_Disabled", "Target drive <1, disabled")));
        } else if (CurrentStrength < excessDriveAfterFactoring) {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Format("Tip_EffectiveDrive", "Charging, effective drive: {0}", CurrentStrength.R2())));
        }
        tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Format("Tip_TempDirect", "{0}. {1}", Hot.TemperatureString, Hot.DirectionString)));
        string valueString = _locFile.Get("Tip_PressQToModify", "Press <<Q>> to modify shield settings");
        tip.SetSpecial(UniqueTipType.Hint, new ProTipSegment_TextAdjustableRight(500, valueString));
    }

    public override void Secondary(Transform T) {
        new ShieldProjectorUi(this).ActivateGui();
    }

    /// <summary>
    /// Base drive times the external factor, clamped to 0–10; a drive of 8 with a factor of 1.5
    /// gives 12, clamped to 10.
    /// </summary>
    public float GetExcessDriveAfterFactoring() {
        return Mathf.Clamp((float)ShieldData.ExcessDrive * (float)ShieldData.ExternalDriveFactor, 0f, 10f);
    }

    public override void SyncroniseUpdate(bool b1) {
        SetShieldState(b1, false);
    }

    [MainThread("Has an RPC and sets an enable flag- must be called from main thread")]
    public void SetShieldState(bool b, bool sync) {
        // An RPC goes out only when the state really changed, the caller asked for sync and this
        // instance is the server.
        if (ShieldClass.SetState(b) && sync && Net.IsServer) {
            GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this, b);
        }
    }

    /// <summary>
    /// Checks the unfactored drive, so an external factor that pulls the factored drive under 1
    /// does not by itself make this false.
    /// </summary>
    public bool IsActive => ShieldData.ExcessDrive >= 1f;

    /// <summary>
    /// Runs on each power tick. Strength regenerates from the power that was actually used before
    /// this tick's request level is decided.
    /// </summary>
    public void Allow(IPowerRequestRecurring request) {
        float excessDriveAfterFactoring = GetExcessDriveAfterFactoring();
        RegenerateFromDisruption(request.PowerUsed, request.DeltaTime);
        if (IsOnSubConstructable) {
            Hot.SetWeightings(LocalForwardInMainConstruct);
        }
        if (IsActive && CanRunDueToShieldRings) {
            request.InitialRequestLevel = 1f;
        } else {
            request.InitialRequestLevel = 0f;
        }
        if ((double)request.InitialRequestLevel == 1.0) {
            // Heat per second scales with area and factored drive. For example, a 4×4 panel at
            // drive 5 gives 80 × ShieldHeatCoefficient.
            Hot.TemperatureIncreaseUnderFullUsagePerSecond = (float)ShieldData.Width * (float)ShieldData.Height * excessDriveAfterFactoring * DetectionConstants.ShieldHeatCoefficient;
            Hot.AddUsage(PowerUse.FractionOfPowerRequestedThatWasProvided);
            // Only the server or single player rolls. If 75% of the requested power arrived, about
            // a quarter of the checks switch the shield off until a later check turns it back on.
            if (Net.NetworkType != NetworkType.Client && GameTimer.Instance.TimeCache > reliabilityTimeCheck) {
                reliabilityTimeCheck = GameTimer.Instance.TimeCache + Aux.RandomRange(0.1f, 1f);
                if (Aux.Rnd.NextFloat(0f, 1f) > PowerUse.FractionOfPowerRequestedThatWasProvided) {
                    _activateCallback.Enqueue(false, sync: true);
                } else {
                    _activateCallback.Enqueue(true, sync: true);
                }
            }
        } else if (Net.NetworkType != NetworkType.Client) {
            // With no power requested, the server or single player keeps the shield switched off.
            _activateCallback.Enqueue(false, sync: true);
        }
    }

    public void IdealUse(IPowerRequestRecurring request) {
        if (!IsActive || !CanRunDueToShieldRings) {
            request.IdealPower = 0f;
        } else {
            float excessDriveAfterFactoring = GetExcessDriveAfterFactoring();
            // Cost is linear in range and area but quadratic in drive. Range 10, a 4×4 panel and
            // drive 5 give 10 × 16 × 25 × 0.005 = 20.
            request.IdealPower = (float)ShieldData.Range * (float)ShieldData.Width * (float)ShieldData.Height * excessDriveAfterFactoring * excessDriveAfterFactoring * BasePowerCost;
        }
    }

    public void PlayShieldHit(Vector3 location) {
        AudioClipDefinition randomClipByCollectionName = Configured.i.AudioCollections.GetRandomClipByCollectionName("Shield Hit");
        if (randomClipByCollectionName != null) {
            Pooler.GetPool<AdvSoundManager>().PlaySound(new SoundRequest(randomClipByCollectionName, location) {
                Priority = SoundPriority.DontAllowTwoInAShortWindowIfCanBeHeardPotentiallyBySeveral,
                Pitch = Aux.Rnd.NextFloat(0.9f, 1.1f),
                MinDistance = 0.5f,
                Volume = 0.6f
            });
        }
    }

    public override void CheckStatus(IStatusUpdate updater) {
        base.CheckStatus(updater);
        // The threshold of 1.01 means a 1×1 panel still gets the warning.
        if ((float)ShieldData.Width * (float)ShieldData.Height < 1.01f) updater.FlagWarning(this, _locFile.Get("Warning_ShouldBeLarger", "Should be larger than 1x1"));
        if (CanRunDueToShieldRings == false) {
            updater.FlagError(this, _locFile.Get("Error_ShieldRings", "Shield projectors don't work if there are shield rings on the vehicle"));
        }
    }

    /// <summary>
    /// True only while the main construct has no ring shield nodes; any ring disables every
    /// projector through Allow and IdealUse.
    /// </summary>
    public bool CanRunDueToShieldRings => MainConstruct.NodeSetsRestricted.RingShieldNodes.NodeCount == 0;

    public override void StateChanged(IBlockStateChange change) {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct) {
            Objects.Instance.Shields.Add(this);
            MainConstruct.iBlockTypeStorage.ShieldProjectorStore.Add(this);
            MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(PowerUse);
            MainConstruct.HotObjectsRestricted.AddHotObject(Hot);
            MainConstruct.ShieldsChanged();
            MainConstruct.SchedulerRestricted.RegisterForLateUpdate(ShieldClass.UpdateColorBasedOnHit);
        }
        // Fixed-update sound registration follows the change in both directions, while the other
        // registrations are paired between the two branches.
        MainConstruct.SchedulerRestricted.RegisterOrUnregisterForFixedUpdate(SoundEffectsFixedUpdate, change);
        if (change.IsLostToConstructOrConstructLost) {
            Objects.Instance.Shields.Remove(this);
            MainConstruct.iBlockTypeStorage.ShieldProjectorStore.Remove(this);
            MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(PowerUse);
            MainConstruct.HotObjectsRestricted.RemoveHotObject(Hot);
            MainConstruct.ShieldsChanged();
            MainConstruct.SchedulerRestricted.UnregisterForLateUpdate(ShieldClass.UpdateColorBasedOnHit);
        }
    }

    private void SoundEffectsFixedUpdate(ITimeStep obj) {
        ShieldSound.me.NoiseHere(GameWorldPosition, GetExcessDriveAfterFactoring());
    }

    /// <summary>
    /// 0 while the factored drive is under 1 (shield disabled), otherwise 1.
    /// </summary>
    public float UiMultiplier => GetExcessDriveAfterFactoring() < 1f ? 0 : 1;

    public override BlockTechInfo GetTechInfo() {
        BlockTechInfo blockTechInfo = new BlockTechInfo();
        blockTechInfo.AddStatement(_locFile.Get("TechInfo_ReflectEffectiveness", "Shields have a reduction in reflect effectiveness when moving at high speeds"));
        blockTechInfo.AddStatement(_locFile.Get("TechInfo_ShieldProjectorsCannotRun", "Shield projectors cannot run when Shield Rings are present on your vehicle"));
        return blockTechInfo;
    }

    /// <summary>
    /// Multiplies the current strength, so 0.5 halves it; RegenerateFromDisruption then restores it
    /// over later ticks.
    /// </summary>
    public void ApplyDisruption(float multiplier) {
        CurrentStrength *= multiplier;
    }

    /// <summary>
    /// Adds regeneration × deltaTime, never going past the factored drive. Using 16 power gives a
    /// rate of 4 × ShieldBaseDisruptRegen.
    /// </summary>
    protected void RegenerateFromDisruption(float powerUsed, float deltaTime) {
        CurrentStrength = Mathf.Min(CurrentStrength + GetDisruptionRegenerationRate(powerUsed) * deltaTime, GetExcessDriveAfterFactoring());
    }

    public static float GetDisruptionRegenerationRate(float powerUse) {
        return Mathf.Pow(powerUse, 0.5f) * AdvCannonConstants.ShieldBaseDisruptRegen;
    }

    /// <summary>
    /// A loaded shield that can run starts at full strength instead of charging up from zero.
    /// </summary>
    protected override void AfterLoad(Version blockVersion = null) {
        if (IsActive && CanRunDueToShieldRings)
            CurrentStrength = GetExcessDriveAfterFactoring();
    }
}
