/*
 * Defines a hidden voice pack whose unlock state follows the Sounds DLC. For each hash it
 * registers a DlcChange that substitutes this pack's name with "miho", tied to whether the Sounds
 * DLC is unlocked. The display texts come from its own localisation file.
 */
using System;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.ImageFinder.CharacterClipPacks;
using SeltaVel.Core.ImageFinder.HashChanging;
using SeltaVel.Dlcs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Core.VoicePacks
{
	public class CharacterNatsumi : AnimeVoiceBasic
	{
		public static ILocFile _locFile;
		static CharacterNatsumi()
		{
			CharacterNatsumi._locFile = SeltaVel.Localisation.Loc.GetFile("VoicePacks_CharacterNatsumi");
		}
		public CharacterNatsumi() : base(Constants.Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "c4")
		{
		}
		public override bool Hidden
		{
			get
			{
				return true;
			}
		}
		public override string HashName
		{
			get
			{
				return "natsumi";
			}
		}
		public override string Name
		{
			get
			{
				return CharacterNatsumi._locFile.Get("String_Natsumi", "Natsumi", true);
			}
		}
		public override string Description
		{
			get
			{
				return CharacterNatsumi._locFile.Get("String_Natsumi_Desc", "Navigator Natsumi", true);
			}
		}
		protected override string Code
		{
			get
			{
				return "FCS4";
			}
		}
		public override bool IsUnlocked(out string dlcName)
		{
			// The DLC name is set whether or not the DLC is unlocked.
			dlcName = DlcUnlock.NameThisDlc(DlcName.Sounds);
			return DlcUnlock.IsUnlocked(DlcName.Sounds);
		}
		protected override void HashBeingAdded(string hash)
		{
			// Replace swaps every occurrence; e.g. "natsumi_hello" maps to "miho_hello".
			AssetFinder<ISoundSource, ISound>.HashChanger.AddHashAlteration(hash, new DlcChange(hash.Replace(this.HashName, "miho"), DlcName.Sounds));
		}
	}
}
