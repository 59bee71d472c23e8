/*
 * Shares one real Unity camera among all camera blocks, applying at most one per SetActiveCamera
 * call. Add creates a LogicCamera per block on first use and returns its render texture.
 * SetActiveCamera, run from a pre-late-update event, walks the list round-robin from where it last
 * stopped. It applies the first camera that must render and otherwise disables the real camera.
 * Around that render, OnPreRender swaps global shadow and fog settings for above water, a dry spot
 * inside a vehicle, or open water. OnPostRender then restores the recorded shadow and fog values.
 */
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Effects.PostProcessing.PostProcessingProfiles;
using SeltaVel.Environments;
using SeltaVel.Ftd.Constructs.Modules.Main.Water;
using SeltaVel.GridCasts;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using Random = UnityEngine.Random;
using Time = UnityEngine.Time;

internal class SecondCamManager : MonoBehaviour
{
    /// <summary>
    /// This is set in Awake, so the most recently awakened instance is the one returned.
    /// </summary>
    protected static SecondCamManager _instance;

    public static SecondCamManager I
    {
        get { return _instance; }
    }

    public Camera RealCamera = null;

    protected List<LogicCamera>                              _allLogicCameras                = new List<LogicCamera>();
    protected Dictionary<ICameraBlock, LogicCamera>          _allLogicCamerasPerBlockCamera  = new Dictionary<ICameraBlock, LogicCamera>();
    protected int                                            _nextRenderingCameraIndex       = 0;
    protected ShadowQuality                                  _recordedShadowSetting          = ShadowQuality.Disable;
    protected Color                                          _recordedFogColorSetting        = Color.clear;
    protected float                                          _recordedFogDensitySetting      = 0f;
    protected float                                          _recordedShadowDistance         = 0f;

    protected void Awake()
    {
        _instance = this;
        RealCamera.CopyFrom(CameraManager.me.foregroundCamera);
        // The copied foreground settings come first, and these overrides are applied on top of
        // them.
        RealCamera.forceIntoRenderTexture = true;
        RealCamera.cullingMask &= ~(1 << 5); //remove ugui!
    }

    protected void Start()
    {
        GameEvents.PrePrePreLateUpdate.RegWithEvent(SetActiveCamera, false);
    }

    protected void OnDestroy()
    {
        // Unregistering before Clear stops SetActiveCamera from running against logic cameras
        // whose textures are being destroyed.
        GameEvents.PrePrePreLateUpdate.UnregWithEvent(SetActiveCamera);
        Clear();
    }

    protected void Clear()
    {
        for (int i = 0; i < _allLogicCameras.Count; ++i)
        {
            _allLogicCameras[i].Clear();
        }
        _allLogicCameras.Clear();
        _allLogicCamerasPerBlockCamera.Clear();
    }

    protected void OnPreRender()
    {
        // The same validity check guards OnPostRender, so settings are recorded and restored as a
        // pair.
        if(!Constants.Get.SecondCamData.IsValid)
            return;

        // These recorded values are put back in OnPostRender; shadows are fully off while the
        // second camera renders.
        _recordedShadowSetting = QualitySettings.shadows;
        _recordedShadowDistance = QualitySettings.shadowDistance;
        QualitySettings.shadows = ShadowQuality.Disable;
        QualitySettings.shadowDistance = 0f;

        _recordedFogColorSetting = RenderSettings.fogColor;
        _recordedFogDensitySetting = RenderSettings.fogDensity;

        Vector3 cameraPosition  = Constants.Get.SecondCamData.Main.transform.position;
        float   waterHeight     = UniMath.MainFrame.GetWaterHeightAtFramePoint(FtdEnvironmentManager.Instance.GetCurrentWaveSettings(), cameraPosition,QueryType.Location);

        bool inAir = false;

        // The filter accepts any construct; only a vehicle is examined further.
        IAllConstruct subConstructInvolved = StaticConstructablesManager.FindClosestConstructableInBounds(Constants.Get.SecondCamData.Position, m => true); //not the best thing performance wise ... yet this doesn't happen every frame, so this should be ok anyway...
        if (subConstructInvolved != null && subConstructInvolved.GetConstructableType() == enumConstructableTypes.vehicle )
        {
            Vehicle vehicle = subConstructInvolved as Vehicle;

            if (vehicle != null)
            {
                // The camera position is converted into the vehicle's local grid cell.
                Vector3i localPosition = (Vector3i)subConstructInvolved.SafeGlobalToLocal(Constants.Get.SecondCamData.Position);
                Block blockHere = vehicle.AllBasicsRestricted.GetBlockViaLocalPosition(localPosition);

                // A camera sitting in a block cell counts as being in air.
                if (null != blockHere)
                {
                    inAir = true;
                }

                // A cell that the vehicle's pumps report as dry also counts as air.
                if (vehicle.Pumps.IsDry(localPosition))
                {
                    inAir = true;
                }
            }
        }

        var _activeEnv = FtdEnvironmentManager.Instance.Inputs as EnvInputs;

        // Being above the water line takes precedence, so the in-vehicle air test only matters
        // below it.
        if (cameraPosition.y > waterHeight)
            SetAboveWater(FtdEnvironmentManager.Instance.Sky.FogColorAndHorizonAlpha.GetNow() * FtdEnvironmentManager.Instance.Sky.GetSunColor(), FtdEnvironmentManager.Instance.Sky.FogDensity.GetNow(), _activeEnv);
        else if (inAir)
            SetBelowWaterSealed(_activeEnv);
        else
            SetBelowWater(_activeEnv);
    }

    private void SetAboveWater(Color fogColor, float densityFactor, IEnvInputs inputs)
    {
        RenderSettings.fogColor = fogColor;

        float altitude = UniMath.MainFrame.GetAltitude(Constants.Get.SecondCamData.Main.transform.position);
        // The fog distance grows 4 m per metre of altitude from 500, so 100 m gives 900. It is
        // then converted to an exponential-squared density and scaled by the sky's density factor.
        float distance = (500 + altitude * 4);
        RenderSettings.fogDensity = FogCalcs.FogLinearFarDistanceToExponentialSquaredDensity(distance) * densityFactor;

        Constants.Get.SecondCamData.Main.farClipPlane = inputs.Preferences.RequiredAboveWaterFarClipPlane;
        Constants.Get.SecondCamData.Main.nearClipPlane = inputs.Preferences.RequiredAboveWaterNearClipPlane;

        Constants.Get.SecondCamData.Main.clearFlags = CameraClearFlags.Skybox;
        Constants.Get.SecondCamData.Main.backgroundColor = new Color(0,0,0);
    }

    /// <summary>
    /// A dry spot below water gets a fixed 500 m far clip and the sealed fog density.
    /// </summary>
    private void SetBelowWaterSealed(IEnvInputs inputs)
    {
        Constants.Get.SecondCamData.Main.clearFlags = CameraClearFlags.SolidColor;
        RenderSettings.fogColor = FtdEnvironmentManager.Instance.Sky.SkyFog._fogColorUnderwater;
        Constants.Get.SecondCamData.Main.backgroundColor = FtdEnvironmentManager.Instance.Sky.SkyFog._fogColorUnderwater;
        Constants.Get.SecondCamData.Main.farClipPlane = 500;
        Constants.Get.SecondCamData.Main.nearClipPlane = .01f;
        RenderSettings.fogDensity = FtdEnvironmentManager.Instance.Sky.SkyFog._belowWaterSealedFogDensity;
    }

    /// <summary>
    /// Open water takes its far clip and fog density from the sky fog settings.
    /// </summary>
    private void SetBelowWater(IEnvInputs inputs)
    {
        Constants.Get.SecondCamData.Main.clearFlags = CameraClearFlags.SolidColor;
        RenderSettings.fogColor = FtdEnvironmentManager.Instance.Sky.SkyFog._fogColorUnderwater;
        Constants.Get.SecondCamData.Main.backgroundColor = FtdEnvironmentManager.Instance.Sky.SkyFog._fogColorUnderwater;

        Constants.Get.SecondCamData.Main.farClipPlane = FtdEnvironmentManager.Instance.Sky.SkyFog.BelowWaterFarClip;
        Constants.Get.SecondCamData.Main.nearClipPlane = .01f;
        RenderSettings.fogDensity = FtdEnvironmentManager.Instance.Sky.SkyFog._belowWaterFogDensity;
    }

    protected void OnPostRender()
    {
        if(!Constants.Get.SecondCamData.IsValid)
            return;
        // Only shadows and fog are restored; the clip planes, clear flags and background colour
        // keep the values set in OnPreRender.
        QualitySettings.shadows = _recordedShadowSetting;
        QualitySettings.shadowDistance = _recordedShadowDistance;
        RenderSettings.fogColor = _recordedFogColorSetting;
        RenderSettings.fogDensity = _recordedFogDensitySetting;
    }

    protected void SetActiveCamera()
    {
        LogicCamera cameraToBeSet = null;
        if (_allLogicCameras.Count > 0)
        {
            // The index is clamped because cameras may have been removed since the last call.
            if (_nextRenderingCameraIndex >= _allLogicCameras.Count)
                _nextRenderingCameraIndex = _allLogicCameras.Count - 1;

            if (_nextRenderingCameraIndex < 0)
                _nextRenderingCameraIndex = 0;

            // Each camera is tried at most once, starting where the last call stopped. With 3
            // cameras and the index at 1, the order is 1, 2, 0. The index moves before the check,
            // so the next call starts after the camera chosen here. CheckIfMustRender changes
            // visibility state, so only the cameras actually tried advance it.
            for (int i = 0; i < _allLogicCameras.Count; ++i)
            {
                cameraToBeSet = _allLogicCameras[_nextRenderingCameraIndex];
                ++_nextRenderingCameraIndex;
                if (_nextRenderingCameraIndex >= _allLogicCameras.Count)
                    _nextRenderingCameraIndex = 0;

                if (cameraToBeSet.CheckIfMustRender())
                {
                    break;
                }
                cameraToBeSet = null;
            }
        }

        // A chosen camera whose block is not alive is not applied; the real camera is disabled and
        // the shared data cleared instead.
        if (cameraToBeSet != null && cameraToBeSet.CameraBlock.IsAlive)
        {
            cameraToBeSet.ApplyToRealCamera(RealCamera);
        }
        else
        {
            RealCamera.enabled = false;
            Constants.Get.SecondCamData.UpdateData(null, null);
        }
    }

    public RenderTexture Add(ICameraBlock cameraBlock, ICameraDisplayer newCameraDisplayer)
    {
        LogicCamera cameraLogic = null;

        // One LogicCamera and one texture exist per block, and every displayer of that block
        // receives the same texture.
        if (!_allLogicCamerasPerBlockCamera.TryGetValue(cameraBlock, out cameraLogic))
        {
            cameraLogic = new LogicCamera(cameraBlock);
            _allLogicCameras.Add(cameraLogic);
            _allLogicCamerasPerBlockCamera.Add(cameraBlock, cameraLogic);
        }

        cameraLogic.Add(newCameraDisplayer);

        return cameraLogic.CameraTexture;
    }

    public void Remove(ICameraBlock cameraBlock, ICameraDisplayer cameraDisplayerToRemove)
    {
        LogicCamera cameraLogic = null;
        if (!_allLogicCamerasPerBlockCamera.TryGetValue(cameraBlock, out cameraLogic))
            return;

        // The emptiness result is ignored, so the LogicCamera stays registered until RemoveCamera;
        // with no displayers, it never renders.
        cameraLogic.Remove(cameraDisplayerToRemove);
    }

    public void RemoveCamera(ICameraBlock cameraBlock)
    {
        LogicCamera cameraLogic = null;
        if (!_allLogicCamerasPerBlockCamera.TryGetValue(cameraBlock, out cameraLogic))
            return;

        // This destroys the texture that Add returned to this block's displayers.
        cameraLogic.Clear();
        _allLogicCameras.Remove(cameraLogic);
        _allLogicCamerasPerBlockCamera.Remove(cameraBlock);
    }
}
