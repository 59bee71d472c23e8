/*
 * Drives the foreground and background cameras. Awake binds a global-position frame to the
 * camera's transform hierarchy, applies rendering settings and per-layer cull distances, adds the
 * image-effect component, and publishes the instance through a static reference. Each Update
 * pushes camera data, copies the profile's field of view to both cameras, sets the listener volume
 * and toggles blur, while each FixedUpdate feeds the listener's position and velocity to the
 * special-sound system. Update and FixedUpdate dereference the profile modules and the velocity
 * measurer that Start creates. The remaining methods project between world, screen and 1280x800
 * GUI coordinates, intersect rays with sea level, and lazily cache child particle systems and
 * effect components.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Cameras;
using SeltaVel.Core.Constants;
using SeltaVel.Core.ImageEffects;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Widgets.SoundMuting;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Environments;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.Common.GUI;

public class CameraManager : ThreadedGameObject, ICamParticles
{
    public Camera foregroundCamera;
    public Camera backgroundCamera;
    /// <summary>
    /// Set in Awake and set again every Update; GetSingleton returns it, so it is null until an
    /// instance has woken.
    /// </summary>
    public static CameraManager me;
    /// <summary>
    /// Its volume factor multiplies the profile's sound volume when Update sets the listener
    /// volume.
    /// </summary>
    public SoundMuter Muter = new SoundMuter();
    private MViewAndControl _viewAndControl;
    private MAudio _audio;
    private ICamTrans _cameraTransformer;
    private VelocityMeasurement _velocity;

    public Vector3 Position => transform.position;

    public MapBoardSection MapBoardSection => StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(GlobalPosition.GetCoord().UniversalPosition).BoardSection;

    /// <summary>
    /// Stored as the inverse of CamEffects.IsPlaySplashSound, so setting it true turns splash sound
    /// off; it depends on CamEffects, which Awake creates.
    /// </summary>
    public bool IsUsingTerminal
    {
        get
        {
            return CamEffects.IsPlaySplashSound == false;
        }
        set
        {
            CamEffects.IsPlaySplashSound = value == false;
        }
    }

    public CamImageEffects CamEffects { get; private set; }

    public override void Awake()
    {
        base.Awake();
        // The delegate chooses the transform the global position is measured against. A camera
        // with no parent resolves to itself; otherwise it resolves to its grandparent if there is
        // one, else its parent. For example, camera inside a container under a head resolves to
        // the head. On Set only, a result named "headcam" (any case) or tagged Constructable
        // becomes null.
        SetFrame(new GlobalPositionRelativeToTransform(PlanetList.MainFrame, transform, delegate (Transform t, GlobalPositionRelativeToTransform.GetSet getset)
        {
            if (t == null)
            {
                return null;
            }
            var frameParent = t.parent;
            if (frameParent == null)
            {
                return t;
            }
            if (frameParent.parent != null)
            {
                frameParent = frameParent.parent;
            }
            if (getset == GlobalPositionRelativeToTransform.GetSet.Set)
            {
                if (frameParent.name.Equals("headcam", StringComparison.InvariantCultureIgnoreCase))
                {
                    frameParent = null;
                }
                else if (frameParent.CompareTag("Constructable"))
                {
                    frameParent = null;
                }
            }
            return frameParent;
        }));
        // Populates camera data immediately instead of waiting for the first Update.
        Constants.Get.CamData.UpdateData(foregroundCamera, GlobalPosition);
        me = this;
        // One entry per Unity layer; entries left at zero use the camera's far clip plane, while
        // layers 4, 16, 19 and 26 get their own distances.
        var cullDistances = new float[32];
        cullDistances[4] = 10000f;
        cullDistances[16] = 10000f;
        cullDistances[19] = 50f;
        cullDistances[26] = 500f;
        foregroundCamera.renderingPath = RenderingPath.DeferredShading;
        backgroundCamera.renderingPath = RenderingPath.DeferredShading;
        foregroundCamera.layerCullDistances = cullDistances;
        foregroundCamera.nearClipPlane = 0.1f;
        CamEffects = gameObject.EnsureComponent<CamImageEffects>();
        // Each scene change calls SceneChanged, which moves the camera back under the game-state
        // transform.
        GameEvents.SceneChange.RegWithEvent(SceneChanged, false);
    }

    public ICamTrans CameraTransformer
    {
        get
        {
            // Built on first access from the foreground camera, then reused.
            return _cameraTransformer ?? (_cameraTransformer = new CamTrans(foregroundCamera));
        }
    }

    public void SceneChanged()
    {
        AdvLogger.LogInfo("Unparenting the camera");
        // Once the camera leaves a container made by MakeContainerAndPutyourselfInIt,
        // TransformToMove falls back to the camera's own transform, because the parent check there
        // fails.
        transform.parent = GAMESTATE.T_GAMESTATE;
    }

    public static CameraManager GetSingleton()
    {
        return me;
    }

    public float DistanceFrom(Vector3 p)
    {
        return Vector3.Distance(Position, p);
    }

    public void Start()
    {
        _viewAndControl = ProfileManager.Instance.GetModule<MViewAndControl>();
        _audio = ProfileManager.Instance.GetModule<MAudio>();
        // Only Camera.main is set here; Update then copies the same profile value to both cameras.
        Camera.main.fieldOfView = _viewAndControl.GetFov();
        _velocity = new VelocityMeasurement(new UniversePositionReturnTransformInMainFrame(base.transform));
    }

    public Vector3 MousePointingVector()
    {
        return foregroundCamera.ScreenPointToRay(Input.mousePosition).direction;
    }

    public Ray GetMousePointingRay()
    {
        return foregroundCamera.ScreenPointToRay(Input.mousePosition);
    }

    public void Update()
    {
        Constants.Get.CamData.UpdateData(foregroundCamera, GlobalPosition);
        var fov = _viewAndControl.GetFov();
        me = this;
        // Both cameras are written only when their value differs from the profile's.
        if (foregroundCamera.fieldOfView != fov)
        {
            foregroundCamera.fieldOfView = fov;
        }
        if (backgroundCamera.fieldOfView != fov)
        {
            backgroundCamera.fieldOfView = fov;
        }
        var soundVolume = _audio.SoundVolume;
        // Target is profile volume times muter factor, e.g. 0.8 × 0.5 = 0.4; the listener is
        // written only when it differs.
        if (AudioListener.volume != soundVolume * Muter.GetVolume())
        {
            AudioListener.volume = soundVolume * Muter.GetVolume();
        }
        Blur.enabled = GuiDisplayer.GetSingleton().IsGUIAddingBlur();
    }

    public void FixedUpdate()
    {
        Constants.Get.CamData.UpdateData(foregroundCamera, GlobalPosition);
        var measuredVelocity = _velocity.Measure();
        // A measurement of 400 or more is not passed on, so the listener keeps its previous
        // velocity while its position is still updated.
        if (measuredVelocity.magnitude < 400f)
        {
            SpecialSound.VelocityOfListener = measuredVelocity;
        }
        SpecialSound.PositionOfListener = transform.position;
    }

    public Vector3 MousePositionAtSeaLevel()
    {
        var ray = foregroundCamera.ScreenPointToRay(Input.mousePosition);
        var result = Vector3.zero;
        // A horizontal ray can never cross, so the result stays zero.
        if (ray.direction.y != 0f)
        {
            // Dividing the direction by |direction.y| gives a vector whose vertical step is 1, and
            // multiplying by range walks that many units vertically. For example, origin y=50 with
            // WaterLevel 0 and direction y=-0.5 ends at y=0.
            var range = Mathf.Abs(ray.origin.y) - WorldSpecification.i.Physics.WaterLevel;
            var seaLevelPoint = ray.origin + ray.direction / Mathf.Abs(ray.direction.y) * range;
            // The crossing test compares the origin against y=0, while range subtracts WaterLevel.
            // A ray heading away from that plane returns zero.
            if (ray.direction.y < 0f && ray.origin.y > 0f)
            {
                result = seaLevelPoint;
            }
            else if (ray.direction.y > 0f && ray.origin.y < 0f)
            {
                result = seaLevelPoint;
            }
        }
        return result;
    }

    public Vector3 CenterScreenAtSeaLevel()
    {
        // Screen.width / 2 is integer division, so odd sizes round down before the cast.
        var ray = foregroundCamera.ScreenPointToRay(new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2), 0f));
        var result = Vector3.zero;
        if (ray.direction.y != 0f)
        {
            var range = Mathf.Abs(ray.origin.y) - WorldSpecification.i.Physics.WaterLevel;
            var seaLevelPoint = ray.origin + ray.direction / Mathf.Abs(ray.direction.y) * range;
            if (ray.direction.y < 0f && ray.origin.y > 0f)
            {
                result = seaLevelPoint;
            }
            else if (ray.direction.y > 0f && ray.origin.y < 0f)
            {
                result = seaLevelPoint;
            }
        }
        else
        {
            // For a horizontal ray, this falls back to the moved transform's position flattened to
            // y=0. A ray that does not cross still yields zero.
            result = TransformToMove.position;
            result.y = 0f;
        }
        return result;
    }

    public void CameraInternalised()
    {
        // The Unity bool check skips a destroyed or unassigned background camera. Internalising
        // turns it on, and externalising turns it off.
        if (backgroundCamera)
        {
            backgroundCamera.enabled = true;
        }
    }

    public void CameraExternalised()
    {
        if (backgroundCamera)
        {
            backgroundCamera.enabled = false;
        }
    }

    public Vector2 WorldToGUI(Vector3 gp)
    {
        // A positive dot product means the point lies in front of the camera. Points behind it or
        // on its plane get the (-10000, -10000) off-screen value.
        if (Vector3.Dot(gp - foregroundCamera.transform.position, foregroundCamera.transform.forward) > 0f)
        {
            var screenPoint = foregroundCamera.WorldToScreenPoint(gp);
            // Screen space has its origin at the bottom left and GUI space at the top left, so y
            // is flipped. Both axes are then scaled to a 1280x800 virtual layout: for example,
            // x=960 on a 1920-pixel camera gives 640.
            screenPoint.y = (float)foregroundCamera.pixelHeight - screenPoint.y;
            return new Vector2(screenPoint.x / (float)foregroundCamera.pixelWidth * 1280f, screenPoint.y / (float)foregroundCamera.pixelHeight * 800f);
        }
        return new Vector2(-10000f, -10000f);
    }

    public Vector2 WorldToGUI_DontNormaliseGuiCoords(Vector3 gp)
    {
        if (Vector3.Dot(gp - foregroundCamera.transform.position, foregroundCamera.transform.forward) > 0f)
        {
            var screenPoint = foregroundCamera.WorldToScreenPoint(gp);
            screenPoint.y = (float)foregroundCamera.pixelHeight - screenPoint.y;
            // Returns flipped pixel coordinates without scaling. Its off-screen value is (-1000,
            // -1000).
            return new Vector2(screenPoint.x, screenPoint.y);
        }
        return new Vector2(-1000f, -1000f);
    }

    public Vector2 GlobalToScreen(Vector3 gp)
    {
        if (Vector3.Dot(gp - foregroundCamera.transform.position, foregroundCamera.transform.forward) > 0f)
        {
            var screenPoint = foregroundCamera.WorldToScreenPoint(gp);
            // Keeps Unity's bottom-left screen origin; no flip.
            return new Vector2(screenPoint.x, screenPoint.y);
        }
        return new Vector2(-1000f, -1000f);
    }

    public Vector2 MousePositionToGuiCoords_GuiOnly()
    {
        var mousePosition = Input.mousePosition;
        // Flips mouse y to a top-left origin before GUIUtility.ScreenToGUIPoint applies the
        // current GUI transform.
        mousePosition.y = (float)Screen.height - mousePosition.y;
        var result = GUIUtility.ScreenToGUIPoint(new Vector2(mousePosition.x, mousePosition.y));
        return result;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        AdvLogger.LogWarning("Camera Destroyed- not expected.");
    }

    public override void OnDisable()
    {
        base.OnDisable();
        AdvLogger.LogWarning("Camera Disabled- not expected unless returning to the main menu when we remove the (now duplicate) camera.");
    }

    public Vector2i GlobalToGUI(Vector3 gp)
    {
        var camera = foregroundCamera;
        if (Vector3.Dot(gp - camera.transform.position, camera.transform.forward) > 0f)
        {
            float pixelWidth = camera.pixelWidth;
            float pixelHeight = camera.pixelHeight;
            var screenPoint = camera.WorldToScreenPoint(gp);
            // Results are truncated to ints. For y, (1 - 270/1080) × 800 = 600, so the flip and
            // the scale happen in one step.
            var x = (int)(screenPoint.x / pixelWidth * 1280f);
            var y = (int)((1f - screenPoint.y / pixelHeight) * 800f);
            return new Vector2i(x, y);
        }
        return new Vector2i(-1000, -1000);
    }

    public Transform TransformToMove
    {
        get
        {
            // Returns the container only while it still exists and is the camera's direct parent;
            // otherwise it returns the camera's own transform.
            if (_containedCache && transform.parent == _containedCache)
            {
                return _containedCache;
            }
            return transform;
        }
    }

    private Transform _containedCache;

    /// <summary>
    /// Creates a container with a zeroed local pose under head, seats the camera at its origin, and
    /// caches it for TransformToMove.
    /// </summary>
    public Transform MakeContainerAndPutyourselfInIt(Transform head)
    {
        var container = new GameObject("Cam container").transform;
        container.parent = head;
        container.localPosition = Vector3.zero;
        container.localRotation = Quaternion.identity;
        container.gameObject.AddComponent<OnDestroySaveChildren>();
        transform.parent = container;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        _containedCache = container;
        return container;
    }

    private Transform _particleTransform = null;
    /// <summary>
    /// Each lookup below runs a Find or GetComponent once, then serves the cached result; the
    /// emitters expect the named children under the camera.
    /// </summary>
    public Transform ParticleTransform => _particleTransform ?? (_particleTransform = transform.Find("particles"));

    private ParticleSystem _rainEmitter = null;
    public ParticleSystem RainEmitter => _rainEmitter ?? (_rainEmitter = transform.Find("particles/Rain").GetComponent<ParticleSystem>());

    private ParticleSystem _mistEmitter = null;
    public ParticleSystem MistEmitter => _mistEmitter ?? (_mistEmitter = transform.Find("particles/Mist").GetComponent<ParticleSystem>());

    private ParticleSystem _snowEmitter = null;
    public ParticleSystem SnowEmitter => _snowEmitter ?? (_snowEmitter = transform.Find("particles/Snow").GetComponent<ParticleSystem>());

    private ParticleSystem _snowDustEmitter = null;
    public ParticleSystem SnowDustEmitter => _snowDustEmitter ?? (_snowDustEmitter = transform.Find("particles/Snow Dust").GetComponent<ParticleSystem>());

    private SunShafts _sunShafts = null;
    public SunShafts SunShafts => _sunShafts ?? (_sunShafts = gameObject.GetComponent<SunShafts>());

    private GlobalFog _globalFog = null;
    public GlobalFog GlobalFog => _globalFog ?? (_globalFog = gameObject.GetComponent<GlobalFog>());

    private BleedBehavior _blood = null;
    public BleedBehavior Blood => _blood ?? (_blood = gameObject.GetComponent<BleedBehavior>());

    private BlurOptimized _blur = null;
    /// <summary>
    /// Update sets this component's enabled flag every frame from the GUI displayer.
    /// </summary>
    public BlurOptimized Blur => _blur ?? (_blur = gameObject.GetComponent<BlurOptimized>());

    private ParticleSystem _bubbles = null;
    public ParticleSystem Bubbles => _bubbles ?? (_bubbles = transform.Find("bubbles").GetComponent<ParticleSystem>());
}
