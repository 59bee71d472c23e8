/*
 * Polls two key bindings from the player's key map. One calls Loc.ToggleToEnglish. The other
 * registers a usage checker: UsageCheckerToolSynch when a process named "Local" is found, and
 * UsageCheckerJson otherwise. Both actions end by redrawing all GUI windows.
 */
using System.Diagnostics;
using System.Linq;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.Usage;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Game.Progression.TranslatorTools
{
	public class TranslatorTool
	{
		public TranslatorTool()
		{
			this._keys = ProfileManager.Instance.GetModule<FtdKeyMap>();
		}

		public void Run()
		{
			// Each key is checked on its own, so both actions can run in the same call.
			if (this._keys.IsKey(KeyInputsFtd.TranslatePretty, KeyInputEventType.OnPressed))
			{
				this.SynchTool();
			}
			if (this._keys.IsKey(KeyInputsFtd.TranslateTranslationKey, KeyInputEventType.OnPressed))
			{
				this.ToggleLanguage();
			}
		}

		private void ToggleLanguage()
		{
			Loc.ToggleToEnglish();
			GuiDisplayer.GetSingleton().RedrawAll();
		}

		private void SynchTool()
		{
			// Only the first matching process is used, and only to decide which checker to
			// register.
			Process processesByName = Process.GetProcessesByName("Local").FirstOrDefault<Process>();
			if (processesByName != null)
			{
				new UsageCheckerToolSynch().Register();
			}
			else
			{
				new UsageCheckerJson().Register();
			}
			GuiDisplayer.GetSingleton().RedrawAll();
		}

		private FtdKeyMap _keys;
	}
}
