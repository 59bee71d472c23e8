/*
 * Holds a client's chosen avatar and spawn point; by default the spawn point has no link.
 */
using SeltaVel.Core.Id;

public class ClientPreferences
{
	public string Avatar = "RambotModel";

	public ObjectId SpawnPointId = ObjectId.NoLinkage;
}
