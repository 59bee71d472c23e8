/// <summary>
/// Nose-up and nose-down commands, each taking a float amount.
/// </summary>
public interface IAirElevator
{
	void NoseUp(float f);

	void NoseDown(float f);
}
