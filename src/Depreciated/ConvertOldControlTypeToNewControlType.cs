/*
 * Maps the nine old control type values one to one onto the newer control type enum. Increase
 * becomes Thrust, and anything else becomes Unknown.
 */
using NewControlType = SeltaVel.Common.Controls.ConstructModules.ControlType;

namespace Depreciated
{
	public static class ConvertOldControlTypeToNewControlType
	{
		public static NewControlType Convert(int old)
		{
			// Integers outside 0..8 return Unknown without ever being cast to the old enum.
			if (old < 0 || old > 8)
			{
				return NewControlType.Unknown;
			}
			return Convert((ControlType)old);
		}

		public static NewControlType Convert(ControlType old)
		{
			// Starts as Unknown so that a value matching no case falls through to it.
			NewControlType result = NewControlType.Unknown;
			switch (old)
			{
			case ControlType.Left:
				result = NewControlType.Left;
				break;
			case ControlType.Right:
				result = NewControlType.Right;
				break;
			case ControlType.RollLeft:
				result = NewControlType.RollLeft;
				break;
			case ControlType.RollRight:
				result = NewControlType.RollRight;
				break;
			case ControlType.Up:
				result = NewControlType.Up;
				break;
			case ControlType.Down:
				result = NewControlType.Down;
				break;
			case ControlType.Increase:
				result = NewControlType.Thrust;
				break;
			case ControlType.Decrease:
				result = NewControlType.Decrease;
				break;
			case ControlType.MainPropulsion:
				result = NewControlType.MainPropulsion;
				break;
			}
			return result;
		}
	}
}
