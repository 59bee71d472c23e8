/*
 * Drives one video source on a block's screen, switching between a YouTube stream, a plain video
 * URL and a live wireless camera feed depending on the channel data's type. The constructor
 * connects both players to the shared audio source and video texture. PostInit must run
 * afterwards: it loads the camera and registers change actions on the data's inverted flag, input
 * and type, which then call Play or Pause. Play, Pause and Stop each dispatch on the current type.
 * Camera channels find a camera block from stored coordinates, possibly through a subvehicle
 * spawner, and cache those coordinates so CheckCameraChanged can detect edits.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Modding;
using UnityEngine;
using UnityEngine.Video;
using SeltaVel.Blocks.SubvehicleSpawning;

public class Channel
{
    /// <summary>
    /// Starts as an out-of-range value cast to the enum until the constructor assigns the real
    /// channel; IsActive compares it with the block's selected channel.
    /// </summary>
    protected VideoChannel _currentChannel = (VideoChannel)(-1);

    protected ChannelData _data = null;

    /// <summary>
    /// Copy of Data.Camera.Us taken at the last load or SetCamera; CheckCameraChanged reloads when
    /// the data no longer matches it.
    /// </summary>
    private Vector4i _cameraCoords = Vector4i.InvalidBlock;

    /// <summary>
    /// Copy of Data.Spawner.Us, kept in step with _cameraCoords for the same change check.
    /// </summary>
    public Vector4i _spawnerCoords = Vector4i.InvalidBlock;

    protected VideoBlock _containerBlock = null;

    protected YoutubePlayer _youtubePlayer = null;

    protected VideoPlayer _videoPlayer = null;

    protected RenderTexture _videoRenderTexture = null;

    /// <summary>
    /// Created on first YouTube use by CreateYoutubeRT and destroyed in Clear; the video texture,
    /// by contrast, is passed in and never released here.
    /// </summary>
    protected RenderTexture _youtubeRenderTexture = null;

    /// <summary>
    /// Comes from the camera's ActivateCameraRecording and is null whenever no camera is resolved.
    /// </summary>
    protected RenderTexture _cameraRenderTexture = null;

    protected ICarriedObjectReference _blockVideoPlayer = null;

    protected Material _videoMaterial = null;

    protected AudioSource _audioSource = null;

    protected WirelessCamera _displayedCamera = null;

    /// <summary>
    /// The "VideoRendering" child of the carried object; the sign of its y scale decides whether
    /// the picture is flipped.
    /// </summary>
    protected Transform _renderingObject = null;

    public bool IsValid
    {
        get
        {
            switch (Data.Type.Us)
            {
                case ChannelType.Youtube:
                    // YouTube and video channels count as valid for any non-empty input string;
                    // whether it is a usable URL is only checked in Play.
                    return !string.IsNullOrEmpty(((Var<string>)Data.Input).Us);

                case ChannelType.Video:
                    return !string.IsNullOrEmpty(((Var<string>)Data.Input).Us);

                case ChannelType.Camera:
                    // Camera validity depends on a resolved camera block, not on the stored
                    // coordinates.
                    return IsCameraConfigured;

                default:
                    return false;
            }
        }
    }

    public bool IsVideoPlaying
    {
        // Each side only reads the player that matches the type, so a camera channel is never
        // reported as playing.
        get { return ChannelType.Video == Data.Type.Us && _videoPlayer.isPlaying || ChannelType.Youtube == Data.Type.Us && _youtubePlayer.videoPlayer.isPlaying; }
    }

    public bool IsVideoConfigured
    {
        get { return ChannelType.Video == Data.Type.Us && _videoPlayer.isPrepared || ChannelType.Youtube == Data.Type.Us && _youtubePlayer.videoPlayer.isPrepared; }
    }

    public bool IsCameraConfigured
    {
        get { return null != _displayedCamera; }
    }

    public bool IsDroneCamera
    {
        get
        {
            // A coordinate with x below InvalidBlock.x counts as set; a set spawner means the
            // camera is looked up on a spawned subvehicle.
            return (ChannelType.Camera == Data.Type.Us && Data.Spawner.Us.x < Vector4i.InvalidBlock.x);
        }
    }

    public bool IsActive
    {
        get
        {
            // Play without forcePlay, Rewind and FastForward all return early unless the block is
            // on and tuned to this channel.
            return (_containerBlock.IsOn && _containerBlock.Data.Channel.Us == _currentChannel);
        }
    }

    [IgnoreVariable("Direct access to the channel's data")]
    public ChannelData Data
    {
        get { return _data; }
    }

    public WirelessCamera DisplayedCamera
    {
        get { return _displayedCamera; }
    }

    /// <summary>
    /// Seconds skipped by Rewind and FastForward, shared by every channel; 30 by default.
    /// </summary>
    public static float TimeStep
    {
        get { return _timeStep; }
    }

    public Channel(VideoBlock containerBlock, VideoChannel currentChannel, ChannelData associatedData,
        ICarriedObjectReference blockVideoPlayer, AudioSource audioSource, Material videoMaterial, RenderTexture videoRenderTexture)
    {
        _containerBlock = containerBlock;
        _currentChannel = currentChannel;
        _data = associatedData;
        _blockVideoPlayer = blockVideoPlayer;
        _audioSource = audioSource;
        _videoMaterial = videoMaterial;
        _videoRenderTexture = videoRenderTexture;
        _cameraRenderTexture = null;
        _renderingObject = _blockVideoPlayer.ObjectItself.transform.Find("VideoRendering");

        // Each channel instantiates its own copy of the player prefab under the carried object,
        // but all of them send sound to track 0 of the same audio source.
        var Channel = R_Blocks.VideoChannel.InstantiateACopy(blockVideoPlayer.ObjectItself.transform);
        _youtubePlayer = Channel.transform.Find("YoutubePlayer").GetComponent<YoutubePlayer>();
        _videoPlayer = Channel.transform.Find("VideoPlayer").GetComponent<VideoPlayer>();
        _youtubePlayer.videoPlayer.SetTargetAudioSource(0, _audioSource);
        // The YouTube player gets no target texture here; CreateYoutubeRT assigns one the first
        // time it is needed.
        _videoPlayer.targetTexture = _videoRenderTexture;
        _videoPlayer.SetTargetAudioSource(0, _audioSource);
    }

    public void PostInit()
    {
        LoadCamera();
        Data.IsInverted.SetChangeAction((bool newValue, bool oldValue, ChangeFunctionCallType change) => SetNewInverted(newValue), true);
        ((Var<string>)Data.Input).SetChangeAction((string newValue, string oldValue, ChangeFunctionCallType change) => SetNewInput(newValue), true);
        Data.Type.SetChangeAction((ChannelType newValue, ChannelType oldValue, ChangeFunctionCallType change) => SetNewType(newValue, oldValue), true);
        _youtubePlayer.OnVideoFinished.AddListener(OnVideoFinished);
        // YouTube channels are force-played once at startup and stopped straight away if this
        // channel is not active; other types wait for a later Play.
        if (ChannelType.Youtube == Data.Type.Us)
        {
            Play(true);
            if (!IsActive)
                Stop();
        }
    }

    public void Clear()
    {
        // For camera channels Stop already disconnects, so the following DisconnectCamera finds no
        // camera and does nothing.
        Stop();
        DisconnectCamera();

        if (null != _youtubeRenderTexture)
        {
            _youtubeRenderTexture.DiscardContents();
            _youtubeRenderTexture.Release();
            Object.Destroy(_youtubeRenderTexture);
            _youtubeRenderTexture = null;
        }
    }

    protected void CreateYoutubeRT()
    {
        if (null == _youtubeRenderTexture)
        {
            // 512x288 is a 16:9 ratio, with no depth buffer.
            _youtubeRenderTexture = new RenderTexture(512, 288, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
            _youtubeRenderTexture.Create();
            _youtubePlayer.videoPlayer.targetTexture = _youtubeRenderTexture;
        }
    }

    /// <summary>
    /// Points the shared material at the texture for the current type, so switching type changes
    /// what the screen shows.
    /// </summary>
    protected void SetRT()
    {
        switch (Data.Type.Us)
        {
            case ChannelType.Youtube:
                CreateYoutubeRT();
                _videoMaterial.mainTexture = _youtubeRenderTexture;
                break;

            case ChannelType.Video:
                _videoMaterial.mainTexture = _videoRenderTexture;
                break;

            case ChannelType.Camera:
                _videoMaterial.mainTexture = _cameraRenderTexture;
                break;
        }
    }

    protected void SetNewType(ChannelType newType, ChannelType oldType)
    {
        // The previous type's source is paused before Play starts the new one; if the channel is
        // inactive, Play returns and only the pause takes effect.
        Pause(oldType);
        Play();
    }

    protected void SetNewInput(string newInput)
    {
        Play();
    }

    protected void SetNewInverted(bool newState)
    {
        // Only the sign of y changes and Abs keeps its size, so repeated calls are stable: y = 2
        // becomes -2 when inverted, stays -2 on a second call, and returns to 2 when cleared.
        if (newState)
            _renderingObject.localScale = new Vector3(_renderingObject.localScale.x, -System.Math.Abs(_renderingObject.localScale.y), _renderingObject.localScale.z);
        else
            _renderingObject.localScale = new Vector3(_renderingObject.localScale.x, System.Math.Abs(_renderingObject.localScale.y), _renderingObject.localScale.z);
    }

    protected void ConnectCamera()
    {
        // Disconnecting first makes the previous camera stop recording for this block before
        // LoadCamera replaces it.
        DisconnectCamera();
        LoadCamera();
        if (IsCameraConfigured)
            _cameraRenderTexture = DisplayedCamera.ActivateCameraRecording(_containerBlock);
        else
            _cameraRenderTexture = null;
        // Video and YouTube playback force inversion off, so the stored flag is applied again here
        // for the camera feed.
        SetNewInverted(Data.IsInverted.Us);
    }

    public bool IsCamera(FullCameraDesc cameraDesc)
    {
        return ((Block)cameraDesc.TheCamera == (Block)DisplayedCamera);
    }

    public void RelinkCamera()
    {
        if (ChannelType.Camera == Data.Type.Us)
            Play();
    }

    protected void LoadCamera()
    {
        _cameraCoords = Data.Camera.Us;
        _spawnerCoords = Data.Spawner.Us;
        // Cleared without StopRecording, so callers that might hold a recording camera disconnect
        // before calling this.
        _displayedCamera = null;
        if (Data.Camera.Us.x < Vector4i.InvalidBlock.x)
        {
            IMainConstructBlock mainConstruct = _containerBlock.MainConstruct;
            SubConstruct subConstruct = null;
            // With a spawner set, the spawner block is looked up on the subconstruct with index w,
            // or on the main construct when w is out of range such as -1. The construct that
            // spawner produced then becomes the root for the camera search.
            if (Data.Spawner.Us.x < Vector4i.InvalidBlock.x)
            {
                mainConstruct = null;
                if (Data.Spawner.Us.w >= 0 && Data.Spawner.Us.w < _containerBlock.MainConstruct.AllSubConstructsPerIndex.Count)
                    subConstruct = _containerBlock.MainConstruct.AllSubConstructsPerIndex[Data.Spawner.Us.w];
                SubvehicleSpawner subvehicleSpawner = null;
                if (subConstruct != null)
                    subvehicleSpawner = subConstruct.AllBasicsRestricted.GetBlockViaLocalPosition(Data.Spawner.Us.x, Data.Spawner.Us.y, Data.Spawner.Us.z) as SubvehicleSpawner;
                else
                    subvehicleSpawner = _containerBlock.MainConstruct.AllBasicsRestricted.GetBlockViaLocalPosition(Data.Spawner.Us.x, Data.Spawner.Us.y, Data.Spawner.Us.z) as SubvehicleSpawner;
                if (null != subvehicleSpawner)
                    mainConstruct = subvehicleSpawner.Positioning.Force?.C;
            }
            // The spawner is missing or has spawned nothing, so the camera stays null.
            if (mainConstruct == null) return;
            if (Data.Camera.Us.x < Vector4i.InvalidBlock.x)
            {
                if (Data.Camera.Us.w >= 0 && Data.Camera.Us.w < mainConstruct.AllSubConstructsPerIndex.Count)
                    subConstruct = mainConstruct.AllSubConstructsPerIndex[Data.Camera.Us.w];
                WirelessCamera mainCamera = null;
                if (subConstruct != null)
                    mainCamera = subConstruct.AllBasicsRestricted.GetBlockViaLocalPosition(Data.Camera.Us.x, Data.Camera.Us.y, Data.Camera.Us.z) as WirelessCamera;
                else
                    mainCamera = mainConstruct.AllBasicsRestricted.GetBlockViaLocalPosition(Data.Camera.Us.x, Data.Camera.Us.y, Data.Camera.Us.z) as WirelessCamera;
                // SetNewCamera ignores the result unless the type is Camera.
                SetNewCamera(mainCamera);
            }
            else
            {
                SetNewCamera(null);
            }
        }
    }

    public void CheckCameraChanged(ISectorTimeStep timeStep)
    {
        // Nothing is reloaded once the container block is gone or destroyed.
        if (null == _containerBlock || !_containerBlock.IsAlive)
            return;

        if (Data.Camera.Us != _cameraCoords || Data.Spawner.Us != _spawnerCoords)
        {
            LoadCamera();
            Play();
        }
    }

    public void SetCamera(FullCameraDesc cameraDesc)
    {
        SetNewCamera(cameraDesc.TheCamera);
        if (IsCameraConfigured)
        {
            // w holds the persistent subconstruct index, or -1 for a camera on the main construct;
            // LoadCamera treats -1 as out of range and searches the construct itself.
            Data.Camera.Us = new Vector4i(DisplayedCamera.LocalPosition.x, DisplayedCamera.LocalPosition.y, DisplayedCamera.LocalPosition.z, DisplayedCamera.IsOnSubConstructable ? DisplayedCamera.GetSubConstruct().PersistentSubConstructIndex : -1);
            // The caches are updated together with the data so CheckCameraChanged does not reload
            // the camera just set.
            _cameraCoords = Data.Camera.Us;
            if (null != cameraDesc.TheSpawner)
                Data.Spawner.Us = new Vector4i(cameraDesc.TheSpawner.LocalPosition.x, cameraDesc.TheSpawner.LocalPosition.y, cameraDesc.TheSpawner.LocalPosition.z, cameraDesc.TheSpawner.IsOnSubConstructable ? cameraDesc.TheSpawner.GetSubConstruct().PersistentSubConstructIndex : -1);
            else
                Data.Spawner.Us = Vector4i.InvalidBlock;
            _spawnerCoords = Data.Spawner.Us;
        }
        else
        {
            // With no camera, both coordinates go back to InvalidBlock, which LoadCamera treats as
            // unset.
            Data.Camera.Us = Vector4i.InvalidBlock;
            _cameraCoords = Data.Camera.Us;
            Data.Spawner.Us = Vector4i.InvalidBlock;
            _spawnerCoords = Data.Spawner.Us;
        }
        // For camera channels, Play runs ConnectCamera, which reloads from the coordinates just
        // stored.
        Play();
    }

    protected void SetNewCamera(WirelessCamera newCamera)
    {
        // Non-camera channels ignore camera assignments, so _displayedCamera stays null for them.
        if (!(ChannelType.Camera == Data.Type.Us))
            return;
        DisconnectCamera();
        _displayedCamera = newCamera;
        if (IsCameraConfigured)
            _cameraRenderTexture = DisplayedCamera.ActivateCameraRecording(_containerBlock);
        else
            _cameraRenderTexture = null;
    }

    public void ForceDisconnect(ICameraBlock camera)
    {
        if ((object)camera == (object)DisplayedCamera)
        {
            // Cleared first, so the DisconnectCamera inside SetNewCamera finds no camera and does
            // not call StopRecording on the one being removed.
            _displayedCamera = null;
            SetNewCamera(null);
        }
    }

    public void DisconnectCamera()
    {
        if (IsCameraConfigured)
        {
            DisplayedCamera.StopRecording(_containerBlock);
            _displayedCamera = null;
        }
    }

    public void Play(bool forcePlay = false)
    {
        // Only PostInit passes forcePlay, to start YouTube playback on an inactive channel.
        if (!IsActive && !forcePlay)
            return;
        switch (Data.Type.Us)
        {
            case ChannelType.Youtube:
                SetNewInverted(false);
                SetRT();
                // Inputs that do not normalise to a YouTube URL leave the player untouched. A
                // matching normalised URL resumes the current video; a different one starts the
                // raw input.
                bool isYoutubeUrl = YoutubePlayer.TryNormalizeYoutubeUrl(((Var<string>)Data.Input).Us, out string url);
                if (isYoutubeUrl)
                {
                    if (url != _youtubePlayer.youtubeUrl)
                    {
                        _youtubePlayer.Play(((Var<string>)Data.Input).Us);
                    }
                    else
                    {
                        _youtubePlayer.Play();
                    }
                }
                break;

            case ChannelType.Video:
                SetNewInverted(false);
                SetRT();
                // The URL is only assigned when it differs, so an unchanged input just calls Play
                // again.
                if (_videoPlayer.url != ((Var<string>)Data.Input).Us)
                    _videoPlayer.url = ((Var<string>)Data.Input).Us;
                _videoPlayer.Play();
                break;

            case ChannelType.Camera:
                ConnectCamera();
                SetRT();
                break;
        }
    }

    public void Pause()
    {
        Pause(Data.Type.Us);
    }
    
    protected void Pause(ChannelType channelType)
    {
        switch (channelType)
        {
            case ChannelType.Youtube:
                _youtubePlayer.Pause();
                break;

            case ChannelType.Video:
                _videoPlayer.Pause();
                break;

            case ChannelType.Camera:
                // Pausing a camera stops recording but keeps _displayedCamera, so
                // IsCameraConfigured stays true; Stop releases the camera entirely.
                if (IsCameraConfigured)
                    DisplayedCamera.StopRecording(_containerBlock);
                break;
        }
    }

    public void Stop()
    {
        switch (Data.Type.Us)
        {
            case ChannelType.Youtube:
                _youtubePlayer.Stop();
                break;

            case ChannelType.Video:
                _videoPlayer.Stop();
                break;

            case ChannelType.Camera:
                DisconnectCamera();
                break;
        }
    }

    public void Rewind()
    {
        if (!IsActive)
            return;
        switch (Data.Type.Us)
        {
            case ChannelType.Youtube:
                // The playing state is read before the seek, and Play is called afterwards only if
                // the video was playing.
                bool playing = _youtubePlayer.videoPlayer.isPlaying;
                // Clamped at zero: with a 30 s step, 45 s moves to 15 s and 20 s moves to 0.
                _youtubePlayer.Seek(System.Math.Max(_youtubePlayer.currentVideoDuration - _timeStep, 0f));
                if (playing)
                    _youtubePlayer.Play();
                break;

            case ChannelType.Video:
                // The step is converted to frames: at 25 fps, 30 s is 750 frames, so frame 600
                // moves to 0 and frame 1000 moves to 250.
                _videoPlayer.frame = System.Math.Max(_videoPlayer.frame - (long)(_timeStep * _videoPlayer.frameRate), 0L);
                break;

            case ChannelType.Camera:
                break;
        }
        
    }

    public void FastForward()
    {
        if (!IsActive)
            return;
        switch (Data.Type.Us)
        {
            case ChannelType.Youtube:
                // The skip happens only if it stays before the end; at 100 s of a 120 s video with
                // a 30 s step, nothing happens.
                if (_youtubePlayer.totalVideoDuration > (_youtubePlayer.currentVideoDuration + _timeStep))
                {
                    bool playing = _youtubePlayer.videoPlayer.isPlaying;
                    _youtubePlayer.Seek(_youtubePlayer.currentVideoDuration + _timeStep);
                    if (playing)
                        _youtubePlayer.Play();
                }
                break;

            case ChannelType.Video:
                long frameStep = (long)(_timeStep * _videoPlayer.frameRate);
                // Same end check in frames: the jump is skipped when frame + frameStep would reach
                // frameCount.
                if ((long)_videoPlayer.frameCount > (_videoPlayer.frame + frameStep))
                    _videoPlayer.frame = _videoPlayer.frame + frameStep;
                break;

            case ChannelType.Camera:
                break;
        }
    }

    /// <summary>
    /// Registered only on the YouTube player's finished event in PostInit; subclasses may override
    /// it.
    /// </summary>
    protected virtual void OnVideoFinished()
    {
        Stop();
    }

    protected static float _timeStep = 30;
}
