/// <summary>
/// An empty class with only a parameterless constructor.
/// </summary>
public class FleetObjectiveConverter
{
	#region constructor

	public FleetObjectiveConverter()
	{
	}

	#endregion
}
