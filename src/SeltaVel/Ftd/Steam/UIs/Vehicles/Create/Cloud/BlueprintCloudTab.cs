/*
 * Shows the Steam cloud storage allowance and lists the cloud files as toggles, so one file can be
 * picked and deleted. While the tab is active it rebuilds itself on a timer, so the storage
 * figures and the file list follow changes. The selected file lives in _selectedFile. The toggles
 * write it, the delete button reads it and then clears it, and the button row is only shown while
 * that field is not null.
 */
using SeltaVel.Core;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Cloud;

public class BlueprintCloudTab : SuperScreen<SteamCloudFileInfo>
{
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

	/// <summary>
	/// Measures the time since the last periodic rebuild. It is reset each time a rebuild happens.
	/// </summary>
	private RealTime _timer = new();

	/// <summary>
	/// The single file currently picked. Null means no selection, which also hides the delete
	/// button row.
	/// </summary>
	private SeltaVel.Core.Types.NameAndSize _selectedFile;

	static BlueprintCloudTab()
	{
		_locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Vehicles_BlueprintCloudTab");
	}

	public BlueprintCloudTab(ConsoleWindow window, SteamCloudFileInfo focus)
		: base(window, focus)
	{
		Name = new Content(_locFile.Get("Section_Cloud", "Cloud"), new ToolTip(_locFile.Get("Section_Cloud_Tip", "View the files you have on your cloud, and delete them"), 200f));
	}

	public override void LateUpdateWhenActive()
	{
		// Once Since passes 1, the timer is reset before the rebuild so the next rebuild waits a
		// full interval again rather than firing on every later call.
		if (_timer.Since > 1f)
		{
			_timer.Now();
			RebuildScreenOnly();
		}
	}

	public override void Build()
	{
		CreateStandardSegment().AddInterpretter(SeltaVel.Ui.Consoles.Interpretters.Subjective.SubjectiveDisplay<SteamCloudFileInfo>.Quick(_focus, SeltaVel.Ui.Consoles.Getters.M.m((SteamCloudFileInfo I) => I.DescribeStorage()), _locFile.Get("Display_SteamRemoteStorageAllowance", "The Steam Remote Storage allowance and free space, in megabytes.")));
		CreateHeader(_locFile.Get("Header_CloudFiles", "Your cloud files"));
		ScreenSegmentTable table = CreateTableSegment(3, 100);
		foreach (SeltaVel.Core.Types.NameAndSize cloudFile in _focus.CloudFiles)
		{
			// Switching a toggle on stores its file and switching it off stores null. Since there
			// is only one field, picking a file replaces any earlier pick and the table acts as a
			// single choice. A toggle shows as on only when it holds the very same object as
			// _selectedFile.
			table.AddInterpretter(new SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices.SubjectiveToggle<SeltaVel.Core.Types.NameAndSize>(cloudFile, SeltaVel.Ui.Consoles.Getters.M.m((SeltaVel.Core.Types.NameAndSize I) => I.ToString()), null, delegate(SeltaVel.Core.Types.NameAndSize I, bool b)
			{
				_selectedFile = (b ? I : null);
			}, null, (SeltaVel.Core.Types.NameAndSize I) => ReferenceEquals(_selectedFile, I)));
		}
		CreateSpace();
		ScreenSegmentStandardHorizontal buttons = CreateStandardHorizontalSegment();
		buttons.SpaceBelow = 30f;
		buttons.AddInterpretter(SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.SubjectiveButton<SteamCloudFileInfo>.Quick(_focus, _locFile.Get("Button_DeleteFile", "Delete file"), new ToolTip(_locFile.Get("Button_DeleteFile_Tip", "Delete this file off the cloud. As far as I am aware there is no need to keep any of these files on the Cloud."), 200f), delegate(SteamCloudFileInfo I)
		{
			// The delete uses the selection before it is cleared, and the rebuild request makes
			// the deleted file drop out of the list.
			I.DeleteFile(_selectedFile);
			TriggerScreenRebuild();
			_selectedFile = null;
		}));
		// The delete button can only be pressed while a file is selected.
		buttons.SetConditionalDisplay(() => _selectedFile != null);
	}
}
