/*
 * Builds a console window for editing the favourite design held by a FavouriteEditor. It has text
 * inputs for the short name, one-liner and description, drop-downs for blueprint type and usage,
 * and a row of three action buttons. Every input and drop-down reads and writes _focus.Favourite
 * through getter and setter lambdas, so edits go straight into that favourite. Remapping, setting
 * the default and removing are handed to the editor, and removing also closes the window. When the
 * window closes, the editor is notified and only the designer-favourites profile module is saved.
 */
using System;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;

namespace SeltaVel.PlayerProfiles.BuildingBarStuff
{
	public class FavouritesEditUi : ConsoleUi<FavouriteEditor>
	{
		/// <summary>
		/// The menus are built here, before BuildInterface passes them to the drop-downs. Because
		/// the fields are readonly, only the constructor can set them.
		/// </summary>
		public FavouritesEditUi(FavouriteEditor focus) : base(focus)
		{
			DDM_BlueprintType = CommonDropDownMenus.BlueprintTypes();
			DDM_Usage = CommonDropDownMenus.BlueprintUsage();
		}

		protected override ConsoleWindow BuildInterface (string suggestedName = "")
		{
			// The title is formatted once from the short name as it stands when the window is
			// built.
			ConsoleWindow consoleWindow = this.NewWindow(0, _locFile.Format("WindowTitle", "Editor for {0}", _focus.Favourite.AbrevName), new CentralRectangle(0.4f, 0.6f));
			consoleWindow.DisplayTextPrompt = false;
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.FromTop);
			screenSegmentStandard.AddInterpretter<Blank>(new Blank(0f));
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(_locFile.Get("Display_OneLiner", "Provide a name, one liner (optional) and description (optional) for the design")));
			// Each TextInput takes the favourite, a getter wrapped by M.m, a label, a tooltip, and
			// a setter lambda that stores the typed string in the favourite.
			TextInput<FavouriteDesign> nameInput = screenSegmentStandard.AddInterpretter<TextInput<FavouriteDesign>>(TextInput<FavouriteDesign>.Quick(_focus.Favourite, M.m<FavouriteDesign>((FavouriteDesign I) => I.AbrevName), _locFile.Get("Input_ShortName", "Short name"), new ToolTip(_locFile.Get("Input_ShortName_Tip", "Enter the short name here- this will be displayed on the favourites bar"), 200f), (FavouriteDesign I, string s) => I.AbrevName = s));
			TextInput<FavouriteDesign> oneLinerInput = screenSegmentStandard.AddInterpretter<TextInput<FavouriteDesign>>(TextInput<FavouriteDesign>.Quick(_focus.Favourite, M.m<FavouriteDesign>((FavouriteDesign I) => I.OneLiner), _locFile.Get("Input_OneLiner", "One liner"), new ToolTip(_locFile.Get("Input_OneLiner_Tip", "A very short description of the unit- will be display prominently in the tooltip."), 200f), (FavouriteDesign I, string s) => I.OneLiner = s));
			TextInput<FavouriteDesign> descriptionInput = screenSegmentStandard.AddInterpretter<TextInput<FavouriteDesign>>(TextInput<FavouriteDesign>.Quick(_focus.Favourite, M.m<FavouriteDesign>((FavouriteDesign I) => I.FullDescription), _locFile.Get("Input_FullDescription", "Full description"), new ToolTip(_locFile.Get("Input_FullDescription_Tip", "A full description of the unit- will be displayed after the one liner."), 200f), (FavouriteDesign I, string s) => I.FullDescription = s));
			// The description stays a single-line input with wrapping turned on, instead of a text
			// area.
			descriptionInput.UseTextArea = false;
			descriptionInput.WrapText = new bool?(true);
			// One sizing object is shared by all three inputs so their labels have the same width:
			// 300, scaled to the font size.
			PixelSizingScaledToFontSize widthForLabel = new PixelSizingScaledToFontSize(300f, Dimension.Width);
			nameInput.PrescribedWidthForLabel = widthForLabel;
			oneLinerInput.PrescribedWidthForLabel = widthForLabel;
			descriptionInput.PrescribedWidthForLabel = widthForLabel;
			screenSegmentStandard.AddInterpretter<Blank>(new Blank(0f));
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(_locFile.Get("DIsplay_SelectACategory", "Select a category for the design to be stored under")));
			// The first lambda marks the entry that equals the favourite's current Type as
			// selected. The second stores the picked value.
			screenSegmentStandard.AddInterpretter<DropDown<FavouriteDesign, SeltaVel.Ftd.Planets.Factions.Designs.enumBlueprintType>>(new DropDown<FavouriteDesign, SeltaVel.Ftd.Planets.Factions.Designs.enumBlueprintType>(_focus.Favourite, DDM_BlueprintType, (FavouriteDesign I, SeltaVel.Ftd.Planets.Factions.Designs.enumBlueprintType t) => I.Type == t, delegate(FavouriteDesign I, SeltaVel.Ftd.Planets.Factions.Designs.enumBlueprintType t)
			{
				I.Type = t;
			}));
			screenSegmentStandard.AddInterpretter<Blank>(new Blank(0f));
			screenSegmentStandard.AddInterpretter<StringDisplay>(StringDisplay.Quick(_locFile.Get("Display_SelectASubCategory", "Select a sub-category defining the primary usage of the blueprint")));
			// Same pattern as the type drop-down, applied to Usage.
			screenSegmentStandard.AddInterpretter<DropDown<FavouriteDesign, enumBlueprintUsage>>(new DropDown<FavouriteDesign, enumBlueprintUsage>(_focus.Favourite, DDM_Usage, (FavouriteDesign I, enumBlueprintUsage t) => I.Usage == t, delegate(FavouriteDesign I, enumBlueprintUsage t)
			{
				I.Usage = t;
			}));
			screenSegmentStandard.AddInterpretter<Blank>(new Blank(0f));
			// A table segment that holds the three action buttons.
			ScreenSegmentTable screenSegmentTable = consoleWindow.Screen.CreateTableSegment(3, 1);
			screenSegmentTable.SqueezeTable = false;
			Button remapButton = screenSegmentTable.AddInterpretter<Button>(Button.Quick(_locFile.Get("Button_RemapBlueprint", "Remap blueprint"), new ToolTip(_locFile.Get("Button_RemapBlueprint_Tip", "Change the file location of the blueprint this design loads from."), 200f), delegate
			{
				_focus.Remap();
			}));
			Button setDefaultButton = screenSegmentTable.AddInterpretter<Button>(Button.Quick(_locFile.Get("Button_DefaultDesignerSpawn", "Set as default designer spawn"), new ToolTip(_locFile.Get("Button_DefaultDesignerSpawn_Tip", "Make this design the default spawn in the designer from now on"), 200f), delegate
			{
				_focus.SetDefault();
			}));
			Button removeButton = screenSegmentTable.AddInterpretter<Button>(Button.Quick(_locFile.Get("Button_RemoveFromFavourites", "Remove from favourites"), new ToolTip(_locFile.Get("Button_RemoveFromFavourites_Tip", "Remove this design from your favourites selection. This will not remove the file from your computer"), 200f), delegate
			{
				// The window is closed after the removal because the favourite it edits has left
				// the selection.
				_focus.Remove();
				this.DeactivateGui(GuiDeactivateType.Code);
			}));
			screenSegmentTable.SpaceBelow = 20f;
			// Display functions read current state each time they are called. Remap and remove are
			// hidden when the instance's build bar rules are InstanceOnly, and set-default is
			// offered only for favourites whose file source is Player.
			remapButton.SetConditionalDisplayFunction(() => SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Header.CommonSettings.BuildBarRules != SeltaVel.Ftd.Planets.Instances.Headers.BuildBarRules.InstanceOnly);
			setDefaultButton.SetConditionalDisplayFunction(() => _focus.Favourite.FileSource == FavouriteDesignFileSource.Player);
			removeButton.SetConditionalDisplayFunction(() => SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Header.CommonSettings.BuildBarRules != SeltaVel.Ftd.Planets.Instances.Headers.BuildBarRules.InstanceOnly);
			return consoleWindow;
		}

		/// <summary>
		/// Runs the base handling first, then tells the editor the UI closed. The save predicate
		/// limits saving to the PlayerPreferencesDesignerFavourites module, which keeps the edits
		/// made in this window.
		/// </summary>
		public override void OnDeactivateGui()
		{
			base.OnDeactivateGui();
			_focus.UiClosed();
			ProfileManager.Instance.Save((IProfileModule t) => t.ModuleTypeSpecific == ModuleTypeSpecific.PlayerPreferencesDesignerFavourites);
		}

		/// <summary>
		/// The null initialisers are always replaced in the constructor.
		/// </summary>
		private readonly DropDownMenuAlt<SeltaVel.Ftd.Planets.Factions.Designs.enumBlueprintType> DDM_BlueprintType = null;

		private readonly DropDownMenuAlt<enumBlueprintUsage> DDM_Usage = null;

		/// <summary>
		/// Static, so every window shares one localisation file.
		/// </summary>
		public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("PlayerProfiles_BuildingBarStuff_FavouritesEditUi");
	}
}
