/// <summary>
/// Roll commands in either direction; factor defaults to 1f.
/// </summary>
public interface IAileron
{
	void RollLeft(float factor = 1f);

	void RollRight(float factor = 1f);
}
