/*
 * Abstract base for every missile part. Subclasses supply the category, texts, mesh path and
 * modifiers, and the base turns those modifiers into mass, drag, angular drag and free volume.
 * AffectMissile binds a component to a missile and a slot index, then calls the
 * AffectMissileFlowDown hook so subclasses can cache missile state. Members that read Missile or
 * IndexInMissile (IsUnderWater, Position) only work after that call. Tunable values live in the
 * parameter bag and are read and written by index.
 */
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    /// <summary>
    ///     The base class of all missle components that the missile might use
    /// </summary>
    public abstract class MissileComponent
    {
        public abstract enumMissileComponentCategory Category { get; }
        public abstract string Name { get; }
        public abstract string Description { get; }
        protected abstract string MeshPath { get; }

        public UIParameterBag parameters { get; }
        /// <summary>
        /// Each subclass declares its own constant with this same name, which hides this one; being
        /// a const it is read through the type, not through an instance.
        /// </summary>
        public const enumMissileComponentType ComponentType = enumMissileComponentType.None;

        public enumMissileComponentType componentType;

        /// <summary>
        /// Set-only: a value is stored only while componentType is still None, so the first
        /// non-None assignment sticks. For example, assigning Fin and then FuelTank leaves Fin.
        /// </summary>
        public enumMissileComponentType ComponentTypeInitValue
        {
            set
            {
                componentType = componentType == enumMissileComponentType.None ? value : componentType;
            }
        }
        public virtual float HealthModifier
        {
            get { return 0.4f; }
        }
        public virtual float AmmoCostModifier
        {
            get { return 1f; }
        }
        protected virtual float MassModifier
        {
            get { return 1f; }
        }
        protected virtual float DragModifier
        {
            get { return 1f; }
        }
        protected virtual float AngularDragModifier
        {
            get { return 1f; }
        }
        [CanBeNull]
        public virtual MissileLoad LoadType
        {
            get { return null; }
        }

        [CanBeNull]
        public Missile Missile;

        public float Mass
        {
            // Scales with both the part's own modifier and its size, e.g. the default modifier 1
            // on a size with VolumeModifier 2 gives twice BaseMass.
            get { return MissileConstants.BaseMass * MassModifier*Size.VolumeModifier; }
        }
        public float Drag
        {
            get { return MissileConstants.BaseDrag * DragModifier; }
        }
        public float AngularDrag
        {
            get { return MissileConstants.BaseAngularDrag * AngularDragModifier; }
        }
        protected virtual float VolumeUnitsFilled
        {
            get { return Size.VolumeModifier; }
        }
        /// <summary>
        /// The base fills the whole volume, so this is (V - V) / V = 0 unless a subclass reports
        /// fewer filled units.
        /// </summary>
        public virtual float VolumeFractionFree
        {
            get { return (Size.VolumeModifier - VolumeUnitsFilled) / Size.VolumeModifier; }
        }

        /// <summary>
        /// Guards PreDestroy so its work runs once even when Destroy and PreDestroy are both
        /// called.
        /// </summary>
        protected bool _isPreDestroyAlreadyCalled = false;

        public MissileSize Size { get; }
        public int IndexInMissile { get; private set; }
        public bool IsUnderWater
        {
            // Dereferences Missile, so it throws until AffectMissile has set it.
            get { return Missile.IsUnderWater(IndexInMissile); }
        }
        public Vector3 Position
        {
            get { return Missile.ComponentPosition(IndexInMissile); }
        }
        public ISafeMesh Mesh
        {
            get { return MissileMeshCache.GetMesh(MeshPath); }
        }

        protected MissileComponent(MissileSize size, UIParameterBag parameterBag)
        {
            Size = size;
            parameters = parameterBag;
        }
        /// <summary>
        /// Missile and the index are assigned before the hook runs so overrides can use them.
        /// </summary>
        public void AffectMissile(Missile targetMissile, int position)
        {
            Missile = targetMissile;
            IndexInMissile = position;
            AffectMissileFlowDown();
        }
        public virtual bool CanBePlaced(MissileBlueprint blueprint, int position)
        {
            return true;
        }
        
        protected virtual void AffectMissileFlowDown()
        {
        }
        /// <summary>
        /// The first call sets the flag; every later call returns at once.
        /// </summary>
        public virtual void PreDestroy()
        {
            if (_isPreDestroyAlreadyCalled)
            {
                return;
            }
            _isPreDestroyAlreadyCalled = true;
        }
        /// <summary>
        /// Routes through PreDestroy, so its run-once guard also covers destruction.
        /// </summary>
        public virtual void Destroy()
        {
            PreDestroy();
        }
        /// <summary>
        /// An index at or beyond Count is ignored silently; an accepted value is pushed through
        /// ControlSyncType with change processing enabled.
        /// </summary>
        public void SetParameterValue(int index, float value)
        {
            if (parameters.Count > index)
            {
                parameters[index].ControlSyncType(value, ChangeResponseType.DoProcessChangeResponse);
            }
        }

        /// <summary>
        /// Returns 0 for an index at or beyond Count instead of throwing.
        /// </summary>
        public float GetParameterValue(int index)
        {
            if (parameters.Count > index)
            {
                return parameters[index].Value;
            }
            return 0f;
        }
    }
}
