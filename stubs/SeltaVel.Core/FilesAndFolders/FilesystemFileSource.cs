// Replacement for the framework's FilesystemFileSource (a file on disk holding JSON), written from its callers.
using System;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;
using SeltaVel.Core.JsonPlus.Converters;

namespace SeltaVel.Core.FilesAndFolders
{
	public class FilesystemFileSource : IFileSource
	{
		FileInfo _file;
		readonly bool _readOnly;
		readonly bool _zipped;

		/// <summary>A zipped file keeps its JSON as the one entry of a zip archive.</summary>
		public FilesystemFileSource(string path, bool zipped = false, bool readOnly = false)
		{
			_file = new FileInfo(path);
			_zipped = zipped;
			_readOnly = readOnly;
		}

		public bool Exists => _file.Exists;

		public string FileName => _file.Name;

		public string FilePath => _file.FullName;

		public DateTime ModifiedTime => _file.Exists ? _file.LastWriteTime : DateTime.MinValue;

		public bool Fake => false;

		public bool IsReadOnly => _readOnly;

		public int GetAlternativeSourceId()
		{
			return -1;
		}

		public bool Delete()
		{
			if (_readOnly || !_file.Exists)
			{
				return false;
			}
			_file.Delete();
			Refresh();
			return true;
		}

		public void Refresh()
		{
			_file = new FileInfo(_file.FullName);
		}

		public T LoadData<T>(PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None) where T : class
		{
			if (!_file.Exists)
			{
				return null;
			}
			JsonSerializerSettings settings = new JsonSerializerSettings
			{
				PreserveReferencesHandling = referencesHandling,
				TypeNameHandling = TypeNameHandling.Auto,
				Converters = JsonConverters.Converters
			};
			return JsonConvert.DeserializeObject<T>(_zipped ? ReadZipped() : File.ReadAllText(_file.FullName), settings);
		}

		public bool SaveData<T>(T model, Formatting eFormatting = Formatting.None, PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None)
		{
			if (_readOnly)
			{
				return false;
			}
			JsonSerializerSettings settings = new JsonSerializerSettings
			{
				PreserveReferencesHandling = referencesHandling,
				TypeNameHandling = TypeNameHandling.Auto,
				Converters = JsonConverters.Converters
			};
			EnsureExists();
			string json = JsonConvert.SerializeObject(model, eFormatting, settings);
			if (_zipped)
			{
				using (ZipArchive zip = new ZipArchive(File.Create(_file.FullName), ZipArchiveMode.Create))
				using (StreamWriter writer = new StreamWriter(zip.CreateEntry(Path.GetFileNameWithoutExtension(_file.Name)).Open()))
				{
					writer.Write(json);
				}
			}
			else
			{
				File.WriteAllText(_file.FullName, json);
			}
			Refresh();
			return true;
		}

		string ReadZipped()
		{
			using (ZipArchive zip = ZipFile.OpenRead(_file.FullName))
			using (StreamReader reader = new StreamReader(zip.Entries[0].Open()))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>Makes the file's folder, so that the file can be written.</summary>
		public bool EnsureExists()
		{
			if (_readOnly)
			{
				return _file.Directory != null && _file.Directory.Exists;
			}
			_file.Directory?.Create();
			return true;
		}
	}
}
