/*
 * A console tab that shows the blueprint tree browser from BlueprintCreate with one button below
 * it. The button's label is worked out live from the tree state: it names the selected blueprint,
 * or asks the user to pick one. Pressing the button hands off to
 * AcceptSelectionAndConfigureUpload, and the button fades out while nothing is selected.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New;

public class NewTab : SuperScreen<BlueprintCreate>
{
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

	static NewTab()
	{
		_locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Vehicles_NewTab");
	}

	public NewTab(ConsoleWindow window, BlueprintCreate focus)
		: base(window, focus)
	{
		Name = new Content(_locFile.Get("Section_New", "New"), new ToolTip(_locFile.Get("Section_New_Tip", "Create a new workshop item"), 200f));
	}

	public override void Build()
	{
		// The segment wraps the focus's own TreeSelector, so a pick made in this view is the same
		// selection the button reads.
		ScreenSegmentTreeViewPopUp screenSegmentTreeViewPopUp = AddSegment(new ScreenSegmentTreeViewPopUp(this, _focus.TreeSelector));
		screenSegmentTreeViewPopUp.SpaceAbove = 20f;
		screenSegmentTreeViewPopUp.SpaceBelow = 20f;
		ScreenSegmentStandardHorizontal buttonSegment = CreateStandardHorizontalSegment();
		buttonSegment.SpaceBelow = 30f;
		// The label is re-read from the tree. For example, with a blueprint named Frigate selected
		// it reads "Configure and upload Frigate". FadeOut uses the same HasSelection test, so the
		// button dims whenever the prompt text is showing.
		buttonSegment.AddInterpretter(new SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.SubjectiveButton<BlueprintCreate>(_focus, SeltaVel.Ui.Consoles.Getters.M.m((BlueprintCreate I) => I.TreeSelector.HasSelection ? _locFile.Format("Button_ConfigureAndUpload", "Configure and upload {0}", I.TreeSelector.CurrentData.Name) : _locFile.Get("Button_PickBlueprint", "Pick a blueprint to configure and upload")), null, null, delegate(BlueprintCreate I)
		{
			I.AcceptSelectionAndConfigureUpload();
		}))
			.FadeOut = SeltaVel.Ui.Consoles.Getters.M.m((BlueprintCreate I) => !I.TreeSelector.HasSelection);
	}
}
