// Replacement for the framework's StimulusDirection (the direction of a control input), written from its callers.
namespace SeltaVel.Core.Timing
{
	public enum StimulusDirection
	{
		None,
		Inreased,
		Decreased,
		Input,
		Negative,
		Positive,
		Up,
		Down,
		Left,
		Right,
		Decrease,
		Increase,
		Forwards,
		Backwards,
		Static,
		Scroll_Up,
		Scroll_Down,
		Increasing,
		Decreasing,
		Off
	}
}
