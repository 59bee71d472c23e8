/// <summary>
/// Five biomes: water at 0 as the default, then grassland, sand, snow and lava.
/// </summary>
public enum enumBiome
{
	water,
	grassland,
	sand,
	snow,
	lava
}
