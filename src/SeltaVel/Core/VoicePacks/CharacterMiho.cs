/*
 * Defines a voice pack that is always unlocked and never alters asset hashes, so its assets load
 * as they are. The DLC voice packs map their own hashes onto this pack's "miho" name. The display
 * name and description come from its localisation file, with English fallbacks.
 */
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.ImageFinder.CharacterClipPacks;
using SeltaVel.Core.ImageFinder.HashChanging;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Core.VoicePacks
{
	public class CharacterMiho : AnimeVoiceBasic
	{
		public static ILocFile _locFile;
		static CharacterMiho()
		{
			CharacterMiho._locFile = SeltaVel.Localisation.Loc.GetFile("VoicePacks_CharacterMiho");
		}
		public CharacterMiho() : base(Constants.Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "c23")
		{
		}
		public override string HashName
		{
			get
			{
				return "miho";
			}
		}
		public override string Name
		{
			get
			{
				return CharacterMiho._locFile.Get("String_Miho", "Miho", true);
			}
		}
		public override string Description
		{
			get
			{
				return CharacterMiho._locFile.Get("String_Miho_Desc", "Warrior Monk Miho", true);
			}
		}
		protected override string Code
		{
			get
			{
				return "FCS23";
			}
		}
		public override bool IsUnlocked(out string dlcName)
		{
			// No DLC is required, so the reported DLC name is empty.
			dlcName = "";
			return true;
		}
		protected override void HashBeingAdded(string hash)
		{
		}
	}
}
