/// <summary>
/// Steers to the left or to the right by a float amount.
/// </summary>
public interface IRudder
{
	void Left(float f);

	void Right(float f);
}
