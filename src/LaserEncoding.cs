/// <summary>
/// Laser encoding choices, with Off at 0 as the default, then MyController, MyVehicle and MyTeam.
/// </summary>
public enum LaserEncoding
{
	Off,
	MyController,
	MyVehicle,
	MyTeam
}
