/*
 * Animates a flag model so that it streams with the apparent wind and shows its team's emblem.
 * Awake caches the named bone transforms and sets up the renderer's own material array, and Start
 * sets the rest pose. Each frame, Update adds the negated world wind to the attached construct's
 * velocity, smooths the result, and turns the flag toward it in the post's horizontal plane. It
 * also sways the bones with sine waves of time. ChangeTeam records a new team and queues Do on the
 * main thread, which puts that faction's large emblem on material slot 1.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Id;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Modding;
using UnityEngine;

    public class Flag : MonoBehaviour, ICallback
    {
        /// <summary>
        /// Starts at NoLinkage, so the first valid team passed to ChangeTeam always differs from it
        /// and always takes effect.
        /// </summary>
        private ObjectId _currentTeam = ObjectId.NoLinkage;
        public bool UseWind = true;
        private Transform _myTransform;
        private Transform _m1;
        private Transform _m2;
        private Transform _m3;
        private Transform _b11;
        private Transform _b12;
        private Transform _b21;
        private Transform _b22;
        private Transform _b31;
        private Transform _b32;
        private Transform _b41;
        private Transform _b42;
        /// <summary>
        /// Stays null until SetConstruct links the flag to its post. While it is null, Update uses
        /// only the world wind and an identity base rotation.
        /// </summary>
        private AIFlagPost _flagBlock = null;
        private Vector3 _apparentWindDirection = Vector3.zero;
        /// <summary>
        /// These are the renderer's own copies. Slot 0 is replaced with the configured wood
        /// material, slot 1 receives the faction emblem in Do, and OnDestroy destroys slot 1.
        /// </summary>
        private Material[] _instancedMaterials;

        public void Awake()
        {
            _myTransform = transform;
            _m1 = _myTransform.FindInHierarchy("m1");
            _m2 = _myTransform.FindInHierarchy("m2");
            _m3 = _myTransform.FindInHierarchy("m3");
            _b11 = _myTransform.FindInHierarchy("b11");
            _b12 = _myTransform.FindInHierarchy("b12");
            _b21 = _myTransform.FindInHierarchy("b21");
            _b22 = _myTransform.FindInHierarchy("b22");
            _b31 = _myTransform.FindInHierarchy("b31");
            _b32 = _myTransform.FindInHierarchy("b32");
            _b41 = _myTransform.FindInHierarchy("b41");
            _b42 = _myTransform.FindInHierarchy("b42");
            //needs to run 1st frame
            var renderer = _myTransform.Find("Cube").GetComponent<SkinnedMeshRenderer>();
                // In Unity, reading materials gives a copy of the array with instanced materials
                // for this renderer, so edits here do not touch the shared materials.
                _instancedMaterials = renderer.materials;
            bool found;
            _instancedMaterials[0]=Configured.i.Materials.Find("wood mat", out found).Material;
            // The array is a copy, so the change to slot 0 only reaches the renderer when the
            // array is assigned back.
            renderer.materials = _instancedMaterials;
        }

        /// <summary>
        /// These rest angles equal Update's angles with the sine term at zero. A z angle of −180
        /// and one of 180 give the same rotation.
        /// </summary>
        public void Start()
        {
            _myTransform = transform;
            _m1.localRotation = Quaternion.Euler(0f, 0f, -90);
            _m2.localRotation = Quaternion.Euler(0f, 0f, 0f);
            _m3.localRotation = Quaternion.Euler(0f, 0f, 0f);
            _b12.localRotation = Quaternion.Euler(0f, 180, 180);
            _b21.localRotation = Quaternion.Euler(0f, -90, -180);
            _b22.localRotation = Quaternion.Euler(0f, 0f, 0f);
            _b31.localRotation = Quaternion.Euler(0f, -90, -180);
            _b32.localRotation = Quaternion.Euler(0f, 0f, 0f);
            _b41.localRotation = Quaternion.Euler(0f, -90, -180);
            _b42.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }

        public void SetConstruct(AIFlagPost flagBlock)
        {
            _flagBlock = flagBlock;
            var localRotation = _flagBlock.LocalRotation;
            Quaternion.Inverse(localRotation);
        }

        /// <summary>
        /// Repeated or invalid team ids are ignored. Otherwise the id is stored first, so Do reads
        /// the new team when the dispatcher runs it on the main thread.
        /// </summary>
        public void ChangeTeam(ObjectId team)
        {
            if (_currentTeam == team || !team.AppearsValid)
                return;

            _currentTeam = team;
            GameEvents.Callbacks.DispatchToMainThread(this);
        }
        
    /// <summary>
    /// If the faction has no large emblem, the texture already on slot 1 is left unchanged.
    /// </summary>
    [MainThread("Done in the main thread- via ICallback")]
    public void Do()
        {
            var faction = FactionSpecifications.i.GetFaction(_currentTeam);
            if (faction != null)
                if (faction.Art.OverridenEmblemLarge != null)
            {
                _instancedMaterials[1].SetTexture("_Texture1", faction.Art.OverridenEmblemLarge);
            }
        }

        public void Update()
        {
            // With wind (0,0,5) and a flag at rest, the target is (0,0,−5). A construct velocity,
            // when one is available, is added to this.
            var zero = UseWind ? -WorldSpecification.i.Physics.WindDirectionAndMagnitude : Vector3.zero;
            if (null != _flagBlock)
            {
                var controllableOrSubConstructable = _flagBlock.GetConstructableOrSubConstructable();
                if (controllableOrSubConstructable != null)
                {
                    var partPhysics = controllableOrSubConstructable.PartPhysicsRestricted;
                    if (partPhysics != null)
                    {
                        var ivelocities = partPhysics.iVelocities;
                        if (ivelocities != null)
                            zero += ivelocities.VelocityVector;
                    }
                }  
            }

            // Each frame closes half of the remaining gap. Starting from zero toward (0,0,−5), it
            // gives (0,0,−2.5) and then (0,0,−3.75).
            _apparentWindDirection = Vector3.Lerp(_apparentWindDirection, zero, 0.5f);
            // The post's world rotation is used only when the post is on a construct. Otherwise
            // the flag's base is the identity rotation.
            _myTransform.rotation = !(null == _flagBlock) && _flagBlock.GetConstructableOrSubConstructable() != null
                ? _flagBlock.GameWorldRotation
                : Quaternion.identity;
            var lhs = _flagBlock.GlobalDirectionToLocalDirection(_apparentWindDirection);
            // Dropping the local y component keeps the flag turning only about the post's vertical
            // axis.
            lhs = new Vector3(lhs.x, 0f, lhs.z);
            _myTransform.rotation *= Quaternion.FromToRotation(Vector3.forward, lhs);
            // The three m bones are one radian apart in phase with a 20 degree amplitude. At time
            // 0, m1 is at −90, m2 at about 16.8 and m3 at about 18.2 degrees.
            _m1.localRotation = Quaternion.Euler(0f, 0f, -90f + Mathf.Sin(Time.time) * 20);
            _m2.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time + 1f) * 20);
            _m3.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time + 2f) * 20);
            _b12.localRotation = Quaternion.Euler(0f, 180f, 180f + Mathf.Sin(Time.time) * 20);
            _b21.localRotation = Quaternion.Euler(0f, -90f, 180f + Mathf.Sin(Time.time) * 20);
            _b22.localRotation = Quaternion.Euler(0f, 0f, 0f + Mathf.Sin(Time.time) * 20);
            _b31.localRotation = Quaternion.Euler(0f, -90f, 180f + Mathf.Sin(Time.time) * 20);
            _b32.localRotation = Quaternion.Euler(0f, 0f, 0f + Mathf.Sin(Time.time) * 20);
            _b41.localRotation = Quaternion.Euler(0f, -90f, 180f + Mathf.Sin(Time.time) * 20);
            _b42.localRotation = Quaternion.Euler(0f, 0f, 0f + Mathf.Sin(Time.time) * 20);
        }

        public void OnDestroy()
        {
            Destroy(_instancedMaterials[1]);
        }
    }
