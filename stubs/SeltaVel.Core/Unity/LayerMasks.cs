// Replacement for the framework's LayerMasks (sets of layers that casts look at), written from its callers.
namespace SeltaVel.Core.Unity
{
	/// <summary>A set of layers as a bit mask, given to casts as an int.</summary>
	public struct LayerMasks
	{
		readonly int _mask;

		LayerMasks(int mask)
		{
			_mask = mask;
		}

		public static readonly LayerMasks Terrain = new LayerMasks(1 << (int)Layers.Terrain);
		public static readonly LayerMasks WheelCasting = new LayerMasks((1 << (int)Layers.Terrain) | (1 << (int)Layers.Vehicle) | (1 << (int)Layers.Default));
		public static readonly LayerMasks noShield = new LayerMasks(~(1 << (int)Layers.Shield));
		public static readonly LayerMasks noShieldNoSmoke = new LayerMasks(~((1 << (int)Layers.Shield) | (1 << (int)Layers.Smoke)));
		public static readonly LayerMasks noShieldNoAvatarNoSmoke = new LayerMasks(~((1 << (int)Layers.Shield) | (1 << (int)Layers.Smoke) | (1 << (int)Layers.Avatar)));

		public static implicit operator int(LayerMasks masks)
		{
			return masks._mask;
		}
	}
}
