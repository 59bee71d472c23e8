using System;
using System.IO;
using Newtonsoft.Json;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// A profile module whose settings live in an Internal data object that is written to, and read
	/// back from, a json file named by FilenameAndExtension in the profile folder.
	/// </summary>
	public abstract class ProfileModule<TInternal> : IProfileModule where TInternal : class, new()
	{
		public TInternal Internal { get; protected set; } = new TInternal();

		public virtual ModuleType ModuleType => ModuleType.Local;

		public virtual ModuleTypeSpecific ModuleTypeSpecific => ModuleTypeSpecific.None;

		protected abstract string FilenameAndExtension { get; }

		public void Load(string profileFolder, bool newPlayer)
		{
			string path = Path.Combine(profileFolder, FilenameAndExtension);
			// A module read again for another profile starts from the defaults when that profile has no file.
			Internal = new TInternal();
			LoadStatus status = newPlayer ? LoadStatus.NewPlayer : LoadStatus.Created;
			if (File.Exists(path))
			{
				try
				{
					TInternal read = JsonConvert.DeserializeObject<TInternal>(File.ReadAllText(path));
					if (read != null)
					{
						Internal = read;
						status = LoadStatus.Loaded;
					}
					else
					{
						status = LoadStatus.Damaged;
					}
				}
				catch (Exception)
				{
					status = LoadStatus.Damaged;
				}
			}
			PostLoad(status);
		}

		public void Save(string profileFolder)
		{
			Presave();
			Directory.CreateDirectory(profileFolder);
			File.WriteAllText(Path.Combine(profileFolder, FilenameAndExtension), JsonConvert.SerializeObject(Internal, Formatting.Indented));
		}

		/// <summary>
		/// Called after Internal has been read, or made fresh when there was nothing to read.
		/// </summary>
		public virtual void PostLoad(LoadStatus loadStatus)
		{
		}

		/// <summary>
		/// Called just before Internal is written out.
		/// </summary>
		protected virtual void Presave()
		{
		}
	}
}
