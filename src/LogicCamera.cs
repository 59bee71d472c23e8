/*
 * Ties one camera block to its own 512x288 render texture and to the displayers that show it, and
 * decides whether that camera is worth rendering. CheckIfMustRender tests displayers for
 * visibility from the main camera, trying the last visible one first. When none is visible it
 * steps a sample position through ten values. ApplyToRealCamera then moves a shared Unity camera
 * onto the block and points it at this texture. Clear disconnects every displayer and releases and
 * destroys the texture, after which the texture handed out earlier is unusable.
 */
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using SeltaVel.GridCasts;
using SeltaVel.PlayerProfiles;
using UnityEngine;

public class LogicCamera
{
    public ICameraBlock CameraBlock
    {
        get { return _cameraBlock; }
    }

    public RenderTexture CameraTexture
    {
        get { return _cameraTexture; }
    }

    protected ICameraBlock _cameraBlock = null;
    /// <summary>
    /// Add keeps this list free of duplicates.
    /// </summary>
    protected List<ICameraDisplayer> _allCameraDisplayer = new List<ICameraDisplayer>();
    /// <summary>
    /// This is tried first on each visibility check and is reset to null when it fails.
    /// </summary>
    protected ICameraDisplayer _lastVisibleDisplayer = null;
    protected VisibleCheckPositions _checkPosition = VisibleCheckPositions.Center;
    /// <summary>
    /// This counts failed checks in a row, stops at 10, and is reset on any success.
    /// </summary>
    protected int _nbNegativeVisibleChecksInRow = 0;
    protected RenderTexture _cameraTexture = null;
    /// <summary>
    /// This is the last Unity camera given this texture; its target is cleared before reuse and in
    /// Clear.
    /// </summary>
    protected Camera _unityCamera = null;

    public LogicCamera(ICameraBlock cameraBlock)
    {
        // The texture has a 24-bit depth buffer and an ARGB32 colour format.
        _cameraTexture = new RenderTexture( 512,288, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        _cameraTexture.Create();
        _cameraBlock = cameraBlock;
    }

    public void Clear()
    {
        for (int i = 0; i < _allCameraDisplayer.Count; ++i)
        {
            // Every displayer is disconnected, but the list itself is not emptied here.
            _allCameraDisplayer[i].ForceDisconnect(CameraBlock);
        }

        if (null != _unityCamera)
            _unityCamera.targetTexture = null;

        _cameraTexture.DiscardContents();
        _cameraTexture.Release();
        Object.Destroy(_cameraTexture);
    }

    public void Add(ICameraDisplayer newCameraDisplayer)
    {
        if(!_allCameraDisplayer.Contains(newCameraDisplayer))
            _allCameraDisplayer.Add(newCameraDisplayer);
    }

    public bool Remove(ICameraDisplayer cameraDisplayerToRemove)
    {
        _allCameraDisplayer.Remove(cameraDisplayerToRemove);
        // True means no displayers remain; this holds even if the given displayer was never in the
        // list.
        return _allCameraDisplayer.Count == 0;
    }

    public bool CheckIfMustRender()
    {
        // With no displayers, the visibility state is left untouched.
        if (_allCameraDisplayer.Count == 0) 
            return false;
        return (CheckIfVisible());
    }

    public void ApplyToRealCamera(Camera unityCamera)
    {
        if (null != _unityCamera)
            _unityCamera.targetTexture = null;

        //The weird forward addition is so the camera blocks don't look through the block that is their main body.
        unityCamera.transform.SetPositionAndRotation(CameraBlock.GameWorldPosition + CameraBlock.GameWorldForwards * 0.51f, CameraBlock.GameWorldRotation);
        // The profile field of view is divided by the zoom level, so 60 at zoom 2 gives 30.
        unityCamera.fieldOfView = ProfileManager.Instance.GetModule<MViewAndControl>().Fov / CameraBlock.ZoomLevel;
        unityCamera.targetTexture = _cameraTexture;
        unityCamera.enabled = true;
        _unityCamera = unityCamera;

        // The shared second-camera data now points at this camera; SecondCamManager's pre/post
        // render hooks depend on it.
        Constants.Get.SecondCamData.UpdateData(unityCamera, null);
    }

    protected bool CheckIfVisible()
    {
        // A null last displayer simply yields false here, which triggers a scan of the list.
        bool isVisible = CheckIfDisplayerIsVisible(_lastVisibleDisplayer);

        if (!isVisible)
        {
            _lastVisibleDisplayer = null;
            foreach (var displayer in _allCameraDisplayer)
            {
                if(_lastVisibleDisplayer == displayer) continue;

                isVisible = CheckIfDisplayerIsVisible(displayer);
                if (!isVisible)
                    continue;

                _lastVisibleDisplayer = displayer;
                break;
            }
        }

        if (isVisible)
        {
            _nbNegativeVisibleChecksInRow = 0;
        }
        else
        {
            // After each failure the next check samples a different position, wrapping after ten
            // values.
            _checkPosition = (VisibleCheckPositions) (((int) _checkPosition + 1) % 10);
            // The first 10 failures in a row still return true, so rendering continues briefly
            // after the displayers leave view. With the counter at 10, the 11th failure and later
            // ones return false until a success resets it.
            if (_nbNegativeVisibleChecksInRow < 10)
                _nbNegativeVisibleChecksInRow++;
            else
                return false;
        }

        return true;
    }

    protected bool CheckIfDisplayerIsVisible(ICameraDisplayer displayer)
    {
        if (displayer == null) 
            return false;

        Vector3 test = displayer.GetWorldPosition(_checkPosition);
        // Positive infinity means the displayer has no point for this sample position.
        if (Vector3.positiveInfinity == test) 
            return false;

        Vector3 cameraCheck = Constants.Get.CamData.Main.WorldToViewportPoint(test);

        // z > 0 keeps points in front of the camera; x and y must lie strictly inside the 0 to 1
        // viewport.
        if (cameraCheck.z > 0f && cameraCheck.x > 0f && cameraCheck.x < 1f && cameraCheck.y > 0f && cameraCheck.y < 1f)
        {
            Vector3 camPosToObj = test - Constants.Get.CamData.Main.transform.position;

            // The check is rejected when the displayer's worldDirection points against the
            // camera-to-point vector.
            if (Vector3.Dot(camPosToObj, displayer.worldDirection) < 0f)
                return false;

            // The ray stops 0.1 short of the sample point, and the reduced distance is also what
            // is compared with MaxViewingDistance.
            float rayDistance = camPosToObj.magnitude - .1f;
            if (rayDistance > displayer.MaxViewingDistance)
                return false;

            // Up to 10 hits are collected, and light blocks are included so they can occlude too.
            GridCastReturn gridhit = GridCasting.GridCastAllConstructables(new GridCastReturn(Constants.Get.CamData.Main.transform.position, camPosToObj, rayDistance, 10)
            {
                ReturnLightBlocks = true
            });

            if (gridhit.HitSomething)
            {
                for (var item = 0; item < gridhit.HitCount; ++item)
                {
                    var hit = gridhit.SortedHits[item];

                    // Glass lets the view through, while any other hit means the view is blocked.
                    // The result is released on both return paths.
                    GlassBlock glassHit = hit.BlockHit as GlassBlock;
                    if (null == glassHit)
                    {
                        gridhit.FinishedWithForNow();
                        return false;
                    }
                }
            }
            gridhit.FinishedWithForNow();
            return true;
        }

        return false;
    }
}
