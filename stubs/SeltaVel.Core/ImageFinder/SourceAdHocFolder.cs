// Replacement for the framework's base of the folder asset sources (files in a folder, found by "#" and their name), written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SeltaVel.Core.ImageFinder
{
	public abstract class SourceAdHocFolder<TAsset>
	{
		readonly Dictionary<string, TAsset> _assets = new Dictionary<string, TAsset>(StringComparer.OrdinalIgnoreCase);
		readonly string[] _extensions;
		bool _read;

		/// <summary>The folder is made when it is missing and createFolder is set (a player folder); otherwise a missing folder holds nothing.</summary>
		protected SourceAdHocFolder(string folder, bool createFolder, params string[] extensions)
		{
			Folder = folder;
			_extensions = extensions;
			if (createFolder && !Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
		}

		public string Folder { get; }

		public string Key => Folder;

		public bool Find(string hash, out TAsset asset)
		{
			lock (_assets)
			{
				Read();
				return _assets.TryGetValue(hash, out asset);
			}
		}

		public List<TAsset> GetAll()
		{
			lock (_assets)
			{
				Read();
				return _assets.Values.ToList();
			}
		}

		protected abstract TAsset Load(string hash, string path);

		void Read()
		{
			if (_read)
			{
				return;
			}
			_read = true;
			if (!Directory.Exists(Folder))
			{
				return;
			}
			foreach (string path in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories))
			{
				if (_extensions.Contains(Path.GetExtension(path), StringComparer.OrdinalIgnoreCase))
				{
					string hash = "#" + Path.GetFileNameWithoutExtension(path).ToLowerInvariant();
					_assets[hash] = Load(hash, path);
				}
			}
		}
	}
}
