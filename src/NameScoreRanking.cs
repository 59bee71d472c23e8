/// <summary>
/// Holds a name together with its score and ranking position.
/// </summary>
public class NameScoreRanking
{
	public int score;
	public int ranking;
	public string name;

	public NameScoreRanking(string name, int score, int ranking)
	{
		this.name = name;
		this.score = score;
		this.ranking = ranking;
	}
}
