// Replacement for the framework's AnimeVoiceBasic (a character voice pack whose clips are sounds "#name_clip"), written from its callers.
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.ImageFinder.CharacterClipPacks
{
	public abstract class AnimeVoiceBasic : ICharacterClips
	{
		readonly HashSet<string> _announced = new HashSet<string>();

		/// <summary>The pack's files are in the folder, under the bundle code.</summary>
		protected AnimeVoiceBasic(string folder, string bundleCode)
		{
			Folder = folder;
			BundleCode = bundleCode;
			// The pack's hashes are announced at once, so alterations (such as a DLC check) are in place before any is played.
			EnumerateClipnames();
		}

		public string Folder { get; }

		public string BundleCode { get; }

		public abstract string HashName { get; }

		public abstract string Name { get; }

		public abstract string Description { get; }

		public virtual bool Hidden => false;

		protected abstract string Code { get; }

		public virtual bool IsUnlocked(out string dlcName)
		{
			dlcName = "";
			return true;
		}

		/// <summary>Called once for each of the pack's sound hashes when it is first seen.</summary>
		protected abstract void HashBeingAdded(string hash);

		/// <summary>The clip names of the pack's sounds ("#name_clip" gives "clip"), one per sound file.</summary>
		public IEnumerable<string> EnumerateClipnames()
		{
			string prefix = "#" + HashName + "_";
			List<string> clipnames = new List<string>();
			foreach (ISound sound in AssetFinder<ISoundSource, ISound>.GetAllFromEverySource().Values.SelectMany(list => list))
			{
				if (sound.Hash != null && sound.Hash.StartsWith(prefix))
				{
					if (_announced.Add(sound.Hash))
					{
						HashBeingAdded(sound.Hash);
					}
					clipnames.Add(sound.Hash.Substring(prefix.Length));
				}
			}
			return clipnames;
		}
	}
}
