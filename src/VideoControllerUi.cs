/*
 * Builds the configuration window of a video controller, where the user picks which video screen
 * of the same construct it drives. The constructor turns the construct's screen store into
 * drop-down entries, with a None entry first that carries no screen. BuildInterface then lays out
 * one labelled row holding that drop-down, tied to the controller.
 */
using System.Collections.Generic;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Layouts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using UnityEngine;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class VideoControllerUi : ConsoleUi<VideoController>
{
	public static ILocFile _locFile;
	static VideoControllerUi()
	{
		_locFile = Loc.GetFile("Blocks_VideoControllerUI");
	}

	public VideoControllerUi(VideoController focus) : base(focus)
	{
		_videoScreenDropDownMenus = new DropDownMenuAlt<VideoBlock>(TextAnchor.MiddleCenter);

		_allVideoScreenItems.Clear();

		DropDownMenuAltItem<VideoBlock> item = new DropDownMenuAltItem<VideoBlock>();
		item.Name = _locFile.Get("DropDown_None", "None");
		item.ObjectForAction = null;
		item.ToolTip = _locFile.Get("DropDown_None_Tip", "Not connected");

		_allVideoScreenItems.Add(item);

		// The list is filled once here, so screens added to the construct later appear only in a
		// newly built window.
		foreach (VideoBlock i in _focus.MainConstruct.iBlockTypeStorage.VideoScreenStore.Blocks)
		{
			item = new DropDownMenuAltItem<VideoBlock>();
			item.Name = i.IdSet.Name;
			item.ObjectForAction = i;
			item.ToolTip = _locFile.Get("DropDown_Name_Tip", "Control this video screen");

			_allVideoScreenItems.Add(item);
		}

		_videoScreenDropDownMenus.SetItems(_allVideoScreenItems.ToArray());
	}

	protected DropDownMenuAlt<VideoBlock> _videoScreenDropDownMenus = null;
	protected List<DropDownMenuAltItem<VideoBlock>> _allVideoScreenItems = new List<DropDownMenuAltItem<VideoBlock>>();

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		float border = 0.01f;
		ConsoleWindow win = base.NewWindow(0, "Video Controller Configuration", new StandardFractional(border, border, 0.5f, 0.95f));
		win.DisplayTextPrompt = false;

		ScreenSegmentStandard s = win.Screen.CreateStandardSegment();

		ScreenSegmentTable t = win.Screen.CreateTableSegment(2, 1);
		t.SqueezeTable = false;

		t.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_SelectVideoScreen", "Select video screen:")));

		// The first lambda marks as selected the entry whose screen equals ControlledScreen; the
		// second passes the chosen screen to SetVideoScreen.
		t.AddInterpretter(new DropDown<VideoController, VideoBlock>(_focus, _videoScreenDropDownMenus,
		   (VideoController I, VideoBlock i) => { return I.ControlledScreen == i; },
		   (VideoController I, VideoBlock i) => { I.SetVideoScreen(i); }));

		return win;
	}
}
