/*
 * Builds a remote control for one video screen block. Init scans the item's sub-objects, turns
 * each one whose description carries the button-name tag into a button bound to a screen action,
 * and keeps the recognised ones in dedicated fields. The target screen is stored as a Vector4i
 * location in Data.VideoScreen: its change handler resolves that location to a VideoBlock through
 * FindVideoScreen, and SetVideoScreen writes a chosen screen's location back. Once the block is
 * available to its construct, RunUpdate runs on every pre-pre-update event and rebuilds which
 * buttons are enabled from the screen's current state.
 */
using System;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Types.Helpful;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

public class VideoController : ButtonsController<VideoControllerButton>
{
    /// <summary>
    /// Package collection that RemoveExtraPackages trims so it never holds more entries than there
    /// are built buttons.
    /// </summary>
    public AllAcbControllerButtonData Buttons { get; set; } = new AllAcbControllerButtonData();

	public VideoBlock ControlledScreen
	{
		get { return _controlledScreen; }
	}

	/// <summary>
	/// True only when a screen reference is held and that block still reports alive; a dead block
	/// left in _controlledScreen leaves every button disabled and makes every action do nothing.
	/// </summary>
	public bool IsControllingScreen
	{
		get
		{
			return (null != ControlledScreen && ControlledScreen.IsAlive);
		}
	}

    protected override void Init()
	{
		// Runs once, before any ButtonShape.GetShape call in the loop below.
		ButtonShape.Init(false);

		for (int i = 0; i < item.SubObjects.SubObjectCount; i++)
		{
			SubObjectReference subObjectRef = item.SubObjects.SubObjects[i];

			bool found;

			ObjectDefinition objData = Configured.i.Objects.Find(subObjectRef.ObjectReference.Reference, out found);

			// A sub-object whose reference is not found among the configured objects is skipped
			// and gets no button index.
			if (!found)
			{
				continue;
			}

			string name;

            // Only sub-objects whose description yields data for BUTTON_NAME_TAG become buttons;
            // an empty value is named from the current count, so with three buttons already built
            // it becomes "Button 3".
            if (Strings.ExtractData(objData.Description.ToString(), out name, BUTTON_NAME_TAG))
            {
                if (string.IsNullOrEmpty(name))
                    name = "Button " + _allButtons.Count;

                // The carried object is keyed by the sub-object index i, but the button index is
                // _allButtons.Count; they differ once any earlier sub-object was skipped, so
                // sub-object 4 can become button 2.
                ICarriedObjectReference carried = CarryThisWithUs(i);
                
                ButtonShape shape = ButtonShape.GetShape(objData);

                VideoControllerButton btn = null;

                // Names match exactly and case-sensitively. A known name picks the action and
                // fills the field that ConfigureButtons enables; if two sub-objects share a name,
                // the field keeps the later button while both stay in _allButtons.
                switch (name)
                {
                    case "Play":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, Play);
                        _playBtn = btn;
                        break;
                    case "Pause":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, Pause);
                        _pauseBtn = btn;
                        break;
                    case "Mute":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, Mute);
                        _muteBtn = btn;
                        break;
                    case "Unmute":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, Unmute);
                        _unmuteBtn = btn;
                        break;
                    case "Stop":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, Stop);
                        _stopBtn = btn;
                        break;
                    case "Fast Forward":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, FastForward);
                        _fastForwardBtn = btn;
                        break;
                    case "Rewind":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, Rewind);
                        _rewindBtn = btn;
                        break;
                    case "Channel+":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, NextChannel);
                        _nextChannelBtn = btn;
                        break;
                    case "Channel-":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, PreviousChannel);
                        _previousChannelBtn = btn;
                        break;
                    case "Volume+":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, IncreaseVolume);
                        _increaseVolumeBtn = btn;
                        break;
                    case "Volume-":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, DecreaseVolume);
                        _decreaseVolumeBtn = btn;
                        break;
                    case "Zoom+":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, ZoomIn);
                        _unzoomBtn = btn;
                        break;
                    case "Zoom-":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, ZoomOut);
                        _zoomBtn = btn;
                        break;
                    case "On":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, TurnOn);
                        _turnOnBtn = btn;
                        break;
                    case "Off":
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, TurnOff);
                        _turnOffBtn = btn;
                        break;
                    // An unknown name still becomes a button, but with no action and no named
                    // field, so ConfigureButtons disables it every tick and never enables it.
                    default:
                        btn = new VideoControllerButton();
                        btn.Init(carried, _allButtons.Count, this, name, shape, null);
                        AdvLogger.LogWarning("'" + name + "' is an unknown button for the 'VideoController'", LogOptions.OnlyLogOnce);
                        break;

                }

                // Runs after the switch so every branch, default included, gets its name and
                // colour; the button is appended last, so its list position equals the index it
                // was given.
                carried.SetName(name);
                ConfigureColor(btn, objData.Description.ToString());
                _allButtons.Add(btn);

            }
        }

		// The handler ignores the old value and the change type and passes only the new location
		// to FindVideoScreen.
		Data.VideoScreen.SetChangeAction((newValue, oldValue, type) => FindVideoScreen(newValue), true, false);
	}

	/// <summary>
	/// A location is treated as valid when x is below InvalidBlock.x. A w of 0 or more selects a
	/// sub-construct by index, and a negative w selects the main construct. So (2,0,5,-1) looks up
	/// local position (2,0,5) on the main construct, and (2,0,5,3) looks it up on sub-construct 3
	/// when at least four exist. An invalid location, an out-of-range index or a null sub-construct
	/// leaves the current screen unchanged. A block that is not a VideoBlock sets it to null.
	/// </summary>
	public void FindVideoScreen(Vector4i location)
	{
		if (location.x < Vector4i.InvalidBlock.x)
		{
            if (location.w >= 0)
            {
                SubConstruct subConst = null;

                if (location.w < MainConstruct.AllSubConstructsPerIndex.Count)
                    subConst = MainConstruct.AllSubConstructsPerIndex[location.w];

                if (subConst != null)
                    _controlledScreen = subConst.AllBasicsRestricted.GetBlockViaLocalPosition(location.x, location.y, location.z) as VideoBlock;
            }
            else
            {
                _controlledScreen = MainConstruct.AllBasicsRestricted.GetBlockViaLocalPosition(location.x, location.y, location.z) as VideoBlock;
            }
        }
	}

	/// <summary>
	/// Reassigning the same screen returns early. The location is written only when the new screen
	/// is alive, with w set to the persistent sub-construct index or -1, the form FindVideoScreen
	/// reads. Passing null or a dead block clears the reference but keeps the old stored location.
	/// </summary>
	public void SetVideoScreen(VideoBlock videoScreen)
	{
		if (ControlledScreen == videoScreen) return;

		_controlledScreen = videoScreen;

		if (IsControllingScreen)
			Data.VideoScreen.Us = new Vector4i(ControlledScreen.LocalPosition.x,
											   ControlledScreen.LocalPosition.y,
											   ControlledScreen.LocalPosition.z,
											   (ControlledScreen.IsOnSubConstructable)
											          ? ControlledScreen.GetSubConstruct().PersistentSubConstructIndex
											          : -1);
	}

	/// <summary>
	/// Registered and unregistered in StateChanged, so it runs only while the block belongs to a
	/// construct.
	/// </summary>
	protected void RunUpdate(ITimeStep dt)
	{
		ConfigureButtons();
	}

	/// <summary>
	/// Disabling everything first means any button not re-enabled below stays off. An off screen
	/// offers only On. An on screen offers Off and both channel buttons. Video and Youtube channels
	/// add stop, seek and volume buttons, Mute or Unmute depending on IsVolumeOn, and Pause while
	/// playing or Play otherwise. Camera channels add both zoom buttons, but only when the camera
	/// is configured. Any other channel type gets nothing beyond power and channel buttons.
	/// </summary>
	protected void ConfigureButtons()
	{
		DisableAllButtons();

		if (IsControllingScreen)
		{
			if (ControlledScreen.IsOn)
			{
				// The null-conditional calls let a controller built without a given button skip
				// it.
				_turnOffBtn?.Enable();
				_nextChannelBtn?.Enable();
				_previousChannelBtn?.Enable();

				switch (ControlledScreen.CurrentChannel.Data.Type.Us)
				{
					case ChannelType.Youtube:
					case ChannelType.Video:

						_stopBtn?.Enable();
						_rewindBtn?.Enable();
						_fastForwardBtn?.Enable();
						_decreaseVolumeBtn?.Enable();
						_increaseVolumeBtn?.Enable();
				
						if (ControlledScreen.IsVolumeOn)
							_muteBtn?.Enable();
						else
							_unmuteBtn?.Enable();

						if (ControlledScreen.CurrentChannel.IsVideoPlaying)
						{
							_pauseBtn?.Enable();
						}
						else
						{
							if (ControlledScreen.CurrentChannel.IsVideoConfigured)
							{
								_playBtn?.Enable();
							}
							else
							{
								 _playBtn?.Enable();
							}
						}

						break;
					case ChannelType.Camera:

						if (ControlledScreen.CurrentChannel.IsCameraConfigured)
						{
							_zoomBtn?.Enable();
							_unzoomBtn?.Enable();
						
						}
						break;
				}
				
			}
			else
			{
				_turnOnBtn?.Enable();
			}


		}
	}

	protected void DisableAllButtons()
	{
		for (int i = 0; i < _allButtons.Count; i++)
		{
			_allButtons[i].Disable();
		}
	}

	/// <summary>
	/// Every action below is a button callback that repeats the IsControllingScreen check, so a
	/// press with no live screen does nothing.
	/// </summary>
	protected void Play()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.Play();
		}
	}

	protected void Pause()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.Pause();
		}
	}

	protected void Stop()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.Stop();
		}
	}

	protected void Rewind()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.Rewind();
		}
	}

	protected void FastForward()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.FastForward();
		}
	}

	protected void Mute()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.Mute();
		}
	}

	protected void Unmute()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.Unmute();
		}
	}

	protected void NextChannel()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.NextChannel();
		}
	}

	protected void PreviousChannel()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.PreviousChannel();
		}
	}

	protected void IncreaseVolume()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.IncreaseVolume();
		}
	}

	protected void DecreaseVolume()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.DecreaseVolume();
		}
	}

	protected void ZoomIn()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.ZoomIn();
		}
	}

	protected void ZoomOut()
	{
		if (IsControllingScreen)
		{
			ControlledScreen.ZoomOut();
		}
	}

	protected void TurnOn()
	{
		// Power is switched by writing the screen's IsOn data value rather than by calling a
		// method on the screen.
		if (IsControllingScreen)
			ControlledScreen.Data.IsOn.Us = true;
	}

	protected void TurnOff()
	{
		if (IsControllingScreen)
			ControlledScreen.Data.IsOn.Us = false;
	}

	/// <summary>
	/// Removes packages from the end until the count is at most the number of buttons; with 7
	/// packages and 5 buttons it removes the entries at index 6, then 5. It never adds any.
	/// </summary>
	protected virtual void RemoveExtraPackages()
	{
		while (Buttons.Packages.Count > _allButtons.Count)
		{
			Buttons.RemovePackage(Buttons.Packages[Buttons.Packages.Count - 1]);
		}
	}


	/// <summary>
	/// Only the live reference is cleared; Data.VideoScreen keeps its location, so a later change
	/// to that value can reconnect through FindVideoScreen.
	/// </summary>
	public void Disconnect()
	{
		_controlledScreen = null;
	}

	/// <summary>
	/// The base handler runs first. Joining a construct adds this controller to the construct's
	/// store and starts per-tick updates; losing it undoes both in the same pairing, so RunUpdate
	/// stops firing.
	/// </summary>
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);

		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.VideoControllerStore.Add(this);
			
			GameEvents.PrePreUpdateEvent.RegWithEvent(RunUpdate);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.VideoControllerStore.Remove(this);

			GameEvents.PrePreUpdateEvent.UnregWithEvent(RunUpdate);
		}
	}

	protected override void DisplayUI()
	{
		(new VideoControllerUi(this)).ActivateGui(GuiActivateType.AddToOtherGuis);
	}

	#region internal data

	/// <summary>
	/// Holds VideoScreen, the stored location that Init watches and SetVideoScreen writes.
	/// </summary>
	public VideoControllerData Data { get; set; } = new VideoControllerData(1u);

	/// <summary>
	/// Set by FindVideoScreen, SetVideoScreen and Disconnect; it can still point at a block that is
	/// no longer alive.
	/// </summary>
	protected VideoBlock _controlledScreen = null;
	/// <summary>
	/// Each named button stays null unless Init finds a sub-object with the matching name.
	/// </summary>
	protected VideoControllerButton _playBtn = null;
	protected VideoControllerButton _pauseBtn = null;
	protected VideoControllerButton _stopBtn = null;
	protected VideoControllerButton _rewindBtn = null;
	protected VideoControllerButton _fastForwardBtn = null;
	protected VideoControllerButton _muteBtn = null;
	protected VideoControllerButton _unmuteBtn = null;
	protected VideoControllerButton _nextChannelBtn = null;
	protected VideoControllerButton _previousChannelBtn = null;
	protected VideoControllerButton _increaseVolumeBtn = null;
	protected VideoControllerButton _decreaseVolumeBtn = null;
	protected VideoControllerButton _zoomBtn = null;
	protected VideoControllerButton _unzoomBtn = null;
	protected VideoControllerButton _turnOnBtn = null;
	protected VideoControllerButton _turnOffBtn = null;

	#endregion
}
