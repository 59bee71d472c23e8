/// <summary>
/// Figures that a shell's propellant drives: volumes, lengths, speeds, rail draw, and reload,
/// intake and cooldown times. It also has functions that derive speed, graviton force, accuracy
/// gain and recoil from rail draw or speed.
/// </summary>
public interface IShellModel_Propellant
{
	float NormalisedVolumeOfPropellant { get; }

	float MuzzleVelocity { get; }

	float BaseMuzzleVelocity { get; }

	float LengthOfShell { get; }

	float LengthTimesVolumeModifier { get; }

	float PropellantLength { get; }

	float PropellantAmount { get; }

	float TotalLength { get; }

	float StorageVolume { get; }

	float ShellVolume { get; }

	float ModuleVolume { get; }

	float ModuleVolumeModifier { get; }

	float SpeedModifier { get; }

	float MaxRailDraw { get; }

	float ReloadTime { get; }

	float IntakeTime { get; }

	float CooldownTime { get; }

	float GetBaseSpeedWithRailDraw(float railDraw);

	float GetGravitonForce(float speed);

	float GetRailDrawAccuracyIncrease(float railDraw);

	/// <summary>
	/// railDraw takes the value 0f when the argument is left out; the result can be passed to
	/// GetRecoilInaccuracyFactor, which takes a recoil value.
	/// </summary>
	float GetRecoil(float railDraw = 0f);

	float GetRecoilInaccuracyFactor(float recoil);
}
