// Replacement for the framework's LayerMasks (sets of layers that casts look at), written from its callers.
namespace SeltaVel.Core.Unity
{
	public enum LayerMasks
	{
		Terrain = 1 << (int)Layers.Terrain,
		WheelCasting = (1 << (int)Layers.Terrain) | (1 << (int)Layers.Vehicle) | (1 << (int)Layers.Default),
		noShield = ~(1 << (int)Layers.Shield),
		noShieldNoSmoke = ~((1 << (int)Layers.Shield) | (1 << (int)Layers.Smoke)),
		noShieldNoAvatarNoSmoke = ~((1 << (int)Layers.Shield) | (1 << (int)Layers.Smoke) | (1 << (int)Layers.Avatar))
	}
}
