/*
 * Holds a turret's saved and networked settings. These are a rotation speed limiter (0–1, default
 * 1), idle azimuth and idle elevation, shown as sliders with ids 0–2. Two sync angles with ids 3–4
 * are written by the server and read by clients.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Widgets;

public class TurretData : PrototypeSystem
{
    /// <summary>
    /// Multiplies the speed computed in Turret360Precision, so 0.5 halves the turning speed.
    /// </summary>
    [LocalSliderScraped(0u, "###Subobjects_Turret.Attribute_RotationSpeedLimiter", "Rotation speed limiter {0}", "Reduce the rotation speed of the turret", 0f, 1f, 0.01f)]
    public VarFloatClamp RotationSpeedLimitation { get; set; } = new VarFloatClamp(1f, 0f, 1f, NoLimitMode.NoLimit);
    [LocalSliderScraped(1u, "###Subobjects_Turret.Attribute_IdleAzimuth", "Idle azimuth {0}°", "The resting azimuth of the turret", -180f, 180f, 0.5f)]
    public VarFloatClamp IdleAzimuth { get; set; } = new VarFloatClamp(0f, -180f, 180f, NoLimitMode.NoLimit);
    [LocalSliderScraped(2u, "###Subobjects_Turret.Attribute_IdleElevation", "Idle elevation {0}°", "The resting elevation of the turret", -89f, 89f, 0.5f)]
    public VarFloatClamp IdleElevation { get; set; } = new VarFloatClamp(0f, -89f, 89f, NoLimitMode.NoLimit);
    
    /// <summary>
    /// These carry the live reached angles rather than user settings.
    /// </summary>
    [VariableModifier(SaveModifier.OnlySaveIfNotIsNeedsNetworking, false, true)]
    [Variable(3u, "", "")]
    public Var<float> AzimuthSynch { get; set; } = new Var<float>(0f);
    
    [VariableModifier(SaveModifier.OnlySaveIfNotIsNeedsNetworking, false, true)]
    [Variable(4u, "", "")]
    public Var<float> ElevationSynch { get; set; } = new Var<float>(0f);

    /// <summary>
    /// The unique id is passed to the base; Turret360Precision uses 3.
    /// </summary>
    public TurretData(uint uniqueId) : base(uniqueId)
    {
    }
    
}
