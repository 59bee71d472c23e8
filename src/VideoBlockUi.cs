/*
 * Builds the configuration console for a VideoBlock. The constructor first fills a camera
 * drop-down from the wireless cameras on the block's own construct and on constructs attached to
 * its subvehicle spawners. BuildInterface then lays out segments whose visibility depends on
 * whether the block is on and on the current channel's type. Every control reads and writes
 * through lambdas that take the VideoBlock, so the window follows the block's live state. The
 * camera list is gathered once per instance, so cameras that appear later are not listed unless
 * CreateDropDownMenu runs again.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using static SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using System.Collections.Generic;
using SeltaVel.Localisation;

using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using System;
using UnityEngine;

using SeltaVel.Blocks.SubvehicleSpawning;

public class VideoBlockUi : ConsoleUi<VideoBlock>
{
	/// <summary>
	/// CreateDropDownMenu reads _focus, so it runs after base(focus). It also has to finish before
	/// BuildInterface, which hands _camerasDropDownMenus to the DropDown control near the end of
	/// the window.
	/// </summary>
	public VideoBlockUi(VideoBlock focus) : base(focus)
	{
		this.CreateDropDownMenu();
    }
    /// <summary>
    /// One localisation file is shared by all instances. Each Get or Format call passes a key plus
    /// the default English text, with placeholders such as {0} filled by Format.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Misc_VideoBlockUI");
    protected DropDownMenuAlt<FullCameraDesc> _camerasDropDownMenus = null;

    protected List<DropDownMenuAltItem<FullCameraDesc>> _allCameraItems = new List<DropDownMenuAltItem<FullCameraDesc>>();
    /// <summary>
    /// Items are added in a fixed order: the "None" entry, then this construct's cameras, then the
    /// cameras of each spawned construct, spawner by spawner. The list is cleared first so a
    /// repeated call does not duplicate entries.
    /// </summary>
    protected void CreateDropDownMenu()
	{
		this._camerasDropDownMenus = new DropDownMenuAlt<FullCameraDesc>(TextAnchor.MiddleCenter);
		this._allCameraItems.Clear();
		// Choosing this entry passes a FullCameraDesc with neither a camera nor a spawner to
		// SetCamera.
		DropDownMenuAltItem<FullCameraDesc> item = new DropDownMenuAltItem<FullCameraDesc>
		{
			Name = _locFile.Get("DropDown", "None"),
			ObjectForAction = new FullCameraDesc(null, null),
			ToolTip = _locFile.Get("DropDown_Tip", "Display nothing")
		};
		this._allCameraItems.Add(item);
		foreach (WirelessCamera wirelessCamera in this._focus.MainConstruct.iBlockTypeStorage.WirelessCameraStore.Blocks)
		{
			// Cameras on the block's own construct are paired with a null spawner. The spawner
			// slot is what separates them from cameras on a spawned construct.
			item = new DropDownMenuAltItem<FullCameraDesc>
			{
				Name = _locFile.Format("DropDown_Camera","Camera '{0}'", wirelessCamera.IdSet.Name),
				ObjectForAction = new FullCameraDesc(wirelessCamera, null),
				ToolTip = _locFile.Get("DropDown_Camera_Tip", "Display this camera")
			};
			this._allCameraItems.Add(item);
		}
		foreach (SubvehicleSpawner subvehicleSpawner in this._focus.MainConstruct.iBlockTypeStorage.SubvehicleSpawnerStore.Blocks)
		{
			// The null-conditional makes mainConstruct null when the spawner has no Force. Such
			// spawners, and those whose C is null, add no items.
			MainConstruct mainConstruct = subvehicleSpawner.Positioning.Force?.C;
			if (!(mainConstruct == null))
			{
				foreach (WirelessCamera wirelessCamera in mainConstruct.iBlockTypeStorage.WirelessCameraStore.Blocks)
				{
					// The camera is paired with the spawner it was found through, so the
					// description records which spawned construct it is on.
					item = new DropDownMenuAltItem<FullCameraDesc>
					{
						Name = _locFile.Format("DropDown_CameraOnDrone", "Camera '{0} ' on '{1}'", wirelessCamera.IdSet.Name, mainConstruct.GetName()),
						ObjectForAction = new FullCameraDesc(wirelessCamera, subvehicleSpawner),
						ToolTip = _locFile.Get("DropDown_CameraOnDrone_Tip", "Display this camera")
					};
					this._allCameraItems.Add(item);
				}
			}
		}
		// The menu receives an array copy of the list, so later changes to _allCameraItems do not
		// reach it until SetItems is called again.
		this._camerasDropDownMenus.SetItems(this._allCameraItems.ToArray());
	}

	protected override ConsoleWindow BuildInterface(string suggestedName = "")
	{
		// Labels map to channel indices cast to VideoChannel. With three channels the keys are "Ch
		// 1"→0, "Ch 2"→1 and "Ch 3"→2. Each label differs by its number, so Dictionary.Add never
		// meets a duplicate key.
		Dictionary<string, VideoChannel> channelOptions = new Dictionary<string, VideoChannel>();
		for (int channelIndex = 0; channelIndex < _focus.Channels.Length; channelIndex++) channelOptions.Add(_locFile.Get("String_Ch", "Ch ") + (channelIndex + 1).ToString(), (VideoChannel)channelIndex);

		float margin = 0.01f;
		ConsoleWindow consoleWindow = base.NewWindow(0, _locFile.Get("WindowTitle", "Video Block Configuration"), new StandardFractional(margin, margin, 0.5f, 0.95f));
		// The text prompt is turned off for this window.
		consoleWindow.DisplayTextPrompt = false;
		ScreenSegmentTable screenSegmentTable = consoleWindow.Screen.CreateTableSegment(2, 1);
		// The setter writes IsOn.Us, and the getter reads IsOn back through a bool cast, so the
		// toggle shows the stored value.
		screenSegmentTable.AddInterpretter(SubjectiveToggle<VideoBlock>.Quick(_focus, _locFile.Get("Button_OnOff", "Turn On/Off"), new ToolTip(_locFile.Get("Button_OnOff_Tip", "Turn the screen On/Off (will automatically play or stop the video)")), (VideoBlock I, bool b) => { I.Data.IsOn.Us = b; }, (VideoBlock I) => (bool)I.Data.IsOn));
		screenSegmentTable.AddInterpretter(Slider(_focus.Data, (VideoData t) => "Width"));
		ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(0);
		// The conditions are lambdas, so they read _focus each time they are evaluated rather than
		// once at build time. The segments that follow hide while the block is off.
		screenSegmentStandard.SetConditionalDisplay(() => _focus.IsOn);
		// The last two lambdas read the stored channel and compare enum values, which lets the
		// control find the option that is currently selected.
		screenSegmentStandard.AddInterpretter(new MultipleChoice<VideoBlock, VideoChannel>(_focus, M.m<VideoBlock>(_locFile.Get("Segment_Channel", "Channel:")), M.m<VideoBlock>(new ToolTip(_locFile.Get("Segment_Channel_Tip", "Select the channel you want to display on the screen"))), channelOptions, (VideoBlock I, VideoChannel t) => { I.Data.Channel.Us = t; }, delegate (VideoBlock I, VideoChannel t)
		{
			return _locFile.Format("Segment_Channel_Desc", "Display the {0} channel", t);
		}, (VideoBlock I) => (VideoChannel)I.Data.Channel, (VideoChannel t1, VideoChannel t2) => t1 == t2, new string[0]));
		Dictionary<string, ChannelType> channelTypeOptions = new Dictionary<string, ChannelType>
		{
			{
				_locFile.Get("Channel_Camera", "Camera"),
				ChannelType.Camera
			},
			{
				_locFile.Get("Channel_Youtube", "Youtube"),
				ChannelType.Youtube
			},
			{
				_locFile.Get("Channel_Video", "Video"),
				ChannelType.Video
			}
		};
		screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(0);
		screenSegmentStandard.SetConditionalDisplay(() => _focus.IsOn);
		// The type is written to CurrentChannel, so it applies to whichever channel is selected
		// when the change is made. Picking another channel above changes which type this control
		// shows.
		screenSegmentStandard.AddInterpretter(new MultipleChoice<VideoBlock, ChannelType>(_focus, M.m<VideoBlock>(_locFile.Get("Segment_ChannelType", "Channel type")), M.m<VideoBlock>(new ToolTip(_locFile.Get("Segment_ChannelType_Tip", "Select the type of the channel"))), channelTypeOptions, delegate (VideoBlock I, ChannelType t)
		{
			I.CurrentChannel.Data.Type.Us = t;
		}, delegate (VideoBlock I, ChannelType t)
		{
			return _locFile.Format("Segment_ChannelType_Desc", "Set channel type to {0}", t);
		}, (VideoBlock I) => (ChannelType)I.CurrentChannel.Data.Type, (ChannelType t1, ChannelType t2) => t1 == t2, new string[0]));
		screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(0);
		// The YouTube and Video segments both edit the same CurrentChannel.Data.Input field. A
		// channel has only one type, so at most one of them is visible, and switching the type
		// keeps the text already entered.
		screenSegmentStandard.SetConditionalDisplay(() => _focus.IsOn && _focus.CurrentChannel.Data.Type == ChannelType.Youtube);
		// Entered text is passed through unchanged by (string s) => s before the setter stores it
		// in Input.Us.
		screenSegmentStandard.AddInterpretter(new TextInput<VideoBlock>(_focus, M.m((VideoBlock I) => I.CurrentChannel.Data.Input), M.m((VideoBlock I) => _locFile.Get("Segment_Youtube_Url", "Youtube URL")), M.m(new ToolTip(_locFile.Get("Segment_Url_Tip", "The URL to the Youtube video (ex: https://www.youtube.com/watch?v=MpKGmKK4yjA&list=PLKM7XG0f0X0ikzSLKLx8bGAwNDMunu6bO&index=45&t=0s)"))), delegate (VideoBlock I, string s)
		{
			I.CurrentChannel.Data.Input.Us = s;
		}, null, (string s) => s, (VideoBlock I, string s) => null, new string[0]));
		screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(0);
		screenSegmentStandard.SetConditionalDisplay(() => _focus.IsOn && ChannelType.Video == (ChannelType)_focus.CurrentChannel.Data.Type);
		screenSegmentStandard.AddInterpretter(new TextInput<VideoBlock>(_focus, M.m((VideoBlock I) => I.CurrentChannel.Data.Input), M.m((VideoBlock I) => _locFile.Get("Segment_Url", "File URL")), M.m(new ToolTip(_locFile.Get("Segment_Youtube_Url_Tip", "The URL of the video file (ex: file://C:\\MyVideos\\Video.mp4)"))), delegate (VideoBlock I, string s)
		{
			I.CurrentChannel.Data.Input.Us = s;
		}, null, (string s) => s, (VideoBlock I, string s) => null, new string[0]));
		screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(0);
		// The volume sliders apply to both playable types and stay hidden for the Camera type.
		screenSegmentStandard.SetConditionalDisplay(() => _focus.IsOn && (_focus.CurrentChannel.Data.Type == ChannelType.Youtube || ChannelType.Video == (ChannelType)_focus.CurrentChannel.Data.Type));
		screenSegmentStandard.AddInterpretter(Slider(_focus.Data, (VideoData t) => "Volume"));
		screenSegmentStandard.AddInterpretter(Slider(_focus.Data, (VideoData t) => "MaxVolumeDistance"));
		// Five columns give one cell to each playback button. Each button calls the matching
		// method on the block directly.
		ScreenSegmentTable screenSegmentTable2 = consoleWindow.Screen.CreateTableSegment(5, 1);
		screenSegmentTable2.SetConditionalDisplay(() => _focus.IsOn && (_focus.CurrentChannel.Data.Type == ChannelType.Youtube || ChannelType.Video == (ChannelType)_focus.CurrentChannel.Data.Type));
		screenSegmentTable2.SqueezeTable = false;
		screenSegmentTable2.AddInterpretter(SubjectiveButton<VideoBlock>.Quick(_focus, _locFile.Get("Button_Play", "Play"), new ToolTip(_locFile.Get("Button_Play_Tip", "Play the video")), delegate (VideoBlock I)
		{
			I.Play();
		}));
		screenSegmentTable2.AddInterpretter(SubjectiveButton<VideoBlock>.Quick(_focus, _locFile.Get("Button_Pause", "Pause"), new ToolTip(_locFile.Get("Button_Pause_Tip", "Pause the video")), delegate (VideoBlock I)
		{
			I.Pause();
		}));
		screenSegmentTable2.AddInterpretter(SubjectiveButton<VideoBlock>.Quick(_focus, _locFile.Get("Button_Stop", "Stop"), new ToolTip(_locFile.Get("Button_Stop_Tip", "Stop the video")), delegate (VideoBlock I)
		{
			I.Stop();
		}));
		screenSegmentTable2.AddInterpretter(SubjectiveButton<VideoBlock>.Quick(_focus, _locFile.Get("Button_Rewind", "Rewind"), new ToolTip(_locFile.Get("Button_Rewind_Tip", "Rewind the video")), delegate (VideoBlock I)
		{
			I.Rewind();
		}));
		screenSegmentTable2.AddInterpretter(SubjectiveButton<VideoBlock>.Quick(_focus, _locFile.Get("Button_FastForward", "Fast forward"), new ToolTip(_locFile.Get("Button_FastForward_Tip", "Fast forward the video")), delegate (VideoBlock I)
		{
			I.FastForward();
		}));
		ScreenSegmentTable screenSegmentTable3 = consoleWindow.Screen.CreateTableSegment(2, 1);
		// The camera controls show only when the current channel's type is Camera.
		screenSegmentTable3.SetConditionalDisplay(() => _focus.IsOn && ChannelType.Camera == (ChannelType)_focus.CurrentChannel.Data.Type);
		screenSegmentTable3.SqueezeTable = false;
		screenSegmentTable3.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_SelectCamera", "Select camera:")));
		// The first lambda asks the current channel whether a given description is the camera it
		// shows, so the control can mark the selection. The second lambda applies a pick through
		// SetCamera.
		screenSegmentTable3.AddInterpretter(new global::SeltaVel.Ui.Consoles.Interpretters.Simple.DropDown<VideoBlock, FullCameraDesc>(_focus, this._camerasDropDownMenus, (VideoBlock I, FullCameraDesc i) => I.CurrentChannel.IsCamera(i), delegate (VideoBlock I, FullCameraDesc i)
		{
			I.CurrentChannel.SetCamera(i);
		}));
		screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(0);
		screenSegmentStandard.SetConditionalDisplay(() => _focus.IsOn && ChannelType.Camera == (ChannelType)_focus.CurrentChannel.Data.Type);
		// The inversion flag is stored per channel, so each channel keeps its own upside-down
		// setting.
		screenSegmentStandard.AddInterpretter(SubjectiveToggle<VideoBlock>.Quick(_focus, _locFile.Get("Toggle_DisplayUpsideDown", "Display upside down"), new ToolTip(_locFile.Get("Toggle_DisplayUpsideDown_Tip", "Display the image upside down")), (VideoBlock I, bool b) => { I.CurrentChannel.Data.IsInverted.Us = b; }, (VideoBlock I) => I.CurrentChannel.Data.IsInverted.Us));
		// The bar is clamped from 0.8 to 20 in steps of 0.1. It edits the zoom of the displayed
		// camera itself, so every channel showing that camera sees the change.
		screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBar<VideoBlock>.Quick(_focus, 0.8f, 20f, 0.1f, M.m(delegate (VideoBlock I)
		{
            // With no displayed camera the bar shows 1 instead of reading through a null
            // reference.
            return (Block)null == (Block)I.CurrentChannel.DisplayedCamera ? 1f : I.CurrentChannel.DisplayedCamera.Data.ZoomLevel;
		}), _locFile.Get("Bar_ZoomLevel", "Zoom level: {0}"), new Action<VideoBlock, float>(delegate (VideoBlock I, float f)
		{
			// With no displayed camera the new value is dropped, so the bar returns to 1 on its
			// next read.
			if(null != (Block)I.CurrentChannel.DisplayedCamera) I.CurrentChannel.DisplayedCamera.Data.ZoomLevel.Us = f;
        }), new ToolTip(_locFile.Get("Bar_ZoomLevel_Tip", "The zoom of the camera"))));

		return consoleWindow;
	}
}
