// Replacement for the framework's AltPathFinder (a folder that a small text file beside the program can move elsewhere), written from its callers.
using System;
using System.IO;
using System.Linq;

namespace SeltaVel.Core.Constants
{
	public class AltPathFinder
	{
		readonly string _overrideFileName;
		readonly string _defaultPath;

		/// <summary>The folder is defaultPath unless a file named overrideFileName in the program's folder names another.</summary>
		public AltPathFinder(string overrideFileName, string defaultPath)
		{
			_overrideFileName = overrideFileName;
			_defaultPath = defaultPath;
		}

		/// <summary>The folder to use, and in info how it was chosen.</summary>
		public string GetSaveLocation(out string info)
		{
			string overrideFile = Path.Combine(AppContext.BaseDirectory, _overrideFileName);
			if (File.Exists(overrideFile))
			{
				string path = File.ReadAllLines(overrideFile).Select(line => line.Trim()).FirstOrDefault(line => line.Length > 0);
				if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
				{
					info = "Using the folder " + path + " named in " + overrideFile;
					return path;
				}
				info = "The folder named in " + overrideFile + " does not exist; using " + _defaultPath;
				return _defaultPath;
			}
			info = "No " + _overrideFileName + " found; using " + _defaultPath;
			return _defaultPath;
		}
	}
}
