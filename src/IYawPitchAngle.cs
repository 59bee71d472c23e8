/// <summary>
/// Settable yaw and pitch angles, with SupportsYawPitchAngle telling callers whether the angles
/// apply to the implementer.
/// </summary>
public interface IYawPitchAngle
{
	bool SupportsYawPitchAngle { get; }

	float YawAngle { get; set; }

	float PitchAngle { get; set; }
}
