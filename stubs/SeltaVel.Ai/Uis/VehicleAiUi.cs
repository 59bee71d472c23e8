// Replacement for the framework's VehicleAiUi, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Ai.Modules;
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ai.Uis
{
	/// <summary>
	/// The window of a vehicle's AI. Its tabs, in this order: behaviours, adjustments, manoeuvres,
	/// additional routines; then the tabs that were asked for with AddExtraBuilder. The window it
	/// pops up beside it (add behaviour, add manoeuvre, then the settings of the routine added) is
	/// _poppedUp while open.
	/// </summary>
	public class VehicleAiUi : ConsoleUi<AiMaster>
	{
		private readonly List<Action<ConsoleWindow>> _extraBuilders = new List<Action<ConsoleWindow>>();

		private IConsoleUi _popUp;

		public IConsoleUi _poppedUp => _popUp != null && _popUp.Windows.Count > 0 ? _popUp : null;

		public VehicleAiUi(AiMaster master) : base(master)
		{
		}

		public void AddExtraBuilder(Action<ConsoleWindow> builder)
		{
			_extraBuilders.Add(builder);
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, string.IsNullOrEmpty(suggestedName) ? "AI mainframe" : suggestedName, WindowSizing.GetCentralLarge());
			window.SetMultipleTabs(new VehicleAiTab(window, _focus, "Behaviours", "The behaviours of this AI: what it does in combat", BuildBehaviours), new VehicleAiTab(window, _focus, "Adjustments", "How the AI adjusts where it goes: altitudes and terrain", BuildAdjustments), new VehicleAiTab(window, _focus, "Manoeuvres", "The manoeuvres of this AI: how it steers", BuildManoeuvres), new VehicleAiTab(window, _focus, "Additional", "Routines run beside the behaviour and manoeuvre", BuildAdditional));
			foreach (Action<ConsoleWindow> builder in _extraBuilders)
			{
				builder(window);
			}
			return window;
		}

		/// <summary>
		/// Opens the window (add behaviour, add manoeuvre, a routine's settings) in place of the one
		/// popped up before.
		/// </summary>
		public void PopUp(IConsoleUi ui)
		{
			if (_poppedUp != null)
			{
				_poppedUp.Windows[0].CloseWindow();
			}
			_popUp = ui;
			ui.ActivateGui(GuiActivateType.Standard);
		}

		/// <summary>
		/// Opens the settings window of a routine just added; a routine without one opens nothing.
		/// </summary>
		private void PopUpSettings(AiBaseAbstract routine)
		{
			IConsoleUi settings = routine.LaunchUi(GuiActivateType.Standard);
			if (settings != null)
			{
				PopUp(settings);
			}
		}

		private void BuildBehaviours(VehicleAiTab tab)
		{
			tab.CreateHeader("Behaviours");
			ScreenSegmentStandard segment = tab.CreateStandardSegment();
			segment.AddInterpretter(Button.Quick("Add behaviour", new ToolTip("Add a new behaviour to this AI"), () => PopUp(new AddBehaviourWindow(_focus) { Added = PopUpSettings })));
			ListRoutines(segment, t => t is BehaviourAbstract, _focus.Pack.SelectedBehaviourId.Us);
		}

		private void BuildManoeuvres(VehicleAiTab tab)
		{
			tab.CreateHeader("Manoeuvres");
			ScreenSegmentStandard segment = tab.CreateStandardSegment();
			segment.AddInterpretter(Button.Quick("Add manoeuvre", new ToolTip("Add a new manoeuvre to this AI"), () => PopUp(new AddManeouvre(_focus) { Added = PopUpSettings })));
			ListRoutines(segment, t => t is ManoeuvreAbstract, _focus.Pack.SelectedManoeuvreId.Us);
		}

		private void BuildAdditional(VehicleAiTab tab)
		{
			tab.CreateHeader("Additional routines");
			ListRoutines(tab.CreateStandardSegment(), t => t is AdditionalAbsract, 0u);
		}

		private void BuildAdjustments(VehicleAiTab tab)
		{
			tab.CreateHeader("Adjustments");
			ScreenSegmentStandard segment = tab.CreateStandardSegment();
			AiAdjustments adjustments = _focus.Pack.Adjustments;
			segment.AddInterpretter(SubjectiveDisplay<AiAdjustments>.Quick(adjustments, a => "Select vehicle type (now " + a.AltReferenceType.Us + ")"));
			foreach (AltRefType type in Enum.GetValues(typeof(AltRefType)))
			{
				AltRefType chosen = type;
				segment.AddInterpretter(SubjectiveButton<AiAdjustments>.Quick(adjustments, chosen == AltRefType.Air ? "In Air" : chosen.ToString(), new ToolTip("The altitude reference of the vehicle"), a => a.AltReferenceType.Us = chosen));
			}
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<AiAdjustments>.Quick(adjustments, 0f, 10000f, 1f, M.m((AiAdjustments a) => a.MaximumAltitude.Us), "Maximum altitude {0}m", (a, f) => a.MaximumAltitude.Us = f));
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<AiAdjustments>.Quick(adjustments, 0f, 1000f, 1f, M.m((AiAdjustments a) => a.MinimumAltitudeAboveLand.Us), "Min. altitude above land {0}m", (a, f) => a.MinimumAltitudeAboveLand.Us = f));
			segment.AddInterpretter(SubjectiveFloatClampedWithBar<AiAdjustments>.Quick(adjustments, 0f, 1000f, 1f, M.m((AiAdjustments a) => a.MinimumAltitudeAboveWater.Us), "Min. altitude above water {0}m", (a, f) => a.MinimumAltitudeAboveWater.Us = f));
			segment.AddInterpretter(StringDisplay.Quick(string.Format("Terrain prediction time: {0:0.#}s", adjustments.TerrainPredictionTime.Us)));
		}

		private void ListRoutines(ScreenSegmentStandard segment, Predicate<AiBaseAbstract> kind, uint selectedId)
		{
			foreach (AiBaseAbstract routine in _focus.Pack.Packages)
			{
				if (!kind(routine))
				{
					continue;
				}
				string name = string.IsNullOrEmpty(routine.OurId.Name) ? routine.GetType().Name : routine.OurId.Name;
				segment.AddInterpretter(StringDisplay.Quick(routine.UniqueId == selectedId ? name + " (selected)" : name));
			}
		}
	}
}
