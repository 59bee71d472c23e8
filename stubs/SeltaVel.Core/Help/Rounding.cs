// Replacement for the framework's Rounding (rounding numbers for display), written from its callers.
using System;

namespace SeltaVel.Core.Help
{
	public static class Rounding
	{
		public static float R0(float value) => (float)Math.Round(value, 0, MidpointRounding.AwayFromZero);
		public static float R1(float value) => (float)Math.Round(value, 1, MidpointRounding.AwayFromZero);
		public static float R2(float value) => (float)Math.Round(value, 2, MidpointRounding.AwayFromZero);
		public static float R3(float value) => (float)Math.Round(value, 3, MidpointRounding.AwayFromZero);
		public static float R4(float value) => (float)Math.Round(value, 4, MidpointRounding.AwayFromZero);

		public static double R0(double value) => Math.Round(value, 0, MidpointRounding.AwayFromZero);
		public static double R1(double value) => Math.Round(value, 1, MidpointRounding.AwayFromZero);
		public static double R2(double value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);
		public static double R3(double value) => Math.Round(value, 3, MidpointRounding.AwayFromZero);
		public static double R4(double value) => Math.Round(value, 4, MidpointRounding.AwayFromZero);

		public static int FloatToInt(float value) => (int)Math.Round(value, MidpointRounding.AwayFromZero);

		public static int FloatToInt(double value) => DoubleToInt(value);

		public static int DoubleToInt(double value) => (int)Math.Round(value, MidpointRounding.AwayFromZero);

		/// <summary>Metres to whole millimetres.</summary>
		public static int FloatMToIntMm(float metres) => FloatToInt(metres * 1000f);

		public static float RoundToNearestMultipleOf(float value, float multiple)
		{
			if (multiple == 0f)
			{
				return value;
			}
			return (float)Math.Round(value / multiple, MidpointRounding.AwayFromZero) * multiple;
		}

		/// <summary>Rounds a value to the nearest whole number of steps away from a starting value (0 when none is given).</summary>
		public static float RIncrementFromDefault(float value, float step, float initial = 0f)
		{
			if (step == 0f)
			{
				return value;
			}
			return initial + (float)Math.Round((value - initial) / step, MidpointRounding.AwayFromZero) * step;
		}

		/// <summary>A large number with thousands separators and up to three significant decimals, e.g. 1,234,567 or 12.346.</summary>
		public static string LargeNumberToString_3DP(float value)
		{
			double abs = Math.Abs(value);
			if (abs >= 1000000000)
			{
				return (value / 1000000000.0).ToString("0.###") + "B";
			}
			if (abs >= 1000000)
			{
				return (value / 1000000.0).ToString("0.###") + "M";
			}
			if (abs >= 1000)
			{
				return (value / 1000.0).ToString("0.###") + "k";
			}
			return value.ToString("0.###");
		}
	}
}
