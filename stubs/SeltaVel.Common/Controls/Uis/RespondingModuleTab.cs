// Replacement for the framework's RespondingModuleTab, written from its callers.
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Common.Controls.Uis
{
	/// <summary>
	/// The tab of a control window that shows one responding module: its header and, for a module
	/// offering the standard presets, a button for each (pusher, yaw, pitch, roll), each setting
	/// the framework's preset on it.
	/// </summary>
	public class RespondingModuleTab : SuperScreen<IRespondingModule>
	{
		private readonly string _title;

		public RespondingModuleTab(ConsoleWindow window, object settings, IRespondingModule module, string title, object toolTip = null, object extra = null) : base(window, module)
		{
			Settings = settings;
			Name = new Content(title);
			_title = title;
		}

		public override void Build()
		{
			CreateHeader(_title);
			AdvRespondingModule adv = _focus as AdvRespondingModule;
			if (adv != null && (adv.Presets & AvailablePresets.Standard) != 0)
			{
				ScreenSegmentStandardHorizontal presets = CreateStandardHorizontalSegment();
				presets.AddInterpretter(Button.Quick("Pusher Preset", new ToolTip("Respond to main drive and to forwards/backwards commands"), () => Preset.AdvSetAsMainThruster(adv)));
				presets.AddInterpretter(Button.Quick("Yaw Preset", new ToolTip("Respond to yaw commands only"), () => Preset.AdvSetAsTurningThruster(adv, new DoneLatch(true, true), 1f)));
				presets.AddInterpretter(Button.Quick("Pitch Preset", new ToolTip("Respond to pitch commands only"), () => Preset.SetAsPitchingThruster(adv, new DoneLatch(true, true), 1f)));
				presets.AddInterpretter(Button.Quick("Roll Preset", new ToolTip("Respond to roll commands only"), () => Preset.SetAsRollingThruster(adv, new DoneLatch(true, true), 1f)));
			}
		}

		public object Settings { get; private set; }
	}
}
