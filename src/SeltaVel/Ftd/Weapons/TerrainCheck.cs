/*
 * Routes a weapon to a laser or a cannon check by its type and passes any other type; as written,
 * both checks also return true.
 */
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Weapons
{
  public class TerrainCheck
  {
    public bool Check(ConstructableWeapon CW)
    {
      return CW.WeaponType == enumWeaponType.laser ? this.LaserCheck(CW) : CW.WeaponType == enumWeaponType.cannon ? this.CannonCheck(CW) : true;
    }

    private bool LaserCheck(ConstructableWeapon CW)
    {
      return true;
    }

    private bool CannonCheck(ConstructableWeapon CW)
    {
      return true;
    }
  }
}
