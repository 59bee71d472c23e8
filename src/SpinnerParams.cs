/*
 * Saved spinner settings. Each persisted property carries an id (1, 5, 6, 7, 8, 9) and a default.
 * The clamped floats have their slider limits and step set in their attributes.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class SpinnerParams : PrototypeSystem
{
	public static ILocFile _locFile = Loc.GetFile("Subobjects_Spinner");

	/// <summary>
	/// Clamped between 0 and 10, default 0, with a slider step of 0.01.
	/// </summary>
	[LocalSliderScraped(1u, "###Subobjects_Spinner.Attribute_MotorDrive", "Motor drive", "Motor drive uses engine power proportional to spin speed and mass, but provides a buff to helicopter blades allowing propeller planes and large sea propellers to become a reality.", 0f, 10f, 0.01f)]
	public VarFloatClamp MotorFactor { get; set; } = new VarFloatClamp(0f, 0f, 10f);

	/// <summary>
	/// Persisted with no label, so no slider is generated for it.
	/// </summary>
	[Variable(5u, "", "")]
	public Var<enumSpinBlockMode> Mode { get; set; } = new Var<enumSpinBlockMode>(enumSpinBlockMode.rotatable);

	/// <summary>
	/// A plain field with no attribute, so it is not among the saved parameters.
	/// </summary>
	public float MotorBuff = 1f;

	/// <summary>
	/// Ranges from -1 to 1, so a negative value points the force downwards.
	/// </summary>
	[LocalSliderScraped(6u, "###Subobjects_Spinner.Attribute_UpwardsForceFraction", "Upwards force fraction", "The fraction of the force that is applied directly upwards.", -1f, 1f, 0.01f)]
	public VarFloatClamp UpFraction { get; set; } = new VarFloatClamp(0f, -1f, 1f);

	[Variable(7u, "", "")]
	public VarBool IsLocked { get; set; } = new VarBool(false);

	/// <summary>
	/// Zero keeps the normal behaviour; any non-zero value makes controller commands change the
	/// rotation rate instantly.
	/// </summary>
	[LocalSliderScraped(8u, "###Subobjects_Spinner.Attribute_AdvControllerInstaspinFactor", "Adv Controller Insta-spin factor", "When not set to zero commands from the Adv Control system and spin block controller will trigger an instantaneous change in rotation rate rather than having their normal effect of increasing or decreasing the resting rotation rate.", -1f, 1f, 0.1f, 0f)]
	public VarFloatClamp AdvControllerInstaSpinFactor { get; set; } = new VarFloatClamp(0f, -1f, 1f);

	[LocalVariableScraped(9u, "###Subobjects_Spinner.Attribute_SpeedDetermined", "\"Rotate\" at a speed determined by the rate controller", "In rotation mode the speed of rotation is fixed, unless you toggle this setting on in which case it will use the speed currently set in the rate controller")]
	public VarBool RotateAtRateControllerSpeed { get; set; } = new VarBool(false);

	public SpinnerParams(uint uniqueId) : base(uniqueId)
	{
	}
}
