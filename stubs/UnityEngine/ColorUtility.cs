// Stand-in for the engine's ColorUtility, written from its callers.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class ColorUtility
	{
		/// <summary>
		/// Reads "#RGB", "#RRGGBB" or "#RRGGBBAA" (the '#' may be left out); false when the text is
		/// not such a colour, and the colour is then black with no alpha.
		/// </summary>
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(0f, 0f, 0f, 0f);
			if (string.IsNullOrEmpty(htmlString))
			{
				return false;
			}
			string hex = htmlString.StartsWith("#") ? htmlString.Substring(1) : htmlString;
			if (hex.Length == 3 || hex.Length == 4)
			{
				string longHex = string.Empty;
				foreach (char c in hex)
				{
					longHex += new string(c, 2);
				}
				hex = longHex;
			}
			if (hex.Length != 6 && hex.Length != 8)
			{
				return false;
			}
			uint value;
			if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
			{
				return false;
			}
			if (hex.Length == 6)
			{
				value = (value << 8) | 0xFFu;
			}
			color = new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
			return true;
		}

		/// <summary>
		/// The colour as "RRGGBBAA" (no '#').
		/// </summary>
		public static string ToHtmlStringRGBA(Color color)
		{
			return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2") + ToByte(color.a).ToString("X2");
		}

		private static int ToByte(float channel)
		{
			return (int)Math.Round(Mathf.Clamp01(channel) * 255f);
		}
	}
}
