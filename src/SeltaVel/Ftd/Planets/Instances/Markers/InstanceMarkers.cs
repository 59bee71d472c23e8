/*
 * Defines map markers for a planet instance, both as saved data and as live scene objects.
 * InstanceMarker holds the saved spec: type, three type arguments, world pose, and the rules for
 * when the marker appears and disappears. InstanceMarkers owns the lists and assigns ids. In play,
 * InGameMarker.Setup places the object from its spec and attaches a Ring or Flare visual, and its
 * Update polls victory partial conditions to show or hide that visual. The visual components
 * report constructs that reach the marker to Triggered, which keeps MarkerTrigger records that
 * ReachedBy queries by team.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments;
using JetBrains.Annotations;

using SeltaVel.Core.CSharp;

namespace SeltaVel.Ftd.Planets.Instances.Markers
{
    
    
    [Serializable]
    public class InstanceMarker
    {
        public ObjectId Id { get; set; }
        
        public MarkerType Type { get; set; }
        
        /// <summary>
        /// What this means depends on Type. For Flare it is the trigger radius, used for both the
        /// collider and the distance check. For Ring it is the tilt in degrees applied when the
        /// marker appears.
        /// </summary>
        public float FirstTypeArguement { get; set; }
        
        public float SecondTypeArguement { get; set; }
        
        public float ThirdTypeArguement { get; set; }

        public Vector3d WorldPosition { get; set; }
    
        public Quaternion WorldRotation { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public MarkerAppearType AppearType { get; set; }

        public ObjectId AppearId { get; set; }
        
        public float AppearFloat { get; set; }

        public MarkerDisappearType DisappearType { get; set; }
        
        public ObjectId DisappearId { get; set; }
        
        public float DisappearFloat { get; set; }
        
        /// <summary>
        /// Live scene counterpart of this spec. Both serializers skip it, and DeepCopy does not
        /// carry it.
        /// </summary>
        [field: NonSerialized] [JsonIgnore] public InGameMarker InGameMarker = null;

        public InstanceMarker()
        {
            Name = "New Marker";
            Description = "New Description";
        }

        public InstanceMarker DeepCopy()
        {
            var copy = new InstanceMarker
            {
                Id = Id,
                Type = Type,
                FirstTypeArguement = FirstTypeArguement,
                SecondTypeArguement = SecondTypeArguement,
                ThirdTypeArguement = ThirdTypeArguement,
                WorldPosition = WorldPosition,
                WorldRotation = WorldRotation,
                Name = Name,
                Description = Description,
                AppearType = AppearType,
                AppearId = AppearId,
                AppearFloat = AppearFloat,
                DisappearType = DisappearType,
                DisappearId = DisappearId,
                DisappearFloat = DisappearFloat
            };
            return copy;
        }
    }

    [Serializable]
    public class InstanceMarkers
    {
        public List<InstanceMarker> Markers = new List<InstanceMarker>();
        public List<InstanceLocation> Locations = new List<InstanceLocation>();

        public InstanceMarker AddNew(InstanceMarker newMarker)
        {
            // Any Id already on the argument is overwritten with a new ObjectId, so adding the
            // same marker again gives it a new identity.
            newMarker.Id = new ObjectId(true);
            Markers.Add(newMarker);
            return newMarker;
        }

        public InstanceLocation AddNew(InstanceLocation newLocation)
        {
            newLocation.Id = new ObjectId(true);
            Locations.Add(newLocation);
            return newLocation;
        }
        
        public InstanceMarker GetMarker(ObjectId id)
        {
            // Returns null when no marker has the id.
            return this.Markers.FirstOrDefault(t => t.Id == id);
        }

        public InstanceMarkers DeepCopy()
        {
            var copy = new InstanceMarkers();
            Markers.ForEach(t => copy.Markers.Add(t.DeepCopy()));
            return copy;
        }
    }

    [Serializable]
    public class InstanceLocation
    {
        public Vector3d WorldPosition { get; set; }
        
        public ObjectId Id { get; set; }
    
        public Quaternion WorldRotation { get; set; }
        
        
        public string Name { get; set; } = "Unnamed location";
        
        public string Description { get; set; } = "Undescribed location";
    }

    public class MarkerTrigger
    {
        [NotNull]
        public ObjectId Team { get; private set; }

        public float TimeOfTrigger { get; }

        [NotNull]
        public MainConstruct Construct { get; private set; }

        /// <summary>
        /// Time.time is stamped at construction, so TimeOfTrigger is the game time of the contact
        /// that created this record.
        /// </summary>
        public MarkerTrigger(MainConstruct construct, ObjectId team)
        {
            Construct = construct;
            Team = team;
            TimeOfTrigger = Time.time;
        }
    }

    public class InGameMarker : MonoBehaviour
    {
        public InstanceMarker MarkerSpec { get; private set; }
        public IGlobalPosition GlobalPosition { get; private set; }
        /// <summary>
        /// Trigger records, at most one per team whose construct is still intact. Triggered fills
        /// the list and ReachedBy reads it.
        /// </summary>
        private readonly List<MarkerTrigger> _triggers = new List<MarkerTrigger>();

        private GameObject _visual;
        /// <summary>
        /// Both flags are set once and never cleared, so a marker appears at most once and
        /// disappears at most once.
        /// </summary>
        private bool _appeared, _disappeared;

        public bool IsPresent => _appeared && !_disappeared;
        /// <summary>
        /// Call once after the object is created. A child named Visual must exist, because its
        /// gameObject is read directly.
        /// </summary>
        public void Setup(InstanceMarker markerInfo)
        {
            MarkerSpec = markerInfo;
            GlobalPosition = new GlobalPositionFromTransform(PlanetList.MainFrame, transform);
            GlobalPosition.PositionUsingUniversalPosition(markerInfo.WorldPosition);
            GlobalPosition.Rotation = markerInfo.WorldRotation;
                
            _visual = transform.Find("Visual").gameObject;

            // Types other than Ring and Flare get no visual component added here.
            if (MarkerSpec.Type == MarkerType.Ring)
            {
                _visual.EnsureComponent<MarkerVisual_Ring>().Marker = this;
            }
            else if (MarkerSpec.Type == MarkerType.Flare)
            {
                _visual.EnsureComponent<MarkerVisual_Flare>().Marker = this;
            }

            // Markers with any other appear type wait for Update to call Appear.
            if (MarkerSpec.AppearType == MarkerAppearType.Always)
            {
                Appear();
            }
        }

        /// <summary>
        /// A team with no linkage stands for any team: the result is true once any trigger is
        /// recorded. Otherwise the result is true when a record for that team exists, even if its
        /// construct has since been destroyed.
        /// </summary>
        public bool ReachedBy(ObjectId team)
        {
            if (team.HasNoLinkage)
            {
                return _triggers.Count > 0;
            }
            return _triggers.FirstOrDefault(t => t.Team == team) != null;
        }

        private void Appear()
        {
            _appeared = true;
            if (MarkerSpec.Type == MarkerType.Ring)
            {
                // Tilts the marker about the world X axis by FirstTypeArguement degrees, applied
                // on top of its stored rotation. Appear can run only once, so the tilt is applied
                // only once.
                GlobalPosition.Rotation = Quaternion.Euler(MarkerSpec.FirstTypeArguement, 0, 0) *  GlobalPosition.Rotation;
                _visual.SetActive(true);
            }
            else
            {
                _visual.SetActive(true);
            }
        }
        
        private void Disappear()
        {
            _disappeared = true;
            if (MarkerSpec.Type == MarkerType.Ring)
            {
                _visual.SetActive(false);
            }
            else
            {
                _visual.SetActive(false);
            }
        }

        /// <summary>
        /// Re-assesses the linked partial condition every frame until it is met. A condition id
        /// that matches nothing, or a null assessment, leaves the marker waiting.
        /// </summary>
        public void Update()
        {
            if (!_appeared)
            {
                if (MarkerSpec.AppearType == MarkerAppearType.ObjectiveMet)
                {
                    var cond = InstanceSpecification.i.VictoryConditions.PartialConditions.FirstOrDefault(
                        t => t.Id ==  MarkerSpec.AppearId);
                    if (cond != null)
                    {
                        var ass = ConditionAssesser.AssessCondition(cond.Settings, InstanceSpecification.i, AssessmentType.ActiveInstance);
                        if (ass != null)
                        {
                            if (ass.GetStatus().ConditionMet)
                            {
                                Appear();
                            }
                        }
                    }
                }
            }
            
            // This check runs even when the marker has not appeared. If the disappear condition is
            // met first, IsPresent stays false for good.
            if (!_disappeared)
            {
                if (MarkerSpec.DisappearType == MarkerDisappearType.ObjectiveMet)
                {
                    var cond = InstanceSpecification.i.VictoryConditions.PartialConditions.FirstOrDefault(
                        t => t.Id ==  MarkerSpec.DisappearId);
                    if (cond != null)
                    {
                        var ass = ConditionAssesser.AssessCondition(cond.Settings, InstanceSpecification.i, AssessmentType.ActiveInstance);
                        if (ass != null)
                        {
                            if (ass.GetStatus().ConditionMet)
                            {
                                Disappear();
                            }
                        }
                    }
                }
            }
        }

        public void Triggered(MainConstruct triggeringConstruct)
        {
            
            // A team gets a new record only when it has none whose construct is still intact. If
            // the earlier construct was destroyed, a later arrival from the same team adds a
            // second record.
            var alreadyTriggered = _triggers.FirstOrDefault(t => t.Team == triggeringConstruct.GetTeam() && !t.Construct.Destroyed);
            if (alreadyTriggered == null)
            {
                _triggers.Add(new MarkerTrigger(triggeringConstruct, triggeringConstruct.GetTeam()));
            }
        }
    }

    public class MarkerVisual : MonoBehaviour
    {
        public InGameMarker Marker;

        public void OnTriggerEnter(Collider collider)
        {
            // The component is looked up on the root of the colliding object, so a hit on any
            // child collider of a construct counts.
            var cgo = collider.transform.root.GetComponent<AllConstructGameObject>();
            if (cgo != null)
            {
                Marker.Triggered(cgo.AllConstruct.Main);
            }
        }
    }
    
    public class MarkerVisual_Flare : MarkerVisual
    {
        public void Start()
        {
            // The collider radius comes from FirstTypeArguement, the same value the distance check
            // in Update uses.
            GetComponent<SphereCollider>().radius = Marker.MarkerSpec.FirstTypeArguement;
        }
        
        public void Update()
        {
            // Each frame while the visual is active, only the single closest construct is checked.
            if (gameObject.activeSelf)
            {
                var closest = StaticConstructablesManager.FindClosestConstructable(transform.position);
                if (closest != null)
                {
                    var vec =closest.myTransform.position - transform.position;
                    // Height is dropped, so only horizontal distance counts. For example, a
                    // construct 40 units across and 300 units above still triggers when the
                    // argument is 50.
                    vec.y = 0;
                    if (closest != null && vec.magnitude < Marker.MarkerSpec.FirstTypeArguement)
                    {
                        Marker.Triggered(closest);
                    }
                }
            }
        }
    }

    public class MarkerVisual_Ring : MarkerVisual
    {
        public void FixedUpdate()
        {
            // Spins the visual about its own forward axis by a fixed amount on each physics step.
            transform.RotateAround(transform.forward, 5 * Time.fixedDeltaTime);
        }
    }
}
