/*
 * Holds the settings of a smoke generator: colour, emission type and six clamped numbers for
 * particle speed, size, lifetime, gravity, drag and count. Each property carries a scraped
 * attribute with a unique index from 0 to 7, a localisation key, a label and a hint text, empty
 * for Color and EmissionType.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

public class SmokeData : PrototypeSystem
{
	[LocalVariableScraped(0U, "###SmokeGenerator.Attribute_Color", "Color", "")]
	public VarColor Color { get; set; } = new VarColor(UnityEngine.Color.black);

	/// <summary>
	/// The slider's minimum and maximum match the clamp range given to VarFloatClamp, here 1 to 25
	/// with a default of 10.
	/// </summary>
	[LocalSliderScraped(1U, "###SmokeGenerator.Attribute_Speed", "Speed {0} m/s", "Speed that the particles will be emitted", 1f, 25f, 0.5f)]
	public VarFloatClamp Speed { get; set; } = new VarFloatClamp(10f, 1f, 25f, NoLimitMode.None);

	[LocalSliderScraped(2U, "###SmokeGenerator.Attribute_Size", "Size factor x{0}", "Size scaling factor of the particles", 0.5f, 5f, 0.1f)]
	public VarFloatClamp Size { get; set; } = new VarFloatClamp(1f, 0.5f, 5f, NoLimitMode.None);

	[LocalVariableScraped(3U, "###SmokeGenerator.Attribute_EmissionType", "Emission type", "")]
	public Var<EmissionType> EmissionType { get; set; } = new Var<global::EmissionType>(global::EmissionType.smoke);

	[LocalSliderScraped(4U, "###SmokeGenerator.Attribute_Lifetime", "Lifetime {0} seconds", "The lifetime of the particles", 1f, 20f, 0.1f)]
	public VarFloatClamp Lifetime { get; set; } = new VarFloatClamp(6f, 1f, 20f, NoLimitMode.None);

	/// <summary>
	/// Gravity may be negative; the default of -0.05 lies inside the -1 to 1 range.
	/// </summary>
	[LocalSliderScraped(5U, "###SmokeGenerator.Attribute_Gravity", "Gravity x{0}", "The gravity that is applied to the particles. Set to zero to ignore", -1f, 1f, 0.01f, 0f)]
	public VarFloatClamp Gravity { get; set; } = new VarFloatClamp(-0.05f, -1f, 1f, NoLimitMode.None);

	[LocalSliderScraped(6U, "###SmokeGenerator.Attribute_Drag", "Drag {0}", "The drag that is applied to the particles. Set to zero to ignore", 0f, 0.2f, 0.01f, 0f)]
	public VarFloatClamp Drag { get; set; } = new VarFloatClamp(0.1f, 0f, 0.2f, NoLimitMode.None);

	/// <summary>
	/// The upper limit is 1, so this factor can only lower the particle count, down to 1 percent.
	/// </summary>
	[LocalSliderScraped(7U, "###SmokeGenerator.Attribute_ParticleCountFactor", "Particle count factor x{0}", "Scale the number of particles released per second", 0.01f, 1f, 0.01f)]
	public VarFloatClamp ParticleFactor { get; set; } = new VarFloatClamp(1f, 0.01f, 1f, NoLimitMode.None);

	public SmokeData(uint uniqueId) : base(uniqueId)
	{
	}
}
