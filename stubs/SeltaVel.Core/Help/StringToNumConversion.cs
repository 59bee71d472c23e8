// Replacement for the framework's StringToNumConversion (text that may hold a number, read with a fallback), written from its callers.
using System.Globalization;

namespace SeltaVel.Core.Help
{
	public class StringToNumConversion
	{
		public string Text { get; }

		public StringToNumConversion(string text)
		{
			Text = text ?? "";
		}

		public float ReturnIfSuccess(float fallback)
		{
			return float.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : fallback;
		}

		public double ReturnIfSuccess(double fallback)
		{
			return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : fallback;
		}

		public int ReturnIfSuccess(int fallback)
		{
			return int.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : fallback;
		}

		public ulong ReturnIfSuccess(ulong fallback)
		{
			return ulong.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ulong value) ? value : fallback;
		}
	}
}
