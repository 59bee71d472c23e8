// Replacement for the framework's AssetDeleter, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Modding.Helper
{
	/// <summary>
	/// Gathers the files of a mod that are still in use, each with the reason it is kept, so that
	/// the rest can be deleted.
	/// </summary>
	public class AssetDeleter
	{
		private readonly Dictionary<string, string> _kept = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public void DontDelete(string fileName, string reason)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return;
			}
			_kept[fileName] = reason;
		}

		public bool IsKept(string fileName)
		{
			return fileName != null && _kept.ContainsKey(fileName);
		}
	}
}
