// Replacement for the framework's Loc, written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Localisation
{
	/// <summary>
	/// Hands out localisation files by name. After Configure, each file reads the translations of the
	/// chosen language from FOLDER/LANGUAGE/NAME.json (a JSON object of key to translated text); a file
	/// with no translation for a key gives the English text its caller passes in.
	/// </summary>
	public static class Loc
	{
		private static readonly object _lock = new object();
		private static readonly Dictionary<string, LocFile> _files = new Dictionary<string, LocFile>();
		private static DirectoryInfo _folder;
		private static Language _language = Language.English;
		private static bool _showEnglish;

		/// <summary>Called with the file name, key and English text each time a text is looked up.</summary>
		public static event Action<string, string, string> KeyUsed;

		public static ILocFile GetFile(string name, string comment = "")
		{
			lock (_lock)
			{
				LocFile file;
				if (!_files.TryGetValue(name, out file))
				{
					file = new LocFile(name);
					file.Load(TranslationPathFor(name));
					_files.Add(name, file);
				}
				return file;
			}
		}

		public static void Configure(DirectoryInfo folder)
		{
			lock (_lock)
			{
				_folder = folder;
				ReloadAll();
			}
		}

		public static void DontConfigure()
		{
			lock (_lock)
			{
				_folder = null;
				ReloadAll();
			}
		}

		public static bool SetLanguage(Language language)
		{
			lock (_lock)
			{
				if (_folder == null)
				{
					return false;
				}
				_language = language;
				_showEnglish = false;
				ReloadAll();
				return true;
			}
		}

		public static void ToggleToEnglish()
		{
			lock (_lock)
			{
				_showEnglish = !_showEnglish;
				ReloadAll();
			}
		}

		public static void ReportUse(string fileName, string key, string english)
		{
			Action<string, string, string> keyUsed = KeyUsed;
			if (keyUsed != null)
			{
				keyUsed(fileName, key, english);
			}
		}

		private static void ReloadAll()
		{
			foreach (KeyValuePair<string, LocFile> pair in _files)
			{
				pair.Value.Load(TranslationPathFor(pair.Key));
			}
		}

		private static string TranslationPathFor(string name)
		{
			if (_folder == null || _showEnglish || _language == Language.English)
			{
				return null;
			}
			// A language's folder is its full name (English, French, Spanish2...), the one name every language has; a
			// two-letter code (FR) is the same value under another name.
			string folder = Array.Find(Enum.GetNames(typeof(Language)), n => n.Length > 2 && Enum.Parse<Language>(n) == _language);
			return Path.Combine(_folder.FullName, folder, name + ".json");
		}
	}
}
