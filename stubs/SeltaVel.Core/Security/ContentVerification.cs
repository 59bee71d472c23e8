// Replacement for the framework's ContentVerification (a stored hash of loaded content, checked again later), written from its callers.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SeltaVel.Core.Security
{
	/// <summary>
	/// Hashes the text of loaded content (CheckRuntime) and keeps that hash in a file named after the
	/// hash name in the content's folder; Verify hashes the content again and compares.
	/// </summary>
	public abstract class ContentVerification
	{
		protected readonly DirectoryInfo Directory;
		protected readonly string HashName;
		protected readonly string[] FileNames;

		protected ContentVerification(DirectoryInfo directory, string hashName, params string[] fileNames)
		{
			Directory = directory;
			HashName = hashName;
			FileNames = fileNames ?? new string[0];
		}

		/// <summary>The hash of the content as loaded now.</summary>
		public abstract string CheckRuntime();

		/// <summary>The text of one object that goes into the hash.</summary>
		protected virtual string JsonConvert(object obj)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
		}

		/// <summary>The hash (hex SHA-256) of the objects' texts, in the order given.</summary>
		protected string RunOnObjects(params object[] objects)
		{
			string text = string.Concat(objects.Select(o => JsonConvert(o)));
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
				return string.Concat(hash.Select(b => b.ToString("x2")));
			}
		}

		private string HashFilePath
		{
			get { return Path.Combine(Directory.FullName, HashName + ".hash"); }
		}

		/// <summary>Stores the hash of the content as loaded now; false when it could not be written.</summary>
		public bool SaveHashBasedOnRamContents(out string readableChecksum)
		{
			readableChecksum = CheckRuntime();
			try
			{
				File.WriteAllText(HashFilePath, readableChecksum);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}

		/// <summary>True when the content as loaded now has the stored hash; false when it differs or none is stored.</summary>
		public bool Verify(out string readableChecksum)
		{
			readableChecksum = CheckRuntime();
			if (!File.Exists(HashFilePath))
			{
				return false;
			}
			return File.ReadAllText(HashFilePath).Trim() == readableChecksum;
		}
	}
}
