/*
 * Tracks the weapons registered on a construct and sorts each into a facing list by its local
 * forward direction. Registration adds the weapon to the full list and, when it points close
 * enough along forward, back, right or left, to that direction's list. Unregistering removes it
 * from both. Duplicate registration and unknown removal only log an error. Weapons facing up, down
 * or in between are kept in the full list but in no direction list. The weapon score is the sum of
 * every registered weapon's priority. In the structure cleanup phase the full list is cleared and
 * set to null, while the direction lists are left as they are.
 */
using System.Collections.Generic;
using SeltaVel.Constructs;
using SeltaVel.Modding;
using SeltaVel.Core.Logger;
using SeltaVel.Common.Modules;
using UnityEngine;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Constructs.Modules.All.Weapons
{
    [ConstructModule(typeof(IWeaponry), typeof(IWeaponryRestricted))]
    public class AllConstructWeapons : AllConstructModule, IWeaponry
	{
        public List<ConstructableWeapon> ForwardWeapons { get; } = new List<ConstructableWeapon>();

        public List<ConstructableWeapon> BackwardWeapons { get; } = new List<ConstructableWeapon>();

        public List<ConstructableWeapon> RightWeapons { get; } = new List<ConstructableWeapon>();

        public List<ConstructableWeapon> LeftWeapons { get; } = new List<ConstructableWeapon>();

        public List<ConstructableWeapon> Weapons { get; private set; } = new List<ConstructableWeapon>();

		public AllConstructWeapons(AllConstruct construct) : base(construct)
        {
        }

		public void RegisterWeapon(ConstructableWeapon constructableWeapon)
		{
			// Contains is a linear search, so each registration costs one pass over the registered
			// weapons.
			if (!Weapons.Contains(constructableWeapon))
			{
				Weapons.Add(constructableWeapon);

                // The direction is taken from the weapon's forward at this moment, and
                // unregistering looks it up again the same way.
                var directionList = GetDirectionList((Vector3)constructableWeapon.LocalForward);
                directionList?.Add(constructableWeapon);
            }
			else
			{
				AdvLogger.LogError("Trying to register a weapon has already been registered");
			}
		}

		public void UnregisterWeapon(ConstructableWeapon constructableWeapon)
		{
			if (Weapons.Contains(constructableWeapon))
			{
				Weapons.Remove(constructableWeapon);

                var directionList = GetDirectionList((Vector3)constructableWeapon.LocalForward);
                directionList?.Remove(constructableWeapon);
            }
			else
			{
				AdvLogger.LogError("Trying to unregister a weapon that was never registered");
			}
		}

        public float GetWeaponScore()
        {
            float weaponScore = 0;
            // An empty construct scores 0.
            for (int i = 0; i < Weapons.Count; i++)
            {
                weaponScore += Weapons[i].GetPriority();
            }
            return weaponScore;
        }

        private List<ConstructableWeapon> GetDirectionList(Vector3 localForwards)
        {
            // A dot product above 0.8 means, for a unit vector, within about 37 degrees of the
            // axis. A forward of (0, 0.6, 0.8) goes to the forward list, while (0, 0.8, 0.6)
            // matches no axis.
            if (Vector3.Dot(Vector3.forward, localForwards) > 0.8f)
            {
                return ForwardWeapons;
            }
            else if (Vector3.Dot(Vector3.back, localForwards) > 0.8f)
            {
                return BackwardWeapons;
            }
            else if (Vector3.Dot(Vector3.right, localForwards) > 0.8f)
            {
                return RightWeapons;
            }
            else if (Vector3.Dot(Vector3.left, localForwards) > 0.8f)
            {
                return LeftWeapons;
            }

            // Null tells the callers to skip the direction lists for this weapon.
            return null;
        }

        protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.Structure)
			{
				// After this phase Weapons is null, so later calls to any method that reads it
				// will throw.
				Weapons.Clear();
				Weapons.TrimExcess();
				Weapons = null;
			}
		}
	}
}
