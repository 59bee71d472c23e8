/// <summary>
/// CRAM Serialisation data architecture
/// </summary>
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Serialisation.AsDouble;

/// <summary>
/// Holds the persisted and UI-exposed settings of a CRAM cannon. Each property's attribute gives
/// its save id, 0u to 9u, and where shown its slider or toggle text and range.
/// </summary>
public class CramData : PrototypeSystem
{
    public static ILocFile _locFile;

    static CramData()
    {
        _locFile = Loc.GetFile("CRAM_Data");
    }

    public CramData(uint uniqueId) : base(uniqueId)
    {
    }

    /// <summary>
    /// When this reference and its node are set, Save uses them to refresh PackedFraction.
    /// </summary>
    public CannonFiringPiece FiringPiece;

    [LocalSliderScraped(0u, "###CRAM_Data.Attribute_ChuteInaccuracy", "Bomb chute inaccuracy {0} °", "Increase the inaccuracy of the bomb chute", 0, 10f, 0.1f)]
    public VarFloatClamp BombChuteInaccuracy { get; set; } = new VarFloatClamp(0, 0f, 10f);

    [LocalSliderScraped(1u, "###CRAM_Data.Attribute_MinPackTime", "Minimum packing time {0} seconds", "The minimum time allocated to packing between each fire", 0f, 1000f, 0.1f)]
    public VarFloatClamp MinimumPackTime { get; set; } = new VarFloatClamp(0, 0f, 1000f);

    /// <summary>
    /// The default is the largest gauge, and the value is clamped between the CramConstants gauge
    /// bounds of 1 and 2.
    /// </summary>
    [LocalSliderScraped(2u, "###CRAM_Data.Attribute_DesiredGauge", "Desired gauge {0} mm", "Keeps gauge at this value, even if more gauge increases are available", 1f, 2f, 0.001f)]
    public VarFloatClamp DesiredGauge { get; set; } = new VarFloatClamp(CramConstants.MaxGauge, CramConstants.MinGauge, CramConstants.MaxGauge);

    [LocalVariableScraped(3u, "###CRAM_Data.Attribute_AimType", "Aiming type", "Change the aiming type")]
    public Var<AimingArcType> AimingArcType { get; set; } = new Var<AimingArcType>(global::AimingArcType.OnlyLow);

    [LocalSliderScraped(4u, "###CRAM_Data.Attribute_MaxMuzzleVel", "Maximum muzzle velocity is {0} m/s", "If normal muzzle velocity for this cannon is more than this, it will be reduced to this amount", 0, 200f, 1f, 200f, NoLimit = NoLimitMode.Set)]
    public VarFloatClamp MaxMuzzleVelocity { get; set; } = new VarFloatClamp(200f, 0f, 200f, NoLimitMode.Set);

    /// <summary>
    /// The empty text gives this no UI label; the modifier marks it for saving.
    /// </summary>
    [Variable(5u, "", "")]
    [VariableModifier(SaveModifier.Save, false, true)]
    public Var<float> Ammo { get; set; } = new Var<float>(0f);

    /// <summary>
    /// This ranges from 5 to 100 percent and starts at 100, meaning a full pack before firing.
    /// </summary>
    [LocalSliderScraped(6u, "###CRAM_Data.Attribute_MinPackPercentage", "Minimum packing: {0}%", "Cannon won't fire until reaching this percentage of the maximum capacity", 5f, 100f, 0.1f)]
    public VarFloatClamp MinimumPackPercentage { get; set; } = new VarFloatClamp(100f, 5f, 100f);

    /// <summary>
    /// This is stored as a fraction from 0 to 1, defaults to full, and is refreshed by Save when
    /// writing.
    /// </summary>
    [Variable(7u, "", "")]
    public Var<float> PackedFraction { get; set; } = new Var<float>(1f);

    /// <summary>
    /// The declared type is Var&lt;float&gt;, but the instance is a clamp from 1 to 180 starting at
    /// 60.
    /// </summary>
    [LocalSliderScraped(8u, "###CRAM_Data.Attribute_FragAngle", "Fragmentation angle: {0}°", "The half cone angle of fragment dispersion. 180 will explode fragments into a complete sphere.", 1f, 180f, 1f)]
    public Var<float> FragAngle { get; set; } = new VarFloatClamp(60f, 1f, 180f);

    [LocalVariableScraped(9u, "###CRAM_Data.RotateOnReload", "Rotate when reloading", "Should the barrel rotate as it reloads?")]
    public Var<bool> RotateOnReload { get; set; } = new Var<bool>(true);

    public override void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
    {
        if (s.Writing)
        {
            if ((this.FiringPiece != null) && (this.FiringPiece.Node != null))
            {
                // For example, a PackTime of 3 against a MaxPackTime of 6 stores 0.5; the clamp
                // caps any overshoot at 1.
                PackedFraction.Us = Mathf.Clamp01(this.FiringPiece.PackTime / this.FiringPiece.Node.Stats.MaxPackTime);
            }
        }
        // The base save runs after the refresh so the updated fraction is written; reads skip the
        // refresh.
        base.Save(s, criteria);
    }
}
