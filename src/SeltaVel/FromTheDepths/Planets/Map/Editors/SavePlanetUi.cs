/*
 * Builds a console window for saving the current planet, reading and writing everything through
 * the PlanetSaveOptions focus. The window stacks the focus's tree selector, a name field and a
 * save button. The button segment is hidden while the tree's current source is read-only.
 */
using System;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class SavePlanetUi : ConsoleUi<PlanetSaveOptions>
	{
		
		public static ILocFile _locFile = Loc.GetFile("Planets_LoadingAndSaving_SavePlanetUI");

		public SavePlanetUi(PlanetSaveOptions focus) : base(focus)
        {
        }

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The window is placed by screen fractions and hides the text prompt and the
			// store-for-later button.
			ConsoleWindow _Window_ = NewWindow(0, _locFile.Get("WindowTitle", "Planet saver"), new StandardFractional(0.05f, 0.05f, 0.35f, 0.9f));
			_Window_.DisplayTextPrompt = false;
			_Window_.DisplayStoreForLaterButton = false;

			ScreenSegmentTreeViewPopUp _TreeViewSegment_ = _Window_.Screen.AddSegment<ScreenSegmentTreeViewPopUp>(new ScreenSegmentTreeViewPopUp(_Window_.Screen, (SeltaVel.Ui.TreeSelection.ITreeSelectorGuiElement) this._focus.TreeSelector));
			_TreeViewSegment_.SpaceAbove = 20f;
			_TreeViewSegment_.SpaceBelow = 20f;

			var _StandardSegment_ = _Window_.Screen.CreateStandardSegment();
			_StandardSegment_.SpaceAbove = 40f;
			// The name field reads NewPlanetName and writes through SetNewName after
			// CleanStringFilenameNoFullStop has cleaned the typed text, so the stored name is the
			// cleaned one.
			var _TextInput_ = _StandardSegment_.AddInterpretter<TextInput<PlanetSaveOptions>>(TextInput<PlanetSaveOptions>.Quick(this._focus, M.m<PlanetSaveOptions>((Func<PlanetSaveOptions, string>) (I => I.NewPlanetName)), _locFile.Get("Input_NameYourPlanet", "<i>Name your planet:</i>"), new ToolTip(_locFile.Get("Input_NameYourPlanet_Tip", "Type the name here- if it matches an existing file you'll overwrite it."), 200f), (i, s) => i.SetNewName(s.CleanStringFilenameNoFullStop())));

			_Window_.Screen.CreateSpace();
			
			ScreenSegmentStandardHorizontal _HorizontalSegment_ = _Window_.Screen.CreateStandardHorizontalSegment();
			_HorizontalSegment_.SpaceBelow = 40f;
			// The condition is a lambda that reads the focus, so the save button hides whenever
			// the tree's current source is read-only.
			_HorizontalSegment_.SetConditionalDisplay(() => !_focus.TreeSelector.CurrentSource.IsReadOnly);
			// The button label is the string GetSaveLogic returns, with its file and save type
			// outputs discarded. A press calls SavePressed and closes the window only when
			// SavePressed returns true.
			_HorizontalSegment_.AddInterpretter<SubjectiveButton<PlanetSaveOptions>>(new SubjectiveButton<PlanetSaveOptions>(_focus, M.m<PlanetSaveOptions>((Func<PlanetSaveOptions, string>) (I =>
			{
				PlanetFile file;
				SaveType saveType;
				return I.GetSaveLogic(out file, out saveType);
			})), M.m<PlanetSaveOptions>(new ToolTip(_locFile.Get("Button_Save_Tip", "Save the planet (eat grass fed-beef)"), 200f)), (IVS<string, PlanetSaveOptions>) null, I =>
			{
				if (I.SavePressed()) DeactivateGui();
			}));

			return _Window_;
		}
	}

}
