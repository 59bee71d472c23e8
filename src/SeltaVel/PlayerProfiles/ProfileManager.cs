using System;
using System.Collections.Generic;
using System.IO;
using SeltaVel.Core.Timing;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Holds the current player profile: its name, its folder and the modules read from that folder.
	/// A module is read from disk the first time it is asked for, and is kept until the player
	/// changes.
	/// </summary>
	public class ProfileManager
	{
		private static ProfileManager _instance;

		private readonly Dictionary<Type, object> _modules = new Dictionary<Type, object>();

		private readonly object _lock = new object();

		private string _profileName = string.Empty;

		private bool _newPlayer;

		public static ProfileManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ProfileManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// True once a profile has been chosen, so there is something to save.
		/// </summary>
		public static bool IsActive => _instance != null && _instance.ProfileValid();

		/// <summary>
		/// The folder under which every profile has a folder of its own.
		/// </summary>
		public static string ProfilesRootFolder => Core.Constants.Get.PermanentPaths.AllProfilesDir().ToString();

		public string ProfileFolder => Path.Combine(ProfilesRootFolder, _profileName);

		public bool ProfileValid()
		{
			return !string.IsNullOrEmpty(_profileName);
		}

		public string GetProfileName()
		{
			return _profileName;
		}

		/// <summary>
		/// The name shown to other players. Without an online account this is the profile name.
		/// </summary>
		public string GetDisplayName()
		{
			return _profileName;
		}

		/// <summary>
		/// Saves everything of the current player, then switches to the named profile. The modules
		/// already handed out (callers keep them) are read again from its folder; a profile without
		/// a folder yet is a new player.
		/// </summary>
		public void ChangePlayer(string profileName)
		{
			lock (_lock)
			{
				if (ProfileValid())
				{
					SaveAll();
				}
				_profileName = profileName ?? string.Empty;
				_newPlayer = ProfileValid() && !Directory.Exists(ProfileFolder);
				if (ProfileValid())
				{
					Directory.CreateDirectory(ProfileFolder);
				}
				Core.Constants.Get.SetPlayer(_profileName);
				foreach (object module in _modules.Values)
				{
					IProfileModule profileModule = module as IProfileModule;
					if (profileModule != null && ProfileValid())
					{
						profileModule.Load(ProfileFolder, _newPlayer);
					}
				}
			}
			GameEvents.ProfileChange.Trigger();
		}

		/// <summary>
		/// The module of the given type, read from the profile folder the first time it is asked
		/// for. A type that is not an IProfileModule is kept for the session but not read or saved.
		/// </summary>
		public T GetModule<T>() where T : class, new()
		{
			lock (_lock)
			{
				object module;
				if (_modules.TryGetValue(typeof(T), out module))
				{
					return (T)module;
				}
				T created = new T();
				_modules[typeof(T)] = created;
				IProfileModule profileModule = created as IProfileModule;
				if (profileModule != null && ProfileValid())
				{
					profileModule.Load(ProfileFolder, _newPlayer);
				}
				return created;
			}
		}

		/// <summary>
		/// Writes out every loaded module that the filter accepts.
		/// </summary>
		public void Save(Func<IProfileModule, bool> filter)
		{
			if (!ProfileValid())
			{
				return;
			}
			List<IProfileModule> toSave = new List<IProfileModule>();
			lock (_lock)
			{
				foreach (object value in _modules.Values)
				{
					IProfileModule module = value as IProfileModule;
					if (module != null && (filter == null || filter(module)))
					{
						toSave.Add(module);
					}
				}
			}
			foreach (IProfileModule module in toSave)
			{
				module.Save(ProfileFolder);
			}
		}

		public void SaveAll()
		{
			Save(null);
		}
	}
}
