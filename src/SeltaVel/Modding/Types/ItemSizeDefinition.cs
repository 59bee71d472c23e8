/*
 * Fourteen item size definitions, valued 0 to 13 in declaration order.
 */
namespace SeltaVel.Modding.Types
{
	public enum ItemSizeDefinition
	{
		Block,
		Long2m,
		Long4m,
		Long8m,
		Tall2m,
		Down2m,
		Cube2m,
		Flat3mBy3m,
		Upright3mBy3m,
		Wide3m,
		Tall3m,
		Flat2mby2mForwards,
		Tall8m,
		Cube3m
	}
}
