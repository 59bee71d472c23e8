// Replacement for the framework's Rounding (rounding numbers for display), written from its callers.
using System;
using System.Globalization;

namespace SeltaVel.Core.Help
{
	public static class Rounding
	{
		public static float R0(this float value) => (float)Math.Round(value, 0, MidpointRounding.AwayFromZero);
		public static float R1(this float value) => (float)Math.Round(value, 1, MidpointRounding.AwayFromZero);
		public static float R2(this float value) => (float)Math.Round(value, 2, MidpointRounding.AwayFromZero);
		public static float R3(this float value) => (float)Math.Round(value, 3, MidpointRounding.AwayFromZero);
		public static float R4(this float value) => (float)Math.Round(value, 4, MidpointRounding.AwayFromZero);

		public static double R0(this double value) => Math.Round(value, 0, MidpointRounding.AwayFromZero);
		public static double R1(this double value) => Math.Round(value, 1, MidpointRounding.AwayFromZero);
		public static double R2(this double value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);
		public static double R3(this double value) => Math.Round(value, 3, MidpointRounding.AwayFromZero);
		public static double R4(this double value) => Math.Round(value, 4, MidpointRounding.AwayFromZero);

		public static int FloatToInt(this float value) => (int)Math.Round(value, MidpointRounding.AwayFromZero);

		public static int FloatToInt(double value) => DoubleToInt(value);

		public static int DoubleToInt(double value) => (int)Math.Round(value, MidpointRounding.AwayFromZero);

		/// <summary>Metres to whole millimetres.</summary>
		public static int FloatMToIntMm(float metres) => FloatToInt(metres * 1000f);

		public static float RoundToNearestMultipleOf(this float value, float multiple)
		{
			if (multiple == 0f)
			{
				return value;
			}
			return (float)Math.Round(value / multiple, MidpointRounding.AwayFromZero) * multiple;
		}

		/// <summary>Rounds a value to the nearest whole number of steps away from a starting value (0 when none is given).</summary>
		public static float RIncrementFromDefault(this float value, float step, float initial = 0f)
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

		/// <summary>A number short enough to read at a glance: whole below a thousand, else with k, M or B and up to one decimal (12.3k).</summary>
		public static string ToLargeReadable(this double value)
		{
			double abs = Math.Abs(value);
			if (abs >= 1000000000.0)
			{
				return (value / 1000000000.0).ToString("0.#", CultureInfo.InvariantCulture) + "B";
			}
			if (abs >= 1000000.0)
			{
				return (value / 1000000.0).ToString("0.#", CultureInfo.InvariantCulture) + "M";
			}
			if (abs >= 1000.0)
			{
				return (value / 1000.0).ToString("0.#", CultureInfo.InvariantCulture) + "k";
			}
			return value.ToString("0", CultureInfo.InvariantCulture);
		}

		public static string ToLargeReadable(this float value) => ToLargeReadable((double)value);

		public static string ToLargeReadable(this int value) => ToLargeReadable((double)value);
	}
}
