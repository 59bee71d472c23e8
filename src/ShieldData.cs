using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using UnityEngine;

/// <summary>
/// The saved settings of a shield projector: where the shield stands in front of the projector,
/// its size, angles, drive and colour. Drive below 1 switches the shield off; the projector
/// clamps the drive it uses, after the external factor, to 0..10.
/// </summary>
public class ShieldData : PrototypeSystem
{
	/// <summary>
	/// Distance of the shield in front of the projector, in metres.
	/// </summary>
	[Slider(0u, "Distance", "Distance of the shield in front of the projector", 0f, 30f, 0.1f)]
	public VarFloatClamp Range { get; set; } = new VarFloatClamp(5f, 0f, 30f);

	[Slider(1u, "Width", "Width of the shield in metres", 1f, 60f, 0.1f)]
	public VarFloatClamp Width { get; set; } = new VarFloatClamp(10f, 1f, 60f);

	[Slider(2u, "Height", "Height of the shield in metres", 1f, 60f, 0.1f)]
	public VarFloatClamp Height { get; set; } = new VarFloatClamp(10f, 1f, 60f);

	/// <summary>
	/// Drive set by the player or by controls; below 1 the shield is off. Not clamped above, so
	/// values passed in as parameters stand as given.
	/// </summary>
	[Slider(3u, "Drive", "Strength of the shield; below 1 the shield is off", 0f, 10f, 0.1f)]
	public VarFloatClamp ExcessDrive { get; set; } = new VarFloatClamp(0f, 0f, 10f, NoLimitMode.NoUpperLimit);

	[Slider(4u, "Azimuth", "Sideways angle of the shield in degrees", -90f, 90f, 1f)]
	public VarFloatClamp Azimuth { get; set; } = new VarFloatClamp(0f, -90f, 90f);

	[Slider(5u, "Elevation", "Upward angle of the shield in degrees", -90f, 90f, 1f)]
	public VarFloatClamp Elevation { get; set; } = new VarFloatClamp(0f, -90f, 90f);

	[Variable(6u, "Type", "What the shield does")]
	public Var<enumShieldType> Type { get; set; } = new Var<enumShieldType>(enumShieldType.multipurpose);

	[Variable(7u, "Color", "Colour of the shield")]
	public VarColor Color { get; set; } = new VarColor(new UnityEngine.Color(0.2f, 0.6f, 1f, 0.3f));

	/// <summary>
	/// Multiplies the drive; set by automated controls. 1 leaves the drive as the player set it.
	/// </summary>
	[Variable(8u, "External drive factor", "Multiplies the drive")]
	public Var<float> ExternalDriveFactor { get; set; } = new Var<float>(1f);

	public ShieldData(uint uniqueId)
		: base(uniqueId)
	{
	}
}
