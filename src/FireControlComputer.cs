/*
 * Weapon-typed block with no aiming, firing or secondary behaviour of its own. It keeps a list of
 * weapons and counts how many of the live ones face forwards, backwards, left or right relative to
 * a given heading. It reports whether its control script is commanding a given weapon slot. It
 * adds itself to the construct's fire control computer store when it becomes available, and
 * removes itself when it is lost.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Serialisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Weapons;

public class FireControlComputer : ConstructableWeapon
{
   			    public static ILocFile _locFile;
   			    static FireControlComputer()
   			    {
   				    _locFile = SeltaVel.Localisation.Loc.GetFile("Control_FireControlComputer");
   			    }

   					/// <summary>
   					/// Entries may be null or dead; AssessWeaponPlacement skips both kinds.
   					/// </summary>
   					public List<ConstructableWeapon> weaponObj = new List<ConstructableWeapon>();

   					/// <summary>
   					/// The four counters are rebuilt by each AssessWeaponPlacement call and hold
   					/// counts of live weapons only.
   					/// </summary>
   					public int assetForwards;
   					public int assetBackwards;
   					public int assetLeft;
   					public int assetRight;

   					public override void WeaponStart()
   					{
   					
   					}

   					/// <summary>
   					/// Returns false when there is no control script or it reports IsNull, so
   					/// callers need no null check of their own.
   					/// </summary>
   					public bool IsSendingCommandsToWeaponsInSlot(int slotOfInterest)
   					{
   						if (controlScript != null && !controlScript.IsNull)
   							return controlScript.IsControllingRightNow(slotOfInterest);
   						return false;
   					}
   					
   					public override void CheckDirection(WeaponStatusReturn WSR)
   					{
   					}

   					public override void Fire(FiredMunitionReturn FMR, bool IsManualFire = false)
   					{
   					}

   					/// <summary>
   					/// Classification uses exact equality, so any other angle such as 45 is not
   					/// counted and the four totals can be lower than the number of live weapons.
   					/// For example, angles 0, -90, 180 and 45 give forwards 1, left 1, backwards 1
   					/// and nothing for the fourth.
   					/// </summary>
   					public void AssessWeaponPlacement(float myForwards)
   					{
   						// Without this reset, repeated calls would keep adding to the previous
   						// totals.
   						assetForwards = 0;
   						assetBackwards = 0;
   						assetLeft = 0;
   						assetRight = 0;

   						float angle;
   						foreach (ConstructableWeapon t in weaponObj.Where(t => t != null && t.IsAlive))
   						{
   							angle = t.GetRelationshipToAngle(myForwards);
   							if (angle == 0)
   								assetForwards++;
   							else if (angle == 90 || angle == 90 - 360)
   								assetRight++;
   							else if (angle == 180 || angle == -180)
   								assetBackwards++;
   							else if (angle == 270 || angle == -90)
   								assetLeft++;
   						}
   					}

   					protected override void AppendToolTip(ProTip tip)
   					{
   						base.AppendToolTip(tip);

   						tip.SetSpecial_Name(_locFile.Get("SpecialName", "Fire Control Computer", true), _locFile.Get("SpecialDescription", "Allows the player to control all weapons on the vehicle without maintaining close proximity to them. Just look and press fire when the correct weapon slot is selected.", true));
   						tip.InfoOnly = true;
   					}

   					public override void Secondary(UnityEngine.Transform T)
   					{
   						
   					}

   					public override void StateChanged(IBlockStateChange change)
   					{
   						BlockStateChanged(change);
   						if (change.IsAvailableToConstruct)
   						{
   							MainConstruct.iBlockTypeStorage.FireControlComputerStore.Add(this);
   							// The return keeps registration and removal exclusive for a single
   							// state change.
   							return;
   						}
   						if (change.IsLostToConstructOrConstructLost)
   						{
   							MainConstruct.iBlockTypeStorage.FireControlComputerStore.Remove(this);
   						}
   					}

   					public override enumWeaponType WeaponType
   					{
   						get { return enumWeaponType.fireControlComputer; }
   					}

   					public override bool IsAmmoRestriction { get; } = false;
}
