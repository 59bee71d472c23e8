// Replacement for the framework's FileManager, written from its callers.
using System;
using System.IO;

namespace SeltaVel.Core.FilesAndFolders
{
	/// <summary>
	/// Saves and loads items as files in one folder. The callers supply how a key names its file, how an item
	/// becomes the model that is written, and how a model is written and a file read back. The manager's own files
	/// are those with the extension its file names carry.
	/// </summary>
	public class FileManager<TKey, T, TModel> : IFileManager<TKey, T, TModel>
	{
		readonly string _directory;

		public FileManager(string directory)
		{
			_directory = directory;
		}

		/// <summary>Gives the file name for a key.</summary>
		public Func<TKey, string> EncoderFunction { get; set; }

		/// <summary>Turns an item into the model that is written.</summary>
		public Func<T, TModel> ConversionFunction { get; set; }

		/// <summary>Writes a model to a path.</summary>
		public Action<TModel, string> SaveFunction { get; set; }

		/// <summary>Reads the item at a path.</summary>
		public Func<string, T> LoadFunction { get; set; }

		string PathFor(TKey key)
		{
			return Path.Combine(_directory, EncoderFunction(key));
		}

		public void Save(TKey key, T item)
		{
			Directory.CreateDirectory(_directory);
			SaveFunction(ConversionFunction(item), PathFor(key));
		}

		public T Load(TKey key)
		{
			return LoadFunction(PathFor(key));
		}

		public bool Exists(TKey key)
		{
			return File.Exists(PathFor(key));
		}

		/// <summary>Deletes every file of this manager's kind from its folder.</summary>
		public void ClearAllYourOwnFiles()
		{
			foreach (string path in OwnFiles())
			{
				File.Delete(path);
			}
		}

		/// <summary>Copies every file of this manager's kind into another folder, overwriting what is there.</summary>
		public void CopyFiles(string destinationDirectory)
		{
			Directory.CreateDirectory(destinationDirectory);
			foreach (string path in OwnFiles())
			{
				File.Copy(path, Path.Combine(destinationDirectory, Path.GetFileName(path)), true);
			}
		}

		string[] OwnFiles()
		{
			if (!Directory.Exists(_directory))
			{
				return new string[0];
			}
			string extension = Path.GetExtension(EncoderFunction(default(TKey)));
			return Directory.GetFiles(_directory, "*" + extension);
		}
	}
}
