// Replacement for the framework's LogReader (reads the change logs shipped in a folder into the change log), written from its callers.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SeltaVel.Core.ChangeControl
{
	public class LogReader
	{
		readonly DirectoryInfo _folder;

		public LogReader(DirectoryInfo folder)
		{
			_folder = folder;
		}

		/// <summary>
		/// Adds to ConfigurationManagement.Instance the entries of every .json file in the folder, each a JSON list of
		/// changes (version, type, tag, description). A missing folder adds nothing.
		/// </summary>
		public void LoadAllIntoChangeLog()
		{
			if (!_folder.Exists)
			{
				return;
			}
			foreach (FileInfo file in _folder.GetFiles("*.json"))
			{
				List<Change> changes = JsonConvert.DeserializeObject<List<Change>>(File.ReadAllText(file.FullName));
				if (changes != null)
				{
					ConfigurationManagement.Instance.Add(changes.ToArray());
				}
			}
		}
	}
}
