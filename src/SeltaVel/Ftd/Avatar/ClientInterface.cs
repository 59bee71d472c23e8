/*
 * Acts as a registry of the avatar's subsystem interfaces. Other code stores each implementation
 * through its Set_ method and reads it back through the matching Get_ method, with one private
 * field per interface and nothing in between. Every field starts null, so a getter returns null
 * until its setter has run, and callers need the setters called first. Awake puts the component in
 * a static field that GetInterface returns, so the most recently awakened component becomes the
 * shared access point.
 */
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.Avatar.Repair;
using SeltaVel.Ftd.DamageLogging;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
    public class ClientInterface : MonoBehaviour
        , I_c_cInterface
        , I_All_cInterface
    {

        /// <summary>
        /// Each of these references changes only through its own setter and can be replaced at any
        /// time by a later call; no getter checks for null.
        /// </summary>
        private I_All_Movement i_All_Movement = null;
        private I_All_cBuild i_All_cBuild = null;
        private I_world_cBuild i_world_cBuild = null;
        private I_All_ConstructableSelector i_All_ConstructableSelector = null;
        private I_world_cControl i_world_cControl = null;
        private I_world_cMovement i_world_cMovmenet = null;
        private I_world_cRepair i_world_cRepair = null;
        private I_world_cItem i_world_cItem = null;
        private I_world_cCameraControl i_world_cCameraControl = null;
        private I_cControl_cCameraControl i_cControl_cCameraControl = null;
        /// <summary>
        /// Stored and returned the same way as the subsystem references, through SetGunnerReward
        /// and GetGunnerReward.
        /// </summary>
        private IDamageLogger _gunnerReward = null;
        private IGlobalPosition _globalPositionObject;

        /// <summary>
        /// Only stores the reference; the object's position is read wherever
        /// GetGlobalPositionObject is used.
        /// </summary>
        public void SetGlobalPositionObject(IGlobalPosition globalPositionObject)
        {
            _globalPositionObject = globalPositionObject;
        }

        public void Set_I_world_cMovement(I_world_cMovement instance)
        {
            i_world_cMovmenet = instance;
        }

        public void Set_I_All_Movement(I_All_Movement instance)
        {
            i_All_Movement = instance;
        }

        public void Set_I_world_cControl(I_world_cControl instance)
        {
            i_world_cControl = instance;
        }

        public void Set_I_All_cBuild(I_All_cBuild instance)
        {
            i_All_cBuild = instance;
        }

        public void Set_I_world_cRepair(I_world_cRepair instance)
        {
            i_world_cRepair = instance;
        }

        public void Set_I_world_cItem(I_world_cItem instance)
        {
            i_world_cItem = instance;
        }

        public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance)
        {
            i_All_ConstructableSelector = instance;
        }

        public void Set_I_world_cBuild(I_world_cBuild instance)
        {
            i_world_cBuild = instance;
        }

        public void Set_I_world_cCameraControl(I_world_cCameraControl instance)
        {
            i_world_cCameraControl = instance;
        }

        public void Set_I_cControl_cCameraControl(I_cControl_cCameraControl instance)
        {
            i_cControl_cCameraControl = instance;
        }

        public void SetGunnerReward(IDamageLogger instance)
        {
            _gunnerReward = instance;
        }

        public IDamageLogger GetGunnerReward()
        {
            return _gunnerReward;
        }

        public I_world_cMovement Get_I_world_cMovement()
        {
            return i_world_cMovmenet;
        }

        public I_world_cControl Get_I_world_cControl()
        {
            return i_world_cControl;
        }

        public I_All_cBuild Get_I_All_cBuild()
        {
            return i_All_cBuild;
        }

        public I_All_ConstructableSelector Get_I_All_ConstructableSelector()
        {
            return i_All_ConstructableSelector;
        }

        public I_world_cBuild Get_I_world_cBuild()
        {
            return i_world_cBuild;
        }

        public I_All_Movement Get_I_All_Movement()
        {
            return i_All_Movement;
        }

        public I_world_cCameraControl Get_I_world_cCameraControl()
        {
            return i_world_cCameraControl;
        }

        public I_cControl_cCameraControl Get_I_cControl_cCameraControl()
        {
            return i_cControl_cCameraControl;
        }
        
        public I_world_cItem Get_I_world_cItem()
        {
            return i_world_cItem;
        }

        public IGlobalPosition GetGlobalPositionObject()
        {
            return _globalPositionObject;
        }

        public I_world_cRepair Get_I_world_cRepair()
        {
            return i_world_cRepair;
        }

        /// <summary>
        /// One slot shared by every instance of the component, held as the wider I_All_cInterface
        /// type.
        /// </summary>
        private static I_All_cInterface me;

        /// <summary>
        /// Returns null before any instance has awoken, and again after the registered instance is
        /// destroyed.
        /// </summary>
        public static I_All_cInterface GetInterface()
        {
            return me;
        }

        public void Awake()
        {
            // A later Awake on another instance overwrites this, so with several instances alive
            // the static refers to the newest.
            me = this;

        }

        public void OnDestroy()
        {
            // The identity check stops the destruction of an older instance from clearing the
            // registration of a newer one.
            if (me == this)
            {
                me = null;
            }
        }
    }
}
