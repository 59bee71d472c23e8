/// <summary>
/// Holds one scored event: its point value and the text that describes it.
/// </summary>
public class QualScore
{
    public float Score
    {
        get;
        set;
    }

    public string Description
    {
        get;
        set;
    }
}
