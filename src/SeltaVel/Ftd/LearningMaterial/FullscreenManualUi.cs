/*
 * Shows one manual page in a large centred window whose only tab is a ManTab over the given
 * ManTabSubject. Activation resets a real-time stopwatch, and deactivation logs the elapsed time,
 * bucketed by ManualTimerRound, as a page-time event. Each late update copies the selected page's
 * name into the window title.
 */
using SeltaVel.Core;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Gifs.Reader;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Text;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;
namespace SeltaVel.Ftd.LearningMaterial
{
    public class FullscreenManualUi : ConsoleUi<ManTabSubject>
	{
		public FullscreenManualUi(ManTabSubject focus) : base(focus)
		{
		}

        public override void OnActivateGui()
        {
            _realTime.Now();
            base.OnActivateGui();
        }

        private RealTime _realTime = new RealTime();

        public ManTabSubject Subject => _focus;

		protected override ConsoleWindow BuildInterface( string suggestedName = "" )
		{
			// The window is created only on the first build. Later builds reuse it and reapply the
			// flags and the tab below.
			if (_main == null)
			{
				_main = NewWindow(0, _locFile.Get("WindowTitle", "Fullscreen manual").ToString(), WindowSizing.GetCentralLarge());
			}

		    _main.DisplayTextPrompt = false;
		    _main.DisplayStoreForLaterButton = true;
		    _main.SetMultipleTabs(new ManTab(_main, _focus));
		    // The close button is shown only while the knowledge guide is NotInUse. Otherwise the
		    // window is left through the guide buttons that ManTab adds in the Primed state.
		    _main.DisplayCloseButton = _focus.CurrentKnowledgeGuideState == KnowledgeGuideState.NotInUse;

            return _main;
        }
		
		private ConsoleWindow _main;

	    public override void SetGuiSettings()
	    {
	        base.SetGuiSettings();
	        GuiSettings.ApplyBlur = true;
	    }

	    public override void OnDeactivateGui()
	    {
	        // Logs the time since OnActivateGui reset _realTime, passed through ManualTimerRound,
	        // so short and long visits fall into coarse buckets.
	        A.LogCustomEventWithData( EventName._manual_page_time,"time", ManualTimerRound.Round( _realTime.Since)); 
	    }
	    public override void LateUpdateWhenActive()
	    {
	        // With nothing selected, the title keeps the name it was built with.
	        if( _focus.SelectedTab != null)
	            _main.Name = _focus.SelectedTab.ComponentId.Name;
	    }

	    /// <summary>
	    /// Loaded once by the static constructor and shared by every instance.
	    /// </summary>
	    public static ILocFile _locFile;

		static FullscreenManualUi()
		{
			_locFile = Loc.GetFile("Manual_FullscreenUI");
		}
	}
}
