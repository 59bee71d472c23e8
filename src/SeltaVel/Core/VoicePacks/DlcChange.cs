/*
 * A hash change that carries a replacement hash and whose check asks, at each call, whether the
 * given DLC is unlocked.
 */
using SeltaVel.Core.ImageFinder.HashChanging;
using SeltaVel.Dlcs;

namespace SeltaVel.Core.VoicePacks
{
	public class DlcChange : HashChangerBase
	{
		private readonly DlcName _dlcName;
		public DlcChange(string replacementHash, DlcName dlcName) : base(replacementHash)
		{
			this._dlcName = dlcName;
		}
		protected override bool InternalCheck()
		{
			return DlcUnlock.IsUnlocked(this._dlcName);
		}
	}
}
