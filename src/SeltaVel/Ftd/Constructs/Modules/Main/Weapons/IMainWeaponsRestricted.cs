/*
 * Declares a construct's weapon registry. Weapons are registered and cleared, looked up by integer
 * id through a sorted dictionary and scored as a whole. The registry also has a last-change time
 * and a source of new ids.
 */
using System.Collections.Generic;
using SeltaVel.Modding;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Weapons
{    
    public interface IMainWeaponsRestricted : IRestrictedModuleInterface
    {
        IEnumerable<ConstructableWeapon> GetAllWeapons();

        float GetWeaponScoreForEntireConstruct();

        SortedDictionary<int,ConstructableWeapon> WeaponsById { get; }

        float LastChangeTime { get; }

        int GetNextId();

        void RegisterWeapon(ConstructableWeapon weapon);

        bool ClearWeapon(ConstructableWeapon weapon);

        ConstructableWeapon GetWeaponById(int id);
    }
}
