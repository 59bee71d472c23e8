/*
 * Runs a video screen block that can show one of eight channels through a shared render texture,
 * material and audio source. BlockStart spawns the carried screen object, takes its AudioSource
 * and a material copy, creates the render texture and builds the eight Channel objects around
 * them. It must run before FinalOptionalInitialisationStage, which calls PostInit on each channel
 * and hooks change actions on VideoData so that edits to power, width, volume and channel reach
 * the player. Playback commands go through SyncAction, which sends them to other peers and also
 * runs them locally, and they act on the current channel only while the screen is on. StateChanged
 * registers the screen and its once-per-second camera checks with the construct, and Clear frees
 * the shared resources when the block is removed.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using System.IO;
using System.Linq;
using SeltaVel.Common.CarriedObjects;
using UnityEngine.Rendering;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Effects;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks;
using SeltaVel.Core;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Blocks.SubvehicleSpawning;

public class VideoBlock : Block, ICameraDisplayer
{
	/// <summary>
	/// Loaded once in the static constructor and shared by all screens for their tooltip text.
	/// </summary>
	public static ILocFile _locFile;
	static VideoBlock()
	{
		// Shared by every screen and read through TimeStep.
		_timeStep = 30f;
		_locFile = Loc.GetFile("Misc_VideoBlock");
	}
	/// <summary>
	/// Each prototype system gets its own id: 1 for the screen settings, 2 to 9 for the channels.
	/// </summary>
	public VideoData Data { get; set; } = new VideoData(1);
	public ChannelData Channel1 { get; set; } = new ChannelData(2);
	public ChannelData Channel2 { get; set; } = new ChannelData(3);
	public ChannelData Channel3 { get; set; } = new ChannelData(4);
	public ChannelData Channel4 { get; set; } = new ChannelData(5);
	public ChannelData Channel5 { get; set; } = new ChannelData(6);
	public ChannelData Channel6 { get; set; } = new ChannelData(7);
	public ChannelData Channel7 { get; set; } = new ChannelData(8);
	public ChannelData Channel8 { get; set; } = new ChannelData(9);
	public bool IsOn
	{
		get
		{
			// Needs both a living block and the saved switch, so a destroyed screen ignores
			// playback, volume and zoom commands.
			return (IsAlive && Data.IsOn.Us);
		}
	}
	public Channel CurrentChannel
	{
		get
		{
			// The enum value is used directly as the array index, the same mapping that
			// PreviousChannel and NextChannel use when they cast an index back to VideoChannel.
			if ((int)Data.Channel.Us > Channels.Length || (int)Data.Channel.Us < 0)
				return null;
			else
				return Channels[(int)Data.Channel.Us];
		}
	}
	public bool IsVolumeOn
	{
		get
		{
			return (Data.Volume.Us > 0.0f);
		}
	}
	public Vector3 worldDirection
	{
		get { return GameWorldForwards; }
	}
	public float MaxViewingDistance
	{
		// Grows with the screen: a 2 m wide screen can be seen up to 60 m away.
		get { return ScreenWidth * 30f; }
	}
	public float ScreenWidth
	{
		get { return Data.Width.Us; }
	}
	public float ScreenHeight
	{
		// Keeps a 16:9 shape: a 16 m wide screen is 9 m tall, and a 1 m wide one is 0.5625 m tall.
		get { return Data.Width.Us * 9f / 16f; }
	}
	public override void BlockStart()
	{
		base.BlockStart();

		IdSet.Name.AlterDefault("Unnamed VideoScreen");

		// Get the object carried by the blockVideoPlayer.
		_blockVideoPlayer = CarryThisWithUs(R_Blocks.VideoBlock.InstantiateACopy(GameWorldPosition, GameWorldRotation));
		_audioSource = _blockVideoPlayer.ObjectItself.GetComponent<AudioSource>();
		// Renderer.material returns a copy for this renderer, which is why Clear destroys
		// _videoMaterial itself; the carried object needs a child named VideoRendering with a
		// MeshRenderer.
		_videoMaterial = _blockVideoPlayer.ObjectItself.transform.Find("VideoRendering").GetComponent<MeshRenderer>().material;

		// Create a texture for the RenderTexture part of the rendering texture.
		_videoRenderTexture = new RenderTexture(512, 288, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
		_videoRenderTexture.Create();

		// Create 8 channels
		Channels[0] = new Channel(this, VideoChannel.Ch1, Channel1, _blockVideoPlayer, _audioSource, _videoMaterial, _videoRenderTexture);
		Channels[1] = new Channel(this, VideoChannel.Ch2, Channel2, _blockVideoPlayer, _audioSource, _videoMaterial, _videoRenderTexture);
		Channels[2] = new Channel(this, VideoChannel.Ch3, Channel3, _blockVideoPlayer, _audioSource, _videoMaterial, _videoRenderTexture);
		Channels[3] = new Channel(this, VideoChannel.Ch4, Channel4, _blockVideoPlayer, _audioSource, _videoMaterial, _videoRenderTexture);
		Channels[4] = new Channel(this, VideoChannel.Ch5, Channel5, _blockVideoPlayer, _audioSource, _videoMaterial, _videoRenderTexture);
		Channels[5] = new Channel(this, VideoChannel.Ch6, Channel6, _blockVideoPlayer, _audioSource, _videoMaterial, _videoRenderTexture);
		Channels[6] = new Channel(this, VideoChannel.Ch7, Channel7, _blockVideoPlayer, _audioSource, _videoMaterial, _videoRenderTexture);
		Channels[7] = new Channel(this, VideoChannel.Ch8, Channel8, _blockVideoPlayer, _audioSource, _videoMaterial, _videoRenderTexture);
	}

	public override void FinalOptionalInitialisationStage()
	{
		base.FinalOptionalInitialisationStage();

		// Runs after BlockStart has filled every slot of Channels.
		for (int i = 0; i < Channels.Length; i++)
		{
			Channels[i].PostInit();
		}

		// Register action callbacks
		Data.IsOn.SetChangeAction((newValue, oldValue, type) => { SetOnOff(newValue); }, true, false);
		Data.Width.SetChangeAction((newValue, oldValue, type) => { SetNewWidth(newValue); }, true, false);
		Data.Volume.SetChangeAction((newValue, oldValue, type) => { UpdateVolume(); }, true, false);
		Data.MaxVolumeDistance.SetChangeAction((newValue, oldValue, type) => { UpdateVolume(); }, true, false);
		Data.Channel.SetChangeAction((newValue, oldValue, type) => { SetNewChannel(newValue, oldValue); }, true, false);

		// Just for the drone
		GameEvents.UpdateEvent.RegWithEvent(TryRelinkToDrone);
	}

	/// <summary>
	/// While the current channel is a drone camera that isn't linked, counts update calls down and
	/// tries RelinkCamera when the count reaches zero, then resets the count to 60. With the start
	/// value of 6, the first try comes on the sixth update and the next one 60 updates later.
	/// </summary>
	protected void TryRelinkToDrone(ITimeStep dt)
	{
		if (IsOn)
		{
			if (!CurrentChannel.IsCameraConfigured && CurrentChannel.IsDroneCamera)
			{
				_nbFramesToRetryConnectToDrone--;
				if (_nbFramesToRetryConnectToDrone > 0)
				{
					return;
				}
				_nbFramesToRetryConnectToDrone = 60;
				CurrentChannel.RelinkCamera();
			}
		}
	}

	/// <summary>
	/// Called on permanent removal or when the construct is destroyed: clears each channel, frees
	/// the texture and the material copy, drops the update hook and disconnects any video
	/// controller still pointing at this screen.
	/// </summary>
	protected virtual void Clear()
	{
		for (int i = 0; i < Channels.Length; i++)
		{
			Channels[i].Clear();
		}

		ClearRenderTexture();

		UnityEngine.Object.Destroy(_videoMaterial);
		GameEvents.UpdateEvent.UnregWithEvent(TryRelinkToDrone);

		foreach (VideoController v in MainConstruct.iBlockTypeStorage.VideoControllerStore.Blocks)
		{
			if (v.ControlledScreen == this)
				v.Disconnect();
		}
	}

	/// <summary>
	/// Setting the field to null makes a second call do nothing.
	/// </summary>
	protected void ClearRenderTexture()
	{
		if (null != _videoRenderTexture)
		{
			_videoRenderTexture.DiscardContents();
			_videoRenderTexture.Release();
			UnityEngine.Object.Destroy(_videoRenderTexture);
			_videoRenderTexture = null;
		}
	}


	/// <summary>
	/// Returns world points at the screen's corners and centre at two local depths. For a 4 m
	/// screen the corners sit at ±2 m across and ±1.125 m up, at local z -0.52 or -1.1. Returns
	/// positive infinity when no construct exists.
	/// </summary>
	public Vector3 GetWorldPosition(VisibleCheckPositions localPosition)
	{
		if (!ConstructExists)
			return Vector3.positiveInfinity;

		switch (localPosition)
		{
			case VisibleCheckPositions.TopLeft:
				return LocalPointToGlobalPoint(new Vector3(-ScreenWidth / 2, ScreenHeight / 2, _offsetZ));

			case VisibleCheckPositions.TopRight:
				return LocalPointToGlobalPoint(new Vector3(ScreenWidth / 2, ScreenHeight / 2, _offsetZ));

			case VisibleCheckPositions.BottomLeft:
				return LocalPointToGlobalPoint(new Vector3(-ScreenWidth / 2, -ScreenHeight / 2, _offsetZ));

			case VisibleCheckPositions.BottomRight:
				return LocalPointToGlobalPoint(new Vector3(ScreenWidth / 2, -ScreenHeight / 2, _offsetZ));

			case VisibleCheckPositions.Center:
				return LocalPointToGlobalPoint(new Vector3(0, 0, _offsetZ));

			case VisibleCheckPositions.TopLeftFar:
				return LocalPointToGlobalPoint(new Vector3(-ScreenWidth / 2, ScreenHeight / 2, _farOffsetZ));

			case VisibleCheckPositions.TopRightFar:
				return LocalPointToGlobalPoint(new Vector3(ScreenWidth / 2, ScreenHeight / 2, _farOffsetZ));

			case VisibleCheckPositions.BottomLeftFar:
				return LocalPointToGlobalPoint(new Vector3(-ScreenWidth / 2, -ScreenHeight / 2, _farOffsetZ));

			case VisibleCheckPositions.BottomRightFar:
				return LocalPointToGlobalPoint(new Vector3(ScreenWidth / 2, -ScreenHeight / 2, _farOffsetZ));

			case VisibleCheckPositions.CenterFar:
				return LocalPointToGlobalPoint(new Vector3(0, 0, _farOffsetZ));

			// Any other position falls back to the near centre.
			default:
				return LocalPointToGlobalPoint(new Vector3(0, 0, _offsetZ));
		}
	}

	/// <summary>
	/// Passes the camera on to all eight channels.
	/// </summary>
	public void ForceDisconnect(ICameraBlock camera)
	{
		for (int i = 0; i < Channels.Length; i++)
		{
			Channels[i].ForceDisconnect(camera);
		}
	}
	/// <summary>
	/// Runs a received or local action; None, and any value outside the cases below, does nothing.
	/// </summary>
	protected void ExecuteAction(VideoAction actionToExecute)
	{
		switch (actionToExecute)
		{
			case VideoAction.Play:
				LocalPlay();
				break;
			case VideoAction.Pause:
				LocalPause();
				break;
			case VideoAction.Stop:
				LocalStop();
				break;
			case VideoAction.Rewind:
				LocalRewind();
				break;
			case VideoAction.FastForward:
				LocalFastForward();
				break;
			case VideoAction.Mute:
				LocalMute();
				break;
			case VideoAction.Unmute:
				LocalUnmute();
				break;
			case VideoAction.None:
				break;
		}
	}

	protected void SyncAction(VideoAction actionToSync)
	{
		// When neither flag is set, no request is sent and only the local call below runs.
		if (Net.IsServer || Net.IsClient)
			GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock(this, (int)actionToSync);	// Client or server, send the block syncronized request
		SyncroniseUpdate((int)actionToSync);	// Apply the action also locally, because it won't be received back from the server
	}

	/// <summary>
	/// The entry point for both the local call and the synced request; the int holds a VideoAction
	/// value.
	/// </summary>
	public override void SyncroniseUpdate(int i1)
	{
		ExecuteAction((VideoAction)i1);
	}
	/// <summary>
	/// Each public command goes through SyncAction, so every peer runs the same Local method.
	/// </summary>
	public void Play()
	{
		SyncAction(VideoAction.Play);
	}
	public void Pause()
	{
		SyncAction(VideoAction.Pause);
	}
	public void Stop()
	{
		SyncAction(VideoAction.Stop);
	}
	public void Rewind()
	{
		SyncAction(VideoAction.Rewind);
	}
	public void FastForward()
	{
		SyncAction(VideoAction.FastForward);
	}
	public void Mute()
	{
		SyncAction(VideoAction.Mute);
	}
	public void Unmute()
	{
		SyncAction(VideoAction.Unmute);
	}

	public void DecreaseVolume()
	{
		if (IsOn)
			Data.Volume.Us = Math.Min(Data.Volume.Max, Data.Volume.Us - 0.1f);
	}
	public void IncreaseVolume()
	{
		if (IsOn)
			Data.Volume.Us = Math.Max(Data.Volume.Min, Data.Volume.Us + 0.1f);
	}
	public void ZoomIn()
	{
		// Steps the shown camera's zoom up by 0.1, capped at its Max; ZoomOut mirrors this down to
		// Min. Both need a configured camera.
		if (IsOn && CurrentChannel.IsCameraConfigured)
			CurrentChannel.DisplayedCamera.Data.ZoomLevel.Us = Math.Min(CurrentChannel.DisplayedCamera.Data.ZoomLevel.Max, CurrentChannel.DisplayedCamera.Data.ZoomLevel.Us + 0.1f);
	}
	public void ZoomOut()
	{
		if (IsOn && CurrentChannel.IsCameraConfigured)
			CurrentChannel.DisplayedCamera.Data.ZoomLevel.Us = Math.Max(CurrentChannel.DisplayedCamera.Data.ZoomLevel.Min, CurrentChannel.DisplayedCamera.Data.ZoomLevel.Us - 0.1f);
	}

	/// <summary>
	/// The Local methods act on the current channel only while the screen is on.
	/// </summary>
	protected void LocalPlay()
	{
		if (IsOn)
			CurrentChannel.Play(false);
	}
	protected void LocalPause()
	{
		if (IsOn)
			CurrentChannel.Pause();
	}
	protected void LocalStop()
	{
		if (IsOn)
			CurrentChannel.Stop();
	}
	protected void LocalRewind()
	{
		if (IsOn)
			CurrentChannel.Rewind();
	}
	protected void LocalFastForward()
	{
		if (IsOn)
			CurrentChannel.FastForward();
	}
	protected void LocalMute()
	{
		// Reading Data.Volume into a float keeps the level so that LocalUnmute can restore it.
		_volumeWhenUnmute = Data.Volume;
		Data.Volume.Us = 0.0f;
	}
	protected void LocalUnmute()
	{
		// Restores the level only while the volume is still zero, so a volume set during mute is
		// kept.
		if (0.0f == Data.Volume.Us)
			Data.Volume.Us = _volumeWhenUnmute;
	}
	/// <summary>
	/// Walks backwards from the current channel with wrap-around and picks the first valid channel;
	/// if none is valid, the walk returns to the start and the channel stays as it is. From Ch1
	/// (index 0) it checks 7, 6 and so on down to 1. Setting Data.Channel fires SetNewChannel
	/// through its change action.
	/// </summary>
	public void PreviousChannel()
	{
		int start = (int)Data.Channel.Us;
		int current = start - 1;
		if (current < 0)
			current = Channels.Length - 1;
		while (current != start)
		{
			if (Channels[current].IsValid)
			{
				Data.Channel.Us = (VideoChannel)current;
				break;
			}

			current--;
			if (current < 0)
				current = Channels.Length - 1;
		}
	}
	/// <summary>
	/// The same walk going forwards: from index 7 it checks 0 up to 6.
	/// </summary>
	public void NextChannel()
	{
		int start = (int)Data.Channel.Us;
		int current = start + 1;
		if (current >= Channels.Length)
			current = 0;
		while (current != start)
		{
			if (Channels[current].IsValid)
			{
				Data.Channel.Us = (VideoChannel)current;
				break;
			}

			current++;
			if (current >= Channels.Length)
				current = 0;
		}
	}
	/// <summary>
	/// The old channel is paused, not stopped. While the screen is off nothing plays, and SetOnOff
	/// starts the current channel later.
	/// </summary>
	protected void SetNewChannel(VideoChannel newChannel, VideoChannel oldChannel)
	{
		if (IsOn)
		{
			// Subtracting Ch1 from oldChannel gives the array index of the channel being left.
			Channels[oldChannel - VideoChannel.Ch1].Pause();
			CurrentChannel.Play(false);
		}
	}
	/// <summary>
	/// Called by the IsOn change action: switching on plays the current channel, and switching off
	/// stops it.
	/// </summary>
	public void SetOnOff(bool newState)
	{
		if (newState)
			CurrentChannel.Play(false);
		else
			CurrentChannel.Stop();
	}
	public void SetNewWidth(float newWidth)
	{
		// Scales the height along with the width and leaves the depth at 1.
		_blockVideoPlayer.SetScale(new Vector3(newWidth, newWidth, 1));
	}
	protected void UpdateVolume()
	{
		// minDistance is where Unity's fall-off starts and maxDistance is where it ends. With 50
		// m, the sound is at full volume up to 50 m and fades out to 100 m.
		_audioSource.volume = Data.Volume;
		_audioSource.minDistance = Data.MaxVolumeDistance;
		_audioSource.maxDistance = Data.MaxVolumeDistance * 2f;
	}

	/// <summary>
	/// Clear runs on permanent removal. Gaining or losing the construct adds the screen to or
	/// removes it from the construct's store, together with each channel's once-per-second camera
	/// check.
	/// </summary>
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);

		if (change.IsPermanentlyRemovedOrConstructDestroyed)
		{
			Clear();
		}

		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.VideoScreenStore.Add(this);

			for (int i = 0; i < Channels.Length; i++)
			{
				int index = i;
				MainConstruct.SchedulerRestricted.RegisterFor1PerSecond(Channels[index].CheckCameraChanged);
			}
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.VideoScreenStore.Remove(this);

			for (int i = 0; i < Channels.Length; i++)
			{
				int index = i;
				MainConstruct.SchedulerRestricted.UnregisterFor1PerSecond(Channels[index].CheckCameraChanged);
			}
		}
	}

	/// <summary>
	/// Remembers whether a video was playing, so that unpausing resumes only what the pause
	/// stopped.
	/// </summary>
	public void OnGamePaused()
	{
		if (IsOn)
		{
			if (CurrentChannel.IsVideoPlaying)
			{
				CurrentChannel.Pause();
				_mustPlayWhenUnpaused = true;
			}
		}
	}

	public void OnGameUnPaused()
	{
		if (IsOn)
		{
			if (_mustPlayWhenUnpaused)
			{
				_mustPlayWhenUnpaused = false;
				CurrentChannel.Play(false);
			}
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);

		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Video Screen"), _locFile.Get("SpecialDescription", "Can display a video or a camera feed"));
		// The channel line appears only while the screen is on.
		if (Data.IsOn.Us)
			tip.Add(Position.Resources, _locFile.Format("Return_Displaying", "Displaying {0}", Data.Channel.Us));
		tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToConfig", "<Press <<Q>> to configure>"));
	}

	public override void Secondary(Transform T)
	{
		new VideoBlockUi(this).ActivateGui(GuiActivateType.Stack);
	}

	protected static float _timeStep;
	/// <summary>
	/// Local depths of the near and far check points used by GetWorldPosition.
	/// </summary>
	private const float _offsetZ = -0.52f;
	private const float _farOffsetZ = -1.1f;
	/// <summary>
	/// Fixed at eight slots, one per ChannelData property, filled in BlockStart.
	/// </summary>
	public Channel[] Channels = new Channel[8];
	protected ICarriedObjectReference _blockVideoPlayer = null;
	protected AudioSource _audioSource = null;
	protected Material _videoMaterial = null;
	protected RenderTexture _videoRenderTexture = null;
	protected bool _mustPlayWhenUnpaused = false;
	/// <summary>
	/// The level saved by LocalMute for LocalUnmute.
	/// </summary>
	protected float _volumeWhenUnmute = 0.0f;
	/// <summary>
	/// Update calls left before the next drone relink try; it starts at 6 and is reset to 60 after
	/// each try.
	/// </summary>
	protected int _nbFramesToRetryConnectToDrone = 6;

	public static float TimeStep
	{
		get
		{
			return _timeStep;
		}
	}
}

/// <summary>
/// Pairs a wireless camera with a subvehicle spawner; both fields start as null.
/// </summary>
public class FullCameraDesc
{
	public WirelessCamera TheCamera = null;
	public SubvehicleSpawner TheSpawner = null;

	public FullCameraDesc(WirelessCamera camera, SubvehicleSpawner spawner)
	{
		TheCamera = camera;
		TheSpawner = spawner;
	}
}
