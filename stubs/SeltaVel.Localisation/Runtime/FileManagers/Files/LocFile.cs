// Replacement for the framework's localisation file, written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace SeltaVel.Localisation.Runtime.FileManagers.Files
{
	/// <summary>
	/// A localisation file: keys to translated text, read from a JSON object. Without a translation
	/// for a key the English text is given back.
	/// </summary>
	public class LocFile : ILocFile
	{
		private Dictionary<string, string> _translations = new Dictionary<string, string>();

		public LocFile(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public void Load(string path)
		{
			Dictionary<string, string> translations = null;
			if (path != null && File.Exists(path))
			{
				translations = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
			}
			_translations = translations ?? new Dictionary<string, string>();
		}

		public string Get(string key, string english, bool forUi = false, bool toLower = false, bool alert = false, bool returnWhenStringUnTranslatable = false)
		{
			Loc.ReportUse(Name, key, english);
			string translation;
			string text = english;
			Dictionary<string, string> translations = _translations;
			if (key != null && translations.TryGetValue(key, out translation) && !string.IsNullOrEmpty(translation))
			{
				text = translation;
			}
			if (toLower && text != null)
			{
				text = text.ToLower(CultureInfo.CurrentCulture);
			}
			return text;
		}

		public string Format(string key, string english, params object[] args)
		{
			string text = Get(key, english);
			if (text == null)
			{
				return null;
			}
			if (args == null || args.Length == 0)
			{
				return text;
			}
			try
			{
				return string.Format(CultureInfo.CurrentCulture, text, args);
			}
			catch (FormatException)
			{
				if (text == english)
				{
					throw;
				}
				return string.Format(CultureInfo.CurrentCulture, english, args);
			}
		}
	}
}
