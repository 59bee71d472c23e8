/*
 * Lays out the tab from the focused block's DataPackets.Packages list: an add button at the top,
 * then for each package a header, three text inputs and a remove button. Each input reads and
 * writes its package's variable directly. Adding or removing an option calls TriggerScreenRebuild,
 * because the layout only reflects the list as it was when Build ran.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Tutorials
{
	/// <summary>
	/// Build-mode tab of the Spawn-o-matic for setting up what it offers: the image, blueprint
	/// and tooltip of each spawning option, plus adding and removing options.
	/// </summary>
	public class EditTab : SuperScreen<UsefulSpawnerBlock>
	{
		public EditTab(ConsoleWindow window, UsefulSpawnerBlock focus) : base(window, focus)
		{
			Name = new Content("Edit", new ToolTip("Change the spawning options of this Spawn-o-matic.", 200f));
		}

		public override void Build()
		{
			ScreenSegmentStandardHorizontal top = CreateStandardHorizontalSegment();
			top.AddInterpretter(Button.Quick("Add spawning option", new ToolTip("Adds an empty spawning option to the end of the list.", 200f), () =>
			{
				_focus.NewSpawningOption();
				TriggerScreenRebuild();
			}));

			for (int i = 0; i < _focus.DataPackets.Packages.Count; i++)
			{
				// The package is taken into a local on every pass, so each input and remove button
				// acts on its own package and not on whatever i holds when it is clicked.
				SpawnPackage package = _focus.DataPackets.Packages[i];
				// Numbering starts at 1 for display, so Packages[0] shows as Spawning option 1.
				// The header tip holds the description as it was at build time.
				CreateHeader("Spawning option " + (i + 1), new ToolTip(package.Description.Us, 300f));
				ScreenSegmentStandard segment = CreateStandardSegment();
				segment.AddInterpretter(new TextInput<SpawnPackage>(package,
					M.m<SpawnPackage>(p => p.ImageLink.Us),
					M.m<SpawnPackage>(p => "Image link"),
					M.m<SpawnPackage>(p => (IToolTip)new ToolTip("The hashtag or URL of the image to use in the interface.", 200f)),
					(p, text) => p.ImageLink.Us = text));
				segment.AddInterpretter(new TextInput<SpawnPackage>(package,
					M.m<SpawnPackage>(p => p.BlueprintSource.Us),
					M.m<SpawnPackage>(p => "Blueprint link"),
					M.m<SpawnPackage>(p => (IToolTip)new ToolTip("The file or URL of the blueprint to spawn.", 200f)),
					(p, text) => p.BlueprintSource.Us = text));
				segment.AddInterpretter(new TextInput<SpawnPackage>(package,
					M.m<SpawnPackage>(p => p.Description.Us),
					M.m<SpawnPackage>(p => "Description tooltip"),
					M.m<SpawnPackage>(p => (IToolTip)new ToolTip("The tip shown over the option's image.", 200f)),
					(p, text) => p.Description.Us = text));
				ScreenSegmentStandardHorizontal buttons = CreateStandardHorizontalSegment();
				buttons.AddInterpretter(Button.Quick("Remove this option", new ToolTip("Deletes this spawning option.", 200f), () =>
				{
					_focus.DataPackets.RemovePackage(package);
					// The rebuild renumbers the headers of the options that came after the removed
					// one.
					TriggerScreenRebuild();
				}));
			}
		}
	}
}
