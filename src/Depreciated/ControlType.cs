/*
 * Nine control inputs, valued 0 to 8 in declaration order.
 */
namespace Depreciated
{
	public enum ControlType
	{
		Left,
		Right,
		RollLeft,
		RollRight,
		Up,
		Down,
		Increase,
		Decrease,
		MainPropulsion
	}
}
