/*
 * Collects weapons from this construct and all subconstructs below it, sums their weapon scores,
 * and keeps a sorted map from weapon id to weapon. RegisterWeapon and ClearWeapon maintain the map
 * and record the game time of each change in LastChangeTime. LastChangeTime stays at
 * float.MaxValue until the first such call.
 */
using System.Collections.Generic;

using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Weapons
{
	[ConstructModule(typeof(IMainWeapons), typeof(IMainWeaponsRestricted))]
	public class MainConstructWeapons : MainConstructModule, IMainWeapons, IMainWeaponsRestricted
	{
        public SortedDictionary<int, ConstructableWeapon> WeaponsById { get; } = new SortedDictionary<int, ConstructableWeapon>();

        public float LastChangeTime { get; private set; } = float.MaxValue;

		public MainConstructWeapons(MainConstruct C) : base(C)
		{
		}

		public float GetWeaponScoreForEntireConstruct()
		{
			float totalScore = _construct.WeaponryRestricted.GetWeaponScore();

			foreach (var ac in _construct.AllBasicsRestricted.AllSubconstructsBelowUs)
			{
				totalScore += ac.WeaponryRestricted.GetWeaponScore();
			}

			return totalScore;
		}

		public IEnumerable<ConstructableWeapon> GetAllWeapons()
		{
			foreach (var weapon in _construct.WeaponryRestricted.Weapons) yield return weapon;
		
			foreach (var ac in _construct.AllBasicsRestricted.AllSubconstructsBelowUs)
			{
				foreach (var weapon in ac.WeaponryRestricted.Weapons) yield return weapon;
			}
		}

		protected override void CleanUp(Common.Modules.CleanUpPhase phase)
		{
			if (phase == Common.Modules.CleanUpPhase.BlockMop)
			{
			}
		}

		public int GetNextId()
		{
			// Walks the sorted keys and returns one past the end of the unbroken run starting at
			// 1. For example, keys {1,2,4} give 3, an empty map gives 1, and {2,3} gives 1.
			int result = 0;

			foreach (var key in WeaponsById.Keys)
			{
				if (key > result + 1)
				{
					break;
				}

				result = key;
			}
			return result + 1;
		}

		public void RegisterWeapon(ConstructableWeapon weapon)
		{
			int id = weapon.IdSet.Id.Us;
			// A weapon keeps its id unless the id is below 1 or held by a different weapon. In
			// that case it gets the lowest free id. Either way, the id is then locked for the
			// session.
			if (id < 1 || (WeaponsById.ContainsKey(id) && WeaponsById[id] != weapon))
			{
				id = GetNextId();
				weapon.IdSet.Id.Us = id;
			}

			WeaponsById[id] = weapon;
			weapon.IdSet.Id.LockedForThisSession = true;
			LastChangeTime = GameTimer.Instance.TimeCache;
		}

		public bool ClearWeapon(ConstructableWeapon weapon)
		{
			bool result = false;
			ConstructableWeapon constructableWeapon;

			if (WeaponsById.TryGetValue(weapon.IdSet.Id.Us, out constructableWeapon))
			{
				// The entry is only removed when it holds this same weapon; LastChangeTime is
				// updated either way.
				if (constructableWeapon == weapon)
				{
					WeaponsById.Remove(weapon.IdSet.Id.Us);
					result = true;
				}
			}

			LastChangeTime = GameTimer.Instance.TimeCache;
			return result;
		}

		public ConstructableWeapon GetWeaponById(int id)
		{
			ConstructableWeapon weapon;
			return WeaponsById.TryGetValue(id, out weapon) ? weapon : null;
		}
	}
}
