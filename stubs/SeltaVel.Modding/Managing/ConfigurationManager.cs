// Replacement for the framework's ConfigurationManager, written from its callers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Modding.Editors.WindowContent;

namespace SeltaVel.Modding.Managing
{
	/// <summary>
	/// Loads the mods when first asked for: every folder under the game's built-in mod folder and
	/// under the player's mod folder that holds a ".header" file is a mod. What the mods hold is
	/// gathered into one asset holder (Configured.i), flushed pass by pass, replaced where mods say
	/// so, and linked by component id in Linker.
	/// </summary>
	public class ConfigurationManager
	{
		private static readonly object _lock = new object();
		private static ConfigurationManager _instance;

		private ConfigurationManager()
		{
			Linker = new ConfigurationManagerComponentLinker();
			Assets = new AssetHolder();
			Configured.i = Assets;
			foreach (string folder in FindModFolders())
			{
				Modification modification = new Modification(folder);
				modification.Load();
				Modifications.Add(modification);
				Assets.Add(modification);
			}
			List<IComponentContainer> containers = Assets.Containers.ToList();
			foreach (FlushingRun run in new[] { FlushingRun.Primary, FlushingRun.Secondary, FlushingRun.Tertiary })
			{
				foreach (IComponentContainer container in containers.Where(c => c.FlushingRun == run))
				{
					container.Flush();
				}
			}
			foreach (IComponentContainer container in containers)
			{
				container.RunReplacements(Assets.ContainerSet, Linker);
			}
			foreach (IComponentContainer container in containers)
			{
				container.PostLoadInitiate(Linker);
			}
		}

		public static ConfigurationManager Instance
		{
			get
			{
				lock (_lock)
				{
					if (_instance == null)
					{
						_instance = new ConfigurationManager();
					}
					return _instance;
				}
			}
		}

		public ConfigurationManagerComponentLinker Linker { get; private set; }

		public AssetHolder Assets { get; private set; }

		public List<Modification> Modifications { get; } = new List<Modification>();

		/// <summary>
		/// The mods shipped with the game (the "Mods" folder of the streaming assets, beside its built-in blueprints and
		/// worlds) first, then the player's own.
		/// </summary>
		private static IEnumerable<string> FindModFolders()
		{
			return ModFoldersUnder(new DirectoryInfo(Get.PermanentPaths.StreamingDir().Append("Mods").ToString()))
				.Concat(ModFoldersUnder(Get.PermanentPaths.RootModDir()))
				.ToList();
		}

		private static IEnumerable<string> ModFoldersUnder(DirectoryInfo root)
		{
			if (root == null || !root.Exists)
			{
				return new string[0];
			}
			return root.GetFiles("*.header", SearchOption.AllDirectories)
				.Select(f => f.DirectoryName + Path.DirectorySeparatorChar)
				.Distinct()
				.OrderBy(d => d, System.StringComparer.Ordinal)
				.ToList();
		}
	}
}
