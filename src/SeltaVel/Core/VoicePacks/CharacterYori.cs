/*
 * A hidden voice pack gated by the Sounds DLC: IsUnlocked reports that DLC's state and name. Every
 * hash added for the pack gets a DlcChange pointing at the same hash with "yori" replaced by
 * "miho", conditioned on the Sounds DLC. Name and description are localised with English
 * fallbacks.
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
	public class CharacterYori : AnimeVoiceBasic
	{
		public static ILocFile _locFile;
		static CharacterYori()
		{
			CharacterYori._locFile = SeltaVel.Localisation.Loc.GetFile("VoicePacks_CharacterYori");
		}
		public CharacterYori() : base(Constants.Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "c7")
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
				return "yori";
			}
		}
		public override string Name
		{
			get
			{
				return CharacterYori._locFile.Get("String_Yori", "Yori", true);
			}
		}
		public override string Description
		{
			get
			{
				return CharacterYori._locFile.Get("String_Yori_Desc", "Guard captain Yori", true);
			}
		}
		protected override string Code
		{
			get
			{
				return "FCS7";
			}
		}
		public override bool IsUnlocked(out string dlcName)
		{
			dlcName = DlcUnlock.NameThisDlc(DlcName.Sounds);
			return DlcUnlock.IsUnlocked(DlcName.Sounds);
		}
		protected override void HashBeingAdded(string hash)
		{
			// E.g. "yori_alert" becomes "miho_alert"; every occurrence of the name is replaced,
			// not just a prefix.
			AssetFinder<ISoundSource, ISound>.HashChanger.AddHashAlteration(hash, new DlcChange(hash.Replace(this.HashName, "miho"), DlcName.Sounds));
		}
	}
}
