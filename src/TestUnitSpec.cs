/// <summary>
/// Describes one test unit to spawn: its altitude and its unit type.
/// </summary>
public class TestUnitSpec
{
	public enumTestSpawnAltitde SpawnAltitude
	{
		get;
		set;
	}

	public enumTestUnitType TargetType
	{
		get;
		set;
	}
}
