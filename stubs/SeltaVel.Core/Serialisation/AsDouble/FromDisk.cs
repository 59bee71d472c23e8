// Replacement for the framework's FromDisk (reads a block's extra saved numbers by their index within a section), written from its callers.
using System;

namespace SeltaVel.Core.Serialisation.AsDouble
{
	public class FromDisk
	{
		readonly ExtraInfoArrayReadPackage _package;
		int _sectionStart;

		public FromDisk(ExtraInfoArrayReadPackage package)
		{
			_package = package;
			_sectionStart = package.Position;
		}

		/// <summary>Moves to just after the next marker of the given kind, where index 0 of later reads then is.</summary>
		public bool FindDelimiterAndSpoolToIt(int type)
		{
			bool found = _package.FindDelimiterAndSpoolToIt((DelimiterType)type);
			_sectionStart = _package.Position;
			return found;
		}

		public int ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(int type)
		{
			return _package.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(type);
		}

		/// <summary>The element at the index within the current section, as a whole number.</summary>
		public int GetNextInt(int index)
		{
			return (int)Math.Round(_package.ValueAt(_sectionStart + index));
		}

		/// <summary>The element at the index within the current section.</summary>
		public float GetNextFloat(int index)
		{
			return (float)_package.ValueAt(_sectionStart + index);
		}
	}
}
