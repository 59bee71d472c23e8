// Replacement for the framework's ExtraInfoArrayReadPackage (reads a block's extra saved numbers in order, by sections split by markers), written from its callers.
using System;

namespace SeltaVel.Core.Serialisation.AsDouble
{
	public class ExtraInfoArrayReadPackage
	{
		/// <summary>The shared buffer that loaders fill before making a package over its first elements.</summary>
		public static readonly double[] DataArray = new double[65536];

		/// <summary>A section marker is stored as -(MarkerBase + the delimiter's number).</summary>
		public const double MarkerBase = 1000000000000000.0;

		readonly double[] _data;
		int _position;

		/// <summary>A package over the first elements of the shared buffer (copied, so the buffer can be reused).</summary>
		public ExtraInfoArrayReadPackage(int length)
		{
			_data = new double[length];
			Array.Copy(DataArray, _data, length);
		}

		/// <summary>The index of the next element to be read.</summary>
		public int Position => _position;

		/// <summary>The element at the index (0 past the end).</summary>
		public double ValueAt(int index)
		{
			return index >= 0 && index < _data.Length ? _data[index] : 0.0;
		}

		/// <summary>A reader over the same elements that reads by index from the start of a section.</summary>
		public FromDisk Upgrade()
		{
			return new FromDisk(this);
		}

		public static double MarkerFor(DelimiterType type)
		{
			return -(MarkerBase + (int)type);
		}

		static bool IsMarker(double value)
		{
			return value <= -MarkerBase;
		}

		double Next()
		{
			return _position < _data.Length ? _data[_position++] : 0.0;
		}

		public float GetNextFloat()
		{
			return (float)Next();
		}

		public int GetNextInt()
		{
			return (int)Math.Round(Next());
		}

		public bool GetNextBool()
		{
			return Next() != 0.0;
		}

		/// <summary>A string stored as an optional string marker, its length, then one element per character.</summary>
		public string GetNextString()
		{
			if (_position < _data.Length && _data[_position] == MarkerFor(DelimiterType.PleaseReadAStringNext))
			{
				_position++;
			}
			int length = GetNextInt();
			char[] chars = new char[Math.Max(0, Math.Min(length, _data.Length - _position))];
			for (int i = 0; i < chars.Length; i++)
			{
				chars[i] = (char)(int)Next();
			}
			return new string(chars);
		}

		/// <summary>Moves to just after the next marker of the given kind. False (and no move) when there is none,
		/// or an exception when asked to fail that way.</summary>
		public bool FindDelimiterAndSpoolToIt(DelimiterType type, bool failExceptionOnFailure = false)
		{
			double marker = MarkerFor(type);
			for (int i = _position; i < _data.Length; i++)
			{
				if (_data[i] == marker)
				{
					_position = i + 1;
					return true;
				}
			}
			if (failExceptionOnFailure)
			{
				throw new InvalidOperationException("No " + type + " delimiter after element " + _position);
			}
			return false;
		}

		/// <summary>Moves to just after the next marker of any kind. False (and no move) when there is none.</summary>
		public bool FindDelimiterAndSpoolToIt()
		{
			for (int i = _position; i < _data.Length; i++)
			{
				if (IsMarker(_data[i]))
				{
					_position = i + 1;
					return true;
				}
			}
			return false;
		}

		/// <summary>How many elements there are from here to the next marker of the given kind, or to the end
		/// (logged as a warning when asked to whine about it).</summary>
		public int ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType type, bool whineOnFailure = false)
		{
			double marker = MarkerFor(type);
			for (int i = _position; i < _data.Length; i++)
			{
				if (_data[i] == marker)
				{
					return i - _position;
				}
			}
			if (whineOnFailure)
			{
				UnityEngine.Debug.LogWarning("No " + type + " delimiter after element " + _position + ", reading to the end");
			}
			return _data.Length - _position;
		}

		public int ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(int type)
		{
			return ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot((DelimiterType)type);
		}

		/// <summary>How many elements there are from here to the next marker of any kind, or to the end.</summary>
		public int ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot()
		{
			for (int i = _position; i < _data.Length; i++)
			{
				if (IsMarker(_data[i]))
				{
					return i - _position;
				}
			}
			return _data.Length - _position;
		}
	}
}
