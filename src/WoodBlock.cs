/*
 * Block holding two carried-object references and a shape selection that starts at none.
 */
using SeltaVel.Common.CarriedObjects;

public class WoodBlock : Block
{
	public CarriedObjectReference CarriedOne;

	public CarriedObjectReference CarriedTwo;

	public enumBlockPositions ShapeSelection = enumBlockPositions.none;
}
