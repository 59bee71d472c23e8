// Replacement for the framework's Clamping (holding numbers within limits), written from its callers.
using System;

namespace SeltaVel.Core.Help
{
	public static class Clamping
	{
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static double Clamp(double value, double min, double max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static double Clamp01(double value) => Clamp(value, 0.0, 1.0);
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
