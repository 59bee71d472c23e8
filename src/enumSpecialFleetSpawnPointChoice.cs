/// <summary>
/// Special fleet spawn point choices; standard is the only one.
/// </summary>
public enum enumSpecialFleetSpawnPointChoice
{
	standard
}
