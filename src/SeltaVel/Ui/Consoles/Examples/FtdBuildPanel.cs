/*
 * Builds the build-mode options tab by handing each setting of the MBuild_Ftd focus to OptionRows.
 * OptionRows looks the property up by name through reflection and adds a row that reads and writes
 * it on that object. Rows appear in the order of the calls, under the header created just before
 * them, so moving a call moves its row. A name that is not a public property with both a getter
 * and a setter throws an ArgumentException as soon as Build runs.
 */
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Examples
{
	/// <summary>
	/// Options tab for build mode: how blocks are placed and which build tools the HUD shows.
	/// </summary>
	public class FtdBuildPanel : SuperScreen<MBuild_Ftd>
	{
		public FtdBuildPanel(ConsoleWindow window, MBuild_Ftd focus) : base(window, focus)
		{
			Name = new Content("Build", new ToolTip("Options for build mode.", 200f));
		}

		public override void Build()
		{
			CreateHeader("Placing blocks", new ToolTip("How the build marker and mouse buttons behave.", 200f));
			OptionRows.Toggle(this, _focus, nameof(MBuild_Ftd.SimpleBuildMode), "Simple build mode: the movement keys move the build marker rather than the camera.");
			OptionRows.Choice(this, _focus, nameof(MBuild_Ftd.BuildMarkerControlMode), "How the build marker follows the mouse.");
			OptionRows.Choice(this, _focus, nameof(MBuild_Ftd.BuildMouseButtons), "What the left and right mouse buttons do in build mode.");
			// The bar is clamped between 0.05 and 2 seconds and moves in steps of 0.05, so a delay
			// of zero cannot be chosen from this row.
			OptionRows.Number(this, _focus, nameof(MBuild_Ftd.HoldToBuildSpeed), 0.05f, 2f, 0.05f, "Seconds between blocks placed while a mouse button is held.");
			OptionRows.Toggle(this, _focus, nameof(MBuild_Ftd.DisplayMarkerPosition), "Show the build marker's position on the vehicle.");
			OptionRows.Toggle(this, _focus, nameof(MBuild_Ftd.FreezeDisablePumps), "Freezing a vehicle also turns off its pumps.");
			OptionRows.Choice(this, _focus, nameof(MBuild_Ftd.DisplayedComplexity), "How many of the build tools and details are shown.");

			CreateHeader("Build tools shown", new ToolTip("Which tools have buttons on the build HUD.", 200f));
			OptionRows.Toggle(this, _focus, nameof(MBuild_Ftd.ShowCopyPaste), "Show the copy and paste tools.");
			OptionRows.Toggle(this, _focus, nameof(MBuild_Ftd.ShowCutAways), "Show the cutaway tool.");
			OptionRows.Toggle(this, _focus, nameof(MBuild_Ftd.ShowErase), "Show the erase tool.");
			OptionRows.Toggle(this, _focus, nameof(MBuild_Ftd.ShowForceVisualisations), "Show the force visualisation tool.");
			OptionRows.Toggle(this, _focus, nameof(MBuild_Ftd.ShowRename), "Show the rename tool.");
			OptionRows.Toggle(this, _focus, nameof(MBuild_Ftd.ShowUndoRedo), "Show the undo and redo tools.");
		}
	}
}
