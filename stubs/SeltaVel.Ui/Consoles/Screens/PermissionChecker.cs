// Replacement for the framework's PermissionChecker, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Screens
{
	/// <summary>Checks that the game may read and write its folder.</summary>
	public class PermissionChecker
	{
		public readonly string Folder;

		public bool ReadAccess { get; private set; }

		public bool WriteAccess { get; private set; }

		public PermissionChecker(string folder)
		{
			Folder = folder;
			Check();
		}

		/// <summary>Reads the folder's listing, and writes and deletes a small file in it.</summary>
		public void Check()
		{
			try
			{
				System.IO.Directory.GetFileSystemEntries(Folder);
				ReadAccess = true;
			}
			catch (Exception)
			{
				ReadAccess = false;
			}
			try
			{
				string path = System.IO.Path.Combine(Folder, "permission_check_" + Guid.NewGuid().ToString("N") + ".tmp");
				System.IO.File.WriteAllText(path, "check");
				System.IO.File.Delete(path);
				WriteAccess = true;
			}
			catch (Exception)
			{
				WriteAccess = false;
			}
		}
	}
}
