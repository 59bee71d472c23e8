// Replacement for the framework's Strings (text helpers), written from its callers.
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SeltaVel.Ui.Layouts;
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class Strings
	{
		/// <summary>Wraps text in a rich-text colour tag.</summary>
		public static string ColorThisString(this string text, Color color)
		{
			return "<color=" + ColorToHex(color) + ">" + text + "</color>";
		}

		/// <summary>Cuts text to at most the given length, ending it with the given tail when it was cut.</summary>
		public static string ShortenString(this string text, int maxLength, string tail = "")
		{
			if (text == null || text.Length <= maxLength)
			{
				return text;
			}
			tail = tail ?? "";
			int keep = Math.Max(0, maxLength - tail.Length);
			return text.Substring(0, keep) + tail;
		}

		/// <summary>Finds the text between the first start marker and the end marker after it.</summary>
		public static bool GetBetween(string text, string start, string end, out string between)
		{
			between = "";
			if (text == null)
			{
				return false;
			}
			int s = text.IndexOf(start, StringComparison.Ordinal);
			if (s < 0)
			{
				return false;
			}
			s += start.Length;
			int e = text.IndexOf(end, s, StringComparison.Ordinal);
			if (e < 0)
			{
				return false;
			}
			between = text.Substring(s, e - s);
			return true;
		}

		public static string CommaSeparate<T>(this IEnumerable<T> items, Func<T, string> toText, bool withSpace = true)
		{
			return string.Join(withSpace ? ", " : ",", items.Select(toText));
		}

		/// <summary>Text made safe as a file name: characters a file name cannot hold, and full stops, are taken out.</summary>
		public static string CleanStringFilenameNoFullStop(this string text)
		{
			if (text == null)
			{
				return "";
			}
			char[] invalid = Path.GetInvalidFileNameChars();
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				if (c != '.' && c != '/' && c != '\\' && c != ':' && Array.IndexOf(invalid, c) < 0)
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		/// <summary>Reads the value of a tag as a number (or other convertible type); false when the tag is absent or the value does not read as one.</summary>
		public static bool ExtractData<T>(string text, out T value, string tag) where T : IConvertible
		{
			value = default(T);
			string raw;
			if (!ExtractData(text, out raw, tag))
			{
				return false;
			}
			try
			{
				value = (T)Convert.ChangeType(raw, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
				return true;
			}
			catch (FormatException)
			{
				return false;
			}
			catch (InvalidCastException)
			{
				return false;
			}
			catch (OverflowException)
			{
				return false;
			}
		}

		/// <summary>Reads the value of a tag written as TAG=value; (or up to the end of the line) in a text.</summary>
		public static bool ExtractData(string text, out string value, string tag)
		{
			value = "";
			if (text == null)
			{
				return false;
			}
			int s = text.IndexOf(tag, StringComparison.Ordinal);
			if (s < 0)
			{
				return false;
			}
			s += tag.Length;
			if (s < text.Length && (text[s] == '=' || text[s] == ':'))
			{
				s++;
			}
			int e = text.IndexOfAny(new[] { ';', '\n', '\r' }, s);
			value = (e < 0 ? text.Substring(s) : text.Substring(s, e - s)).Trim();
			return true;
		}

		/// <summary>The colour as #RRGGBBAA.</summary>
		public static string ColorToHex(Color color)
		{
			return "#" + Byte(color.r) + Byte(color.g) + Byte(color.b) + Byte(color.a);
		}

		static string Byte(float channel)
		{
			return ((int)Math.Round(Mathf.Clamp01(channel) * 255f)).ToString("X2");
		}

		/// <summary>Every piece of text between a pair of double quotes.</summary>
		public static IEnumerable<string> ContentsOfQuotes(string text)
		{
			List<string> found = new List<string>();
			if (text == null)
			{
				return found;
			}
			int start = text.IndexOf('"');
			while (start >= 0)
			{
				int end = text.IndexOf('"', start + 1);
				if (end < 0)
				{
					break;
				}
				found.Add(text.Substring(start + 1, end - start - 1));
				start = text.IndexOf('"', end + 1);
			}
			return found;
		}

		/// <summary>Only letters, digits, spaces and simple punctuation (- _ . , ( )) are kept.</summary>
		public static string CleanString(this string text)
		{
			return Keep(text, c => char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == '_' || c == '.' || c == ',' || c == '(' || c == ')');
		}

		public static string CleanStringNoSpaces(this string text)
		{
			return Keep(text, c => !char.IsWhiteSpace(c));
		}

		public static string CleanStringLettersNumbersOnly(this string text)
		{
			return Keep(text, char.IsLetterOrDigit);
		}

		/// <summary>Text made safe as a file name (full stops are kept).</summary>
		public static string CleanStringFilename(this string text)
		{
			char[] invalid = Path.GetInvalidFileNameChars();
			return Keep(text, c => c != '/' && c != '\\' && c != ':' && Array.IndexOf(invalid, c) < 0);
		}

		/// <summary>Text made safe as a file or folder name: as CleanStringFilename, without leading or trailing spaces and full stops.</summary>
		public static string CleanStringDirectoryFileName(this string text)
		{
			return CleanStringFilename(text).Trim(' ', '.');
		}

		static string Keep(string text, Func<char, bool> keep)
		{
			if (text == null)
			{
				return "";
			}
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				if (keep(c))
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		public static StringToNumConversion<ulong> StringToULong(this string text)
		{
			return new StringToNumConversion<ulong>(text);
		}

		public static bool ContentsOfTriangleBrackets(string text, out string contents)
		{
			return GetBetween(text, "<", ">", out contents);
		}

		public static bool ContentsOfSquareBrackets(this string text, out string contents)
		{
			return GetBetween(text, "[", "]", out contents);
		}

		/// <summary>The number formatted, padded on the left with spaces to the width.</summary>
		public static string PadLeftSpace(this float value, string format, int width)
		{
			return value.ToString(format, CultureInfo.InvariantCulture).PadLeft(width);
		}

		/// <summary>The text cut to at most the given number of characters.</summary>
		public static string LimitLength(this string text, int maxLength)
		{
			return text == null || text.Length <= maxLength ? text : text.Substring(0, maxLength);
		}
	}
}
