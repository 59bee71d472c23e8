/*
 * Answers which construct the avatar is looking at, standing over or is nearest to, caching each
 * answer until a periodic reset. Each query runs only the searches whose checked flag is still
 * false, then returns the first non-null result in a fixed priority order. Two searches are grid
 * casts from the movement interface's camera, one forward and one downward, and they share one
 * cast return object. The other two are distance lookups from this object's position. Update
 * clears every result and flag every 21 frames, so a cached answer is at most that old unless a
 * recast is forced.
 */
using UnityEngine;
using SeltaVel.Ftd.Blocks;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Core.Logger;
using SeltaVel.GridCasts;
namespace SeltaVel.Ftd.Avatar
{
	internal class ConstructableSelector : MonoBehaviour, I_All_ConstructableSelector, I_sco_ConstructableSelector
    {
        /// <summary>
        /// Supplies the camera transform for both casts. While it is null, the cast methods do
        /// nothing and their flags stay false.
        /// </summary>
        private I_All_Movement i_All_Movement;
        private GridCasting _ourCaster;

        public AllConstruct SC_lookedAt;
        public MainConstruct C_under;
        public MainConstruct C_close_in;



        public MainConstruct C_lookedAt;

		
		public MainConstruct C_close;
		

        /// <summary>
        /// A flag marks that its search has run since the last reset. A null result with a true
        /// flag means the search found nothing, not that it has not run yet.
        /// </summary>
        public bool SC_lookedAt_checked = false;
        public bool C_under_checked = false;
        public bool C_lookedAt_checked = false;

		
		public bool C_close_checked = false;
		public bool C_close_in_checked = false;
		
		
		private float look_distanceToCheck = 1000;
        private GridCastReturn _ourReturn = new GridCastReturn();

        public int count = 0;

        public void Awake()
        {
            _ourCaster = new GridCasting(_ourReturn);
        }

        /// <summary>
        /// Only fills an empty slot or replaces an sMovement instance; once any other interface is
        /// set, later calls are ignored.
        /// </summary>
        public void Set_I_All_Movement(I_All_Movement newInterface)
        {
            if (i_All_Movement == null || i_All_Movement is sMovement)
            {
                i_All_Movement = newInterface;
            }
        }

        public void Update()
        {
            // count runs from 1 to 21. On the 21st frame it exceeds 20, is zeroed and all caches
            // are cleared, so each search reruns on its next query.
            count++;
            //Avoid unnessesary useless calculations
            if (count > 20)
            {
                count = 0;



                C_close = null;
                C_close_checked = false;
                C_lookedAt = null;
                C_lookedAt_checked = false;

                SC_lookedAt = null;
                SC_lookedAt_checked = false;

                C_under = null;
                C_under_checked = false;
				
				C_close_in = null;
				C_close_in_checked = false;
            }


        }

        private void FindClosest()
        {
            C_close = StaticConstructablesManager.FindClosestConstructable(transform.position);
            C_close_checked = true;
        }

        private void FindClosestIn()
        {
            C_close_in = StaticConstructablesManager.FindClosestConstructableInBounds(transform.position,null);
            C_close_in_checked = true;
        }

        private void RayCastToFindUnder()
        {
            // Returning before the flag is set leaves C_under_checked false, so every later query
            // retries until an interface exists.
            if (i_All_Movement == null) return;

            Transform cam = i_All_Movement.GetCamTransform();

            C_under = null;
            C_under_checked = true;

            // Casts 20 units along the camera's local down axis.
            _ourReturn.Setup(cam.position, -cam.up, 20f, 1, false);

            _ourCaster.ReturnLightBlocks = true;
            _ourCaster.AllConstructs(StaticConstructablesManager.constructables, null);

            if (_ourReturn.HitSomething)
            {
                C_under = _ourReturn.FirstHit.BlockHit.GetConstructable() as MainConstruct;
            }

            // The return object is released right after reading because the look cast reuses it,
            // possibly within the same query.
            _ourReturn.FinishedWithForNow();
        }

        private void RayCastToFindConstructable()
        {
            if (i_All_Movement != null)
            {
                Transform cam = i_All_Movement.GetCamTransform();

                C_lookedAt = null;
                SC_lookedAt = null;

                C_lookedAt_checked = true;
                SC_lookedAt_checked = true;

                _ourReturn.Setup(cam.position, cam.forward, look_distanceToCheck, 1, false);

                _ourCaster.ReturnLightBlocks = true;
                _ourCaster.AllConstructs(StaticConstructablesManager.constructables, null);

                if (_ourReturn.HitSomething)
                {
                    // The hit block's main construct is kept, and its subconstruct too when it has
                    // one; the getters prefer the subconstruct.
                    C_lookedAt = _ourReturn.FirstHit.BlockHit.MainConstruct as MainConstruct;

                    if (_ourReturn.FirstHit.BlockHit.SubConstruct != null)
                    {
                        SC_lookedAt = _ourReturn.FirstHit.BlockHit.SubConstruct as SubConstruct;
                    }
                }

                _ourReturn.FinishedWithForNow();
            }
            else
            {
                // Both look flags stay false on this path, so the error is logged again on each
                // query until an interface is set.
                AdvLogger.LogError("No interface found");
            }
        }
        /// <summary>
        /// forceRecalc recasts even when a result is cached. The result is the subconstruct if any,
        /// else the main construct, else null.
        /// </summary>
        public AllConstruct Get_LookSC_LookC(bool forceRecalc = false)
        {
            if ((!SC_lookedAt_checked || !C_lookedAt_checked) || forceRecalc)
            {
                RayCastToFindConstructable();
            }
            return SC_lookedAt == null ? C_lookedAt == null ? null : (AllConstruct)C_lookedAt : (AllConstruct)SC_lookedAt;
        }

        public MainConstruct Get_CloseCRay()
        {
            if (!C_under_checked)
            {
                RayCastToFindUnder();
            }
            return C_under == null ? null : C_under;
        }

        public AllConstruct Get_LookSC_LookC_CloseC()
        {
            if (!SC_lookedAt_checked || !C_lookedAt_checked)
            {
                RayCastToFindConstructable();
            }

            if (!C_close_checked)
            {
                FindClosest();
            }

            return
                SC_lookedAt != null ? SC_lookedAt : 
                C_lookedAt != null ? C_lookedAt : 
                C_close != null ? C_close : null;
        }

        /// <summary>
        /// After running any pending searches, returns the first non-null of: looked-at
        /// subconstruct, looked-at construct, construct underneath, nearest construct.
        /// </summary>
        public AllConstruct Get_LookSC_LookC_CloseCRay_CloseC()
        {
            if (!SC_lookedAt_checked || !C_lookedAt_checked)
            {
                RayCastToFindConstructable();
            }

            if (!C_close_checked)
            {
                FindClosest();
            }

            if (!C_under_checked)
            {
                RayCastToFindUnder();
            }
            

			return
				SC_lookedAt != null ? SC_lookedAt : 
				C_lookedAt != null ? C_lookedAt : 
				C_under != null ? C_under : 
				C_close != null ? C_close : null;
        }

        public MainConstruct Get_CloseC()
        {
            if (!C_close_checked)
            {
                FindClosest();
            }
            return C_close == null ? null : C_close;
        }

        public MainConstruct Get_CloseC_in()
        {
            if (!C_close_in_checked)
            {
                FindClosestIn();
            }
            return C_close_in;
        }
		
		
		 public MainConstruct Get_LookC_CloseC()
        {
			
			// Only the main-construct flag is tested; the look cast always sets both look flags
			// together.
			if (!C_lookedAt_checked)
            {
                RayCastToFindConstructable();
            }
			
            if (!C_close_checked)
            {
                FindClosest();
            }

            
            return
				C_lookedAt != null ? C_lookedAt : 
				C_close != null ? C_close : null;
        }



    }
}
