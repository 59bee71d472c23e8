/// <summary>
/// Sink that collects QualScore values through a single AddScore call.
/// </summary>
public interface I_QualTestScore
{
	void AddScore(QualScore score);
}
