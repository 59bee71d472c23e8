/*
 * Debug weapon that, on left click, casts from the camera along its forward direction. It applies
 * one fixed MiscSimpleDamageDescription to the first damageable object hit, credited to the item's
 * gunner.
 */
using SeltaVel.Ftd.DamageModels;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Items
{
	public class DeathRay : CharacterItem
	{
		public static ILocFile _locFile;
		
		static DeathRay()
		{
			_locFile = Loc.GetFile("Avatar_Items_DeathRay");
		}

		public override void LeftClick()
		{
			MiscSimpleDamageDescription damageInfo = new MiscSimpleDamageDescription(gunner, 100000f, 100f);

			Transform cameraTransform = CameraManager.GetSingleton().transform;
			// Builds a fresh GridCastReturn instead of using the shared caster, and asks for light
			// blocks so they can be struck too.
			GridCastReturn gridCastReturn = GridCasting.GridCastAllConstructables(new GridCastReturn(cameraTransform.position, cameraTransform.forward, 300f, 1, false)
			{
				ReturnLightBlocks = true,
			});

			if (gridCastReturn.HitSomething)
			{
				gridCastReturn.FirstHit.DamageableObject.ApplyDamage(damageInfo);
			}

			gridCastReturn.FinishedWithForNow();

		}

		public override string PrimaryFunctionDescription
		{
			get { return _locFile.Get("String_PrimaryFunctioN", "Kill", true); }
		}
	}
}
