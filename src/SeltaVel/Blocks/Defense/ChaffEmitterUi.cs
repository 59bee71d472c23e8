/*
 * Builds a small settings window for a chaff emitter, holding one slider for the emitter's
 * material use per second. The slider runs from zero to the emitter's maximum material use, and
 * its step is a hundredth of that maximum. It reads the current value straight from
 * TargetMaterials, but every change goes through SetMaterialUse.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Defense
{
	public class ChaffEmitterUi : ConsoleUi<ChaffEmitter>
	{
		public static ILocFile _locFile = Loc.GetFile("Misc_ChaffEmitterUI");
		public ChaffEmitterUi(ChaffEmitter focus) : base(focus)
		{
		}
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The text prompt is turned off because the window only holds the slider and has no
			// typed commands.
			ConsoleWindow consoleWindow = base.NewWindow(0, ChaffEmitterUi._locFile.Get("WindowTitle", "Chaff emitter settings", true), new CentralRectangle(0.4f, 0.2f));
			consoleWindow.DisplayTextPrompt = false;
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.StartOfGaggle);
			screenSegmentStandard.SpaceAbove = 30f;
			// The step comes from Max / 100, so a maximum of 50 gives a raw step of 0.5 before
			// Rounding.R1 is applied. The lower bound is passed through the same rounding.
			screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<ChaffEmitter>>(SubjectiveFloatClampedWithBar<ChaffEmitter>.Quick(_focus, Rounding.R1(0f), _focus.TargetMaterials.MaterialUse.Max, Rounding.R1(_focus.TargetMaterials.MaterialUse.Max / 100f), M.m<ChaffEmitter>(x => x.TargetMaterials.MaterialUse.Us), ChaffEmitterUi._locFile.Get("Bar_UseMaterialsPerSecond", "Use {0} materials per second", true), delegate(ChaffEmitter x, float val)
			{
				// Changes go through SetMaterialUse and do not write MaterialUse.Us directly, so
				// any handling inside that method runs on each slider move.
				x.SetMaterialUse(val, true);
			}, new ToolTip(ChaffEmitterUi._locFile.Get("Bar_UseMaterialsPerSecond_Tip", "Material use determines the radar signature reduction of the chaff", true), 300f)));
			return consoleWindow;
		}
	}
}
