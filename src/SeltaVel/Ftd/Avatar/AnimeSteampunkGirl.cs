/*
 * Builds an avatar model that is offered only when the Anime DLC is unlocked, loads its body from
 * the "animesteamgirl" asset bundle, and then adds dynamic-bone physics to it. SpawnIn creates the
 * "prefab" asset and makes both breast bones dynamic, each with colliders from the opposite breast
 * and from both arms. It also makes the hair bone dynamic. The MakeDynamicBone override tunes each
 * bone after the base class has built it.
 */
using SeltaVel.Core;
using SeltaVel.Core.Unity;
using SeltaVel.Dlcs;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public class AnimeSteampunkGirl : ModelConfigBase
	{
		/// <summary>
		/// Static, so all instances of this model share one loader and the bundle path is resolved
		/// once for the type.
		/// </summary>
		private static BundleLoader _bundle = new BundleLoader(Constants.Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "animesteamgirl");

		/// <summary>
		/// dlcName is filled in even when the DLC is locked, so a caller can tell the player what
		/// would unlock the model.
		/// </summary>
		public override bool IsUnlocked(out string dlcName)
		{
			string str = DlcUnlock.NameThisDlc(DlcName.Anime);
			dlcName = str;
			return DlcUnlock.IsUnlocked(DlcName.Anime);
		}

		public override int SortOrder => 5;

		public override string Name => "[Anime] Steampunk";

		public override string Description => "River rat as a Steampunk engineer";

		public override Transform SpawnIn(Transform transform)
		{
			var body = UseBundleLoader(transform, _bundle, "prefab");

			var torsoLeft = MakeDynamicBone(body, "breast_L", BoneType.Breast);
			var torsoRight = MakeDynamicBone(body, "breast_R", BoneType.Breast);

			var armRightCollider = MakeBoneCollider(body, "upper_arm_R", BoneDirection.Y, 0.2f, 0.05f, -0.1f);
			var armLeftCollider = MakeBoneCollider(body, "upper_arm_L", BoneDirection.Y, 0.2f, 0.05f, 0.1f);
			var forearmRightCollider = MakeBoneCollider(body, "forearm_R", BoneDirection.Y, 0.2f, 0.05f, -0.1f);
			var forearmLeftCollider = MakeBoneCollider(body, "forearm_L", BoneDirection.Y, 0.2f, 0.05f, 0.1f);
			var breastLeftCollider = MakeBoneCollider(body, "breast_L", 0.05f);
			var breastRightCollider = MakeBoneCollider(body, "breast_R", 0.05f);
			// Each breast bone collides with the opposite breast and with all four arm segments,
			// but not with its own collider.
			AddCollidersToBone(torsoLeft, breastRightCollider, armRightCollider, forearmRightCollider,
				armLeftCollider, forearmLeftCollider);
			AddCollidersToBone(torsoRight, breastLeftCollider, armRightCollider, forearmRightCollider,
				armLeftCollider, forearmLeftCollider);

			// Make hair a dynamic bone.
			MakeDynamicBone(body, "hair", BoneType.Hair);
			return body;
		}

		/// <summary>
		/// A null from the base is passed on unchanged, so callers must allow for it. Breasts get a
		/// 0.05 radius, and hair gets its stiffness, damping and elasticity set. Any other bone
		/// type keeps the base values.
		/// </summary>
		public override DynamicBone MakeDynamicBone(Transform root, string transformName, BoneType boneType)
		{
			var boneStruct = base.MakeDynamicBone(root, transformName, boneType);
			if (boneStruct == null)
				return null;
			switch (boneType)
			{
				case BoneType.Breast:
					boneStruct.m_Radius = 0.05f;
					break;
				case BoneType.Hair:
					boneStruct.m_Stiffness = 0.15f;
					boneStruct.m_Damping = 0.1f;
					boneStruct.m_Elasticity = 0.1f;
					break;
			}

			return boneStruct;
		}

		/// <summary>
		/// A new list is built on each read, so a caller can change it without affecting later
		/// reads.
		/// </summary>
		public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>()
		{
			"GlassesForehead",
			"Hair",
			"Head"
		};
	}
}
