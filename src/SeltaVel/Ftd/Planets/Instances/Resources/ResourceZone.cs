/*
 * Unity component that shows one resource zone in the scene as a flat disc sized to its radius. It
 * registers with StaticResourceZoneHelper in Start and unregisters in OnDestroy. Each Update turns
 * the renderer on or off and picks the deactivated or original colour. If no MapResourceZone was
 * assigned before Start, it creates a temporary one and adds it to the instance's zone list.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ui.Displayer;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Resources
{
    public class ResourceZone : ThreadedGameObject, IResourceZone
    {
        MeshRenderer _renderer;
        Material _materialInstance;
        Color _originalColour;

        public MapResourceZone MapResourceZone { get; set; }

        /// <summary>
        /// The setter keeps RadiusSquared in step and scales the disc to the diameter: radius 75
        /// gives a scale of (150, 0.5, 150).
        /// </summary>
        public float Radius
        {
            get { return _radius; }
            set
            {
                _radius = value;
                RadiusSquared = value * value;
                transform.localScale = new Vector3(_radius * 2f, 0.5f, _radius * 2f);
            }
        }

        public float RadiusSquared { get; private set; }
        
        public override void Awake()
        {
            base.Awake();
            // Ties the global position to this transform in the main frame, so the position
            // follows the object.
            SetFrame(new GlobalPositionFromTransform(PlanetList.MainFrame, transform));
        }

        /// <summary>
        /// The renderer and material are cached here, so Update and DestroyNow depend on Start
        /// having run. Reading renderer.material gives this object its own material copy, so the
        /// colour changes do not affect other zones.
        /// </summary>
        public void Start()
        {
            StaticResourceZoneHelper.RegisterResourceZone(this);

            MakeAResourceZoneIfWeDontHaveOne();
            
            _renderer = GetComponent<MeshRenderer>();
            _materialInstance = _renderer.material;
            _originalColour = _materialInstance.color;
        }

        /// <summary>
        /// The fallback zone uses maximum 1000, growth 5 and radius 75, and takes its world
        /// position from the transform.
        /// </summary>
        public void MakeAResourceZoneIfWeDontHaveOne()
        {
            if (MapResourceZone == null)
            {
                MapResourceZone = new MapResourceZone
                                      {
                                          WorldPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(transform.position)
                                      };
                MapResourceZone.Material.Maximum = 1000f;
                MapResourceZone.Material.Growth = 5f;
                MapResourceZone.Material.ReserveAmount = -1f;
                AdvLogger.LogEvent("Created a new temporary RZ", LogOptions.AlwaysShowOnScreenButFilterable);
                InstanceSpecification.i.ResourceZones.Zones.Add(MapResourceZone);
                Radius = 75f;
                TransformOrganiser.Instance.Organise(gameObject.transform, "Resource Zones");
            }
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            StaticResourceZoneHelper.UnregisterResourceZone(this);
        }
        
        public void Update()
        {
            // The renderer is only changed when the wanted state differs from the current one.
            bool shouldDisplay = MapResourceZone.WorthDisplaying() && GuiDisplayBase.displayGUIs;

            if (shouldDisplay && !_renderer.enabled)
                _renderer.enabled = true;
            else if (!shouldDisplay && _renderer.enabled)
                _renderer.enabled = false;

            if (MapResourceZone.ZoneIsMergedOutOfExistance)
                _materialInstance.color = ResourceParameters.DeactivatedRz;
            else
                _materialInstance.color = _originalColour;
        }

        public float Gather(float gatheringFactor, float t)
        {
            float returning = 0f;
            returning = MapResourceZone.HowMuchResourceCanITake(gatheringFactor, t);
            return returning;
        }
        
        /// <summary>
        /// The per-object material copy made in Start is destroyed along with the game object.
        /// </summary>
        public void DestroyNow()
        {
            UnityEngine.Object.Destroy(_materialInstance);
            UnityEngine.Object.Destroy(gameObject);
        }

        float _radius = 75f;
    }
}
