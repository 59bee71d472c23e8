// Replacement for the framework's Clamping (holding numbers within limits), written from its callers.
using System;

namespace SeltaVel.Core.Help
{
	public static class Clamping
	{
		public static float Clamp(this float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static double Clamp(this double value, double min, double max) => value < min ? min : value > max ? max : value;
		public static int Clamp(this int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(this float value) => Clamp(value, 0f, 1f);
		public static double Clamp01(this double value) => Clamp(value, 0.0, 1.0);
		/// <summary>The value, or the new value when it is not a number.</summary>
		public static float NanToNewValue(this float value, float newValue) => float.IsNaN(value) ? newValue : value;

		public static float Clamp0100(float value) => Clamp(value, 0f, 100f);
		public static int Clamp0100(int value) => Clamp(value, 0, 100);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int Max(int a, int b) => Math.Max(a, b);
		public static double Max(double a, double b) => Math.Max(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static double Min(double a, double b) => Math.Min(a, b);
	}
}
