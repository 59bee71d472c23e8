/// <summary>
/// Yaw-left and yaw-right commands, each taking a float amount.
/// </summary>
public interface IAirRudder
{
	void YawLeft(float f);

	void YawRight(float f);
}
