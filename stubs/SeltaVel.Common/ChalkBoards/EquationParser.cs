// Replacement for the framework's arithmetic of chalkboard equations, written from the callers of VarEquation.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SeltaVel.Common.ChalkBoards
{
	/// <summary>
	/// Works out an arithmetic expression: numbers, named values, + - * / ^, brackets, and the
	/// functions If(condition, whenAboveZero, otherwise), Abs, Min, Max, Sqrt, Sin, Cos, Tan (degrees)
	/// and Clamp(value, min, max).
	/// </summary>
	public class EquationParser
	{
		private readonly string _text;
		private readonly Func<string, double?> _lookup;
		private int _position;

		private EquationParser(string text, Func<string, double?> lookup)
		{
			_text = text;
			_lookup = lookup;
		}

		/// <summary>
		/// The value of the expression; an empty expression is 0. Throws FormatException when it cannot be read.
		/// </summary>
		public static double Evaluate(string text, Func<string, double?> lookup)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return 0d;
			}
			EquationParser parser = new EquationParser(text, lookup);
			double value = parser.Sum();
			parser.SkipSpaces();
			if (parser._position < text.Length)
			{
				throw new FormatException("Unexpected '" + text[parser._position] + "' at " + parser._position);
			}
			return value;
		}

		private void SkipSpaces()
		{
			while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
			{
				_position++;
			}
		}

		private bool Take(char c)
		{
			SkipSpaces();
			if (_position < _text.Length && _text[_position] == c)
			{
				_position++;
				return true;
			}
			return false;
		}

		private double Sum()
		{
			double value = Product();
			while (true)
			{
				if (Take('+'))
				{
					value += Product();
				}
				else if (Take('-'))
				{
					value -= Product();
				}
				else
				{
					return value;
				}
			}
		}

		private double Product()
		{
			double value = Power();
			while (true)
			{
				if (Take('*'))
				{
					value *= Power();
				}
				else if (Take('/'))
				{
					value /= Power();
				}
				else
				{
					return value;
				}
			}
		}

		private double Power()
		{
			double value = Unary();
			if (Take('^'))
			{
				value = Math.Pow(value, Power());
			}
			return value;
		}

		private double Unary()
		{
			if (Take('-'))
			{
				return -Unary();
			}
			if (Take('+'))
			{
				return Unary();
			}
			return Primary();
		}

		private double Primary()
		{
			SkipSpaces();
			if (Take('('))
			{
				double value = Sum();
				if (!Take(')'))
				{
					throw new FormatException("Missing ')' at " + _position);
				}
				return value;
			}
			int start = _position;
			if (_position < _text.Length && (char.IsDigit(_text[_position]) || _text[_position] == '.'))
			{
				while (_position < _text.Length && (char.IsDigit(_text[_position]) || _text[_position] == '.' || _text[_position] == 'e' || _text[_position] == 'E'))
				{
					_position++;
				}
				return double.Parse(_text.Substring(start, _position - start), CultureInfo.InvariantCulture);
			}
			while (_position < _text.Length && (char.IsLetterOrDigit(_text[_position]) || _text[_position] == '_'))
			{
				_position++;
			}
			if (start == _position)
			{
				throw new FormatException("Expected a value at " + _position);
			}
			string name = _text.Substring(start, _position - start);
			if (Take('('))
			{
				List<double> arguments = new List<double>();
				if (!Take(')'))
				{
					do
					{
						arguments.Add(Sum());
					}
					while (Take(','));
					if (!Take(')'))
					{
						throw new FormatException("Missing ')' at " + _position);
					}
				}
				return Call(name, arguments);
			}
			double? named = _lookup != null ? _lookup(name) : null;
			if (!named.HasValue)
			{
				throw new FormatException("Unknown value '" + name + "'");
			}
			return named.Value;
		}

		private static double Call(string name, List<double> a)
		{
			switch (name.ToLowerInvariant())
			{
				case "if":
					Need(name, a, 3);
					return a[0] > 0d ? a[1] : a[2];
				case "abs":
					Need(name, a, 1);
					return Math.Abs(a[0]);
				case "min":
					Need(name, a, 2);
					return Math.Min(a[0], a[1]);
				case "max":
					Need(name, a, 2);
					return Math.Max(a[0], a[1]);
				case "sqrt":
					Need(name, a, 1);
					return Math.Sqrt(a[0]);
				case "sin":
					Need(name, a, 1);
					return Math.Sin(a[0] * Math.PI / 180d);
				case "cos":
					Need(name, a, 1);
					return Math.Cos(a[0] * Math.PI / 180d);
				case "tan":
					Need(name, a, 1);
					return Math.Tan(a[0] * Math.PI / 180d);
				case "clamp":
					Need(name, a, 3);
					return Math.Max(a[1], Math.Min(a[2], a[0]));
				default:
					throw new FormatException("Unknown function '" + name + "'");
			}
		}

		private static void Need(string name, List<double> arguments, int count)
		{
			if (arguments.Count != count)
			{
				throw new FormatException(name + " takes " + count + " values");
			}
		}
	}
}
