/*
 * A console tab listing the ScreenshotSelector's screenshots as toggles so one can be chosen as
 * the preview image. Hovering over a toggle asks the selector to load that screenshot, and the
 * tooltip shows the image once Image is set. Clicking passes the screenshot to SelectMe and closes
 * the window. Deactivating the tab tells the selector through Deactivated.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots;

public class ScreenshotSelectorTab : SuperScreen<ScreenshotSelector>
{
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

	static ScreenshotSelectorTab()
	{
		_locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Vehicles_ScreenshotSelectorTab");
	}

	public ScreenshotSelectorTab(ConsoleWindow window, ScreenshotSelector focus)
		: base(window, focus)
	{
	}

	public override void OnDeactivateGui()
	{
		// The selector is told first, before the base deactivation runs.
		_focus.Deactivated();
		base.OnDeactivateGui();
	}

	public override void Build()
	{
		CreateStandardSegment().AddInterpretter(SeltaVel.Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Format("Display_ScreenShotsDirectory", "You must supply a preview image file with your upload. Select it from your screen shots directory (<i>{0}</i>).", SeltaVel.Core.Constants.Get.ProfilePaths.ScreenshotDir().ToString())));
		ScreenSegmentTable table = CreateTableSegment(3, 50);
		table.SqueezeTable = true;
		foreach (Screenshot screenshot in _focus.Screenshots)
		{
			// The tooltip is built fresh on each read. The image is added last and only when it is
			// not null, capped at 600 on its larger side, so a screenshot that has not loaded yet
			// shows text only.
			SubjectiveToggle<Screenshot> toggle = table.AddInterpretter(new SubjectiveToggle<Screenshot>(screenshot, SeltaVel.Ui.Consoles.Getters.M.m((Screenshot I) => I.FilenameNoExtension), SeltaVel.Ui.Consoles.Getters.M.m((Screenshot I) =>
			{
				ProTip tip = new ProTip();
				tip.Add(_locFile.Get("Toggle_SelectThisScreenshot", "Select this screenshot"));
				if (I.Image != null)
				{
					tip.Add(ProTipSegment_Texture.CreateWithMaxDimension(I.Image, 600f), Position.Last);
				}
				return (IToolTip)tip;
			}), delegate(Screenshot I, bool b)
			{
				_focus.SelectMe(I);
				Window.CloseWindow();
			}, null, (Screenshot I) => false));
			// Images load on demand as the pointer passes over each entry.
			toggle.MouseOverFunction = (Screenshot I) => _focus.LoadInScreenshot(I);
		}
	}
}
