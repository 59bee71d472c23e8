// Replacement for the framework's Layers (the engine layers the game puts objects on), written from its callers.
namespace SeltaVel.Core.Unity
{
	public enum Layers
	{
		Default = 0,
		Water = 4,
		Vehicle = 8,
		GlobalRaycast = 9,
		TractorTarget = 10,
		AllowRemoteMothership = 11,
		DisallowMothershipRemote = 12,
		Debris = 13,
		Avatar = 14,
		Smoke = 15,
		MissileLayer = 16,
		AvoidScreenClicks = 17,
		GefNoScatter = 18,
		Terrain = 19,
		Shield = 20
	}
}
