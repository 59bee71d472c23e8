// Replacement for the framework's typed StringToNumConversion, written from its callers.
using System;
using System.Globalization;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>Text to be read as a number of one type.</summary>
	public class StringToNumConversion<T> where T : struct
	{
		public string Text { get; }

		public StringToNumConversion(string text)
		{
			Text = text ?? "";
		}

		/// <summary>The text read as the number, or the fallback when it is not one.</summary>
		public T ReturnIfSuccess(T fallback)
		{
			try
			{
				return (T)Convert.ChangeType(Text.Trim(), typeof(T), CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return fallback;
			}
			catch (OverflowException)
			{
				return fallback;
			}
		}
	}
}
