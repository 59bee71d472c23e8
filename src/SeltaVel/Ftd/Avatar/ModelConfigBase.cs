/*
 * Describes the selectable avatar models. An abstract base supplies shared helpers: spawning a
 * model from an asset bundle, setting its animation controller and layer, and adding spring bones
 * with colliders. Each concrete class gives a name, description, sort order, unlock check, spawn
 * routine and a list of part names hidden in first person. Bundle-based models spawn through
 * UseBundleLoader, which falls back to a copy of the Rambot resource when no prefab can be loaded.
 * RinModel and SakuraModel then rig chest bones; they create bones and colliders first, link them,
 * and only then call UpdateParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
    public abstract class ModelConfigBase : IModelConfig
    {
        /// <summary>
        /// Static, so one loader for the "avatar" bundle is shared by every model class; it
        /// supplies the animator controller applied to bundle-spawned models.
        /// </summary>
        private static BundleLoader _avatarAnimBundle =
            new BundleLoader(Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "avatar");

        public abstract int SortOrder { get; }

        /// <summary>
        /// Implementations set dlcName to the display name of the DLC that unlocks the model and
        /// return whether it is available; RambotModel returns true.
        /// </summary>
        public abstract bool IsUnlocked(out string dlcName);

        public abstract string          Name                                { get; }
        public abstract string          Description                         { get; }
        public abstract Transform       SpawnIn(Transform transform);
        public abstract List<string> PartsToBeInvisibleInFirstPerson { get; }
        /// <summary>
        /// Among the models here only RambotModel overrides this to return true.
        /// </summary>
        public virtual  bool  AreRepairArmsPresent     { get { return false; } }
        public virtual  string ItemPlacementMeshName { get { return "item placement"; } }

        /// <summary>
        /// Looks for an Animator on the given object itself, not on its children. When there is
        /// none, the model keeps its current animation setup.
        /// </summary>
        public void ApplyDefaultHumanoidAnimationController(GameObject modelGameObjectWithAnimationController)
        {
            var animator = modelGameObjectWithAnimationController.GetComponent<Animator>();

            if (animator != null)
            {
                _avatarAnimBundle.GetThing("AnimeController", out RuntimeAnimatorController riggedAnime);
                animator.runtimeAnimatorController = riggedAnime;
                // Root motion is turned off, so animations do not move the model's transform
                // relative to its parent.
                animator.applyRootMotion           = false;
            }
        }

        public void MakeModelPlayerLayer(GameObject gameObject)
        {
            gameObject.SetLayerRecursive(Layers.Avatar);
        }

        /// <summary>
        /// Looks the GUID up among the configured asset bundles. When nothing matches, a null
        /// loader is passed on, so UseBundleLoader produces the Rambot fallback model.
        /// </summary>
        public Transform UseAssetBundleGuid([NotNull] Transform parent, Guid guid, string objectToLoad = "prefab")
        {
            if (Configured.i.AssetBundles.Find(guid, out AssetBundleDefinition definition))
                return UseBundleLoader(parent, definition.Loader, objectToLoad);

            return UseBundleLoader(parent, null);
        }

        /// <summary>
        /// Returns the transform of a new child of parent named "model". A prefab is used when the
        /// bundle is non-null and contains objectToLoad; a missing prefab is logged. Otherwise a
        /// Rambot copy is spawned.
        /// </summary>
        public Transform UseBundleLoader([NotNull] Transform parent, [CanBeNull] BundleLoader bundle, string objectToLoad = "prefab")
        {
            GameObject go = null;

            // A plain reference test on the loader object, done before any attempt to read from
            // it.
            if (!ReferenceEquals(bundle, null))
            {
                if (bundle.GetThing(objectToLoad, out GameObject prefab))
                {
                    go = UnityEngine.Object.Instantiate(prefab, parent);
                    // Zeroing the local pose places the model exactly at the parent's origin and
                    // orientation, whatever the prefab was saved with.
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                    ApplyDefaultHumanoidAnimationController(go);
                    MakeModelPlayerLayer(go.gameObject);
                }
                else
                {
                    AdvLogger.LogError("Could not load the prefab from the asset bundle");
                }
            }

            // The fallback path does not apply the default animation controller or the Avatar
            // layer, unlike the bundle path above.
            if (go == null)
                go = R_Avatars.Rambot.InstantiateACopy(parent);

            // Both paths rename the spawned object, so callers see the same name whichever model
            // was spawned.
            go.name = "model";

            return go.transform;
        }

        /// <summary>
        /// Searches the whole hierarchy under root for the named transform and adds a DynamicBone
        /// rooted at it, updated with the physics step. The base sets low stiffness, elasticity and
        /// damping and full inertia; the RinModel and SakuraModel overrides change some of these
        /// values afterwards.
        /// </summary>
        public virtual DynamicBone MakeDynamicBone(Transform root, string transformName, BoneType type)
        {
            var boneTransform = root.FindInHierarchy(transformName);

            if (boneTransform != null)
            {
                var dynamicBone = boneTransform.gameObject.AddComponent<DynamicBone>();

                dynamicBone.m_Root         = boneTransform;
                dynamicBone.m_UpdateMode   = DynamicBone.UpdateMode.AnimatePhysics;
                dynamicBone.m_Stiffness    = 0.05f;
                dynamicBone.m_Damping      = 0.001f;
                dynamicBone.m_Inert        = 1.0f;
                dynamicBone.m_Elasticity   = 0.05f;

                return dynamicBone;
            }

            AdvLogger.LogError("Could not find " + transformName + " in " + root.name);

            return null;
        }

        /// <summary>
        /// Shortcut for a collider along Y with zero height and zero centre offset, so only the
        /// radius differs between callers.
        /// </summary>
        public virtual DynamicBoneCollider MakeBoneCollider(Transform   root,
                                                            string      transformName,
                                                            float       radius)
        {
            return MakeBoneCollider(root, transformName, BoneDirection.Y, 0.0f, radius, 0.0f);
        }

        /// <summary>
        /// Adds a DynamicBoneCollider to the named transform, with its direction, height, radius
        /// and a centre shifted along the chosen axis.
        /// </summary>
        public virtual DynamicBoneCollider MakeBoneCollider(Transform   root,
                                                            string      transformName,
                                                            BoneDirection direction,
                                                            float       height,
                                                            float       radius,
                                                            float       offset)
        {
            // A missing transform name is logged and null is returned.
            var colliderTransform = root.FindInHierarchy(transformName);

            if (colliderTransform == null)
            {
                AdvLogger.LogError("Could not find " + transformName + " in " + root.name);
                return null;
            }

            // The component is added to the transform found by name, so a bone and a collider made
            // for the same name share one GameObject.
            var boneCollider = colliderTransform.gameObject.AddComponent<DynamicBoneCollider>();

            boneCollider.m_Direction = direction;
            boneCollider.m_Height    = height;
            boneCollider.m_Radius    = radius;

            // The offset goes on the axis named by direction. For example, X with offset -0.1
            // gives a centre of (-0.1, 0, 0).
            switch (direction)
            {
                case BoneDirection.X:
                    boneCollider.m_Center = new Vector3(offset, 0, 0);
                    break;
                case BoneDirection.Y:
                    boneCollider.m_Center = new Vector3(0, offset, 0);
                    break;
                case BoneDirection.Z:
                    boneCollider.m_Center = new Vector3(0, 0, offset);
                    break;
                default:
                    // By this point the collider component has already been added to the
                    // GameObject.
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }

            return boneCollider;
        }

        /// <summary>
        /// Replaces the bone's collider list with a new one holding the given colliders. Nothing
        /// happens when the bone is null or no colliders are passed, so a bone whose lookup failed
        /// can still be handed in.
        /// </summary>
        public void AddCollidersToBone(DynamicBone bone, params DynamicBoneCollider[] colliders)
        {
            if (bone != null && colliders.Length > 0)
            {
                bone.m_Colliders = new List<DynamicBoneColliderBase>();

                foreach (var c in colliders)
                    bone.m_Colliders.Add(c);
            }
        }
    }

    /// <summary>
    /// Spawns the NanaEpClothed resource directly rather than from a bundle, so only the Avatar
    /// layer is set and no animation controller is applied. Its SortOrder of 7 is the same as
    /// Nana01Long's.
    /// </summary>
    public class Nana01EP : NanaModel
    {
        public override  int         SortOrder                          { get { return 7; } }
        public override string        Name                                 { get { return "[Anime] Nana exotic blazer and skirt, fancy hair"; } }
        public override string        Description                          { get { return "River rat as a more formally dressed Anime character"; } }

        /// <summary>
        /// Each read builds a new list holding three part names.
        /// </summary>
        public override List<string> PartsToBeInvisibleInFirstPerson { get { return (new List<string> {"Cos01_HS_Uniform_EP", "Body", "nana_hair_R_pony"}); } }

        public override Transform SpawnIn(Transform transform)
        {
            var model = R_Avatars.NanaEpClothed.InstantiateACopy(transform);
            model.name = "model";
            MakeModelPlayerLayer(model);

            return model.transform;
        }
    }

    /// <summary>
    /// Spawns a copy of the Dancer1 resource and puts it on the Avatar layer.
    /// </summary>
    public class Nana01Long : NanaModel
    {
        public override int    SortOrder { get { return 7; } }
        public override List<string> PartsToBeInvisibleInFirstPerson { get { return (new List<string> {"cos01.HS_Uniform", "Body"}); } }
        
        public override Transform SpawnIn(Transform transform)
        {
            var model = R_Avatars.Dancer1.InstantiateACopy(transform);
            model.name = "model";
            MakeModelPlayerLayer(model);
            return model.transform;
        }

        public override string Name => "[Anime] Nana blazer and skirt, long hair";

        public override string Description => "River rat as a formally dressed Anime character";
    }

    /// <summary>
    /// Shared unlock rule for the Nana models: both report and check the Anime DLC.
    /// </summary>
    public abstract class NanaModel : ModelConfigBase
    {
        public override bool IsUnlocked(out string dlcName)
        {
            dlcName = Dlcs.DlcUnlock.NameThisDlc(Dlcs.DlcName.Anime);
            return Dlcs.DlcUnlock.IsUnlocked(Dlcs.DlcName.Anime);
        }
    }

    /// <summary>
    /// The model with no DLC requirement: the unlock check returns true, SortOrder is 0, and it
    /// spawns a copy of the Rambot resource without changing its layer.
    /// </summary>
    public class RambotModel : ModelConfigBase
    {
        public override int SortOrder => 0;

        public override bool IsUnlocked(out string dlcName)
        {
            dlcName = "";

            return true;
        }

        public override string Name                           { get { return "Rambot"; } }
        public override string Description                    { get { return "Rambot is the primary avatar in From the Depths. The few inhabitants of Neter who have seen Rambot and lived suspect the River-rat might be inside the suit."; } }
        public override Transform SpawnIn(Transform transform)
        {
            var model = R_Avatars.Rambot.InstantiateACopy(transform);
            model.name = "model";
            return model.transform;
        }
        /// <summary>
        /// The only model here that reports repair arms.
        /// </summary>
        public override bool AreRepairArmsPresent => true;

        public override List<string> PartsToBeInvisibleInFirstPerson { get { return new List<string>() { "left upper arm", "body"  };  } }
    }
    
    /// <summary>
    /// Loads its model from the "rin" bundle and rigs two chest spring bones that are kept apart by
    /// each other's collider and by shoulder colliders.
    /// </summary>
    public class RinModel : ModelConfigBase
    {
        /// <summary>
        /// Static, so one "rin" loader is shared by all instances of this class.
        /// </summary>
        private static BundleLoader _bundle = new BundleLoader(Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "rin");

        public override int SortOrder => 14;

        public override Transform SpawnIn(Transform transform)
        {
            // If the bundle has no prefab, this is the Rambot fallback. Any transform below that
            // cannot be found is logged and comes back as null.
            var model = this.UseBundleLoader(transform, _bundle);

            // Bone Rig
            var rBreast = MakeDynamicBone(model, "Chest_R", BoneType.Breast);
            var lBreast = MakeDynamicBone(model, "Chest_L", BoneType.Breast);
            // Each chest transform gets both a spring bone and a 0.05-radius collider on the same
            // GameObject.
            var rBreastBone = MakeBoneCollider(model, "Chest_R", 0.05f);
            var lBreastBone = MakeBoneCollider(model, "Chest_L", 0.05f);
            // The shoulder colliders run along X with height 0.2 and radius 0.05. Their centres
            // are shifted 0.1 along X for the left shoulder and -0.1 for the right.
            var lShoulder = MakeBoneCollider(model, "Shoulder_L", BoneDirection.X, 0.2f, 0.05f, 0.1f);
            var rShoulder = MakeBoneCollider(model, "Shoulder_R", BoneDirection.X, 0.2f, 0.05f, -0.1f);

            // Each chest bone collides with the opposite chest collider and both shoulders, not
            // with the collider on its own transform.
            AddCollidersToBone(rBreast, lBreastBone, rShoulder, lShoulder);
            AddCollidersToBone(lBreast, rBreastBone, rShoulder, lShoulder);
            // UpdateParameters comes after the colliders and overridden settings are in place; the
            // null-conditional skips bones whose transform lookup failed.
            rBreast?.UpdateParameters();
            lBreast?.UpdateParameters();

            return model;
        }

        /// <summary>
        /// Runs the base setup first, then overwrites elasticity, stiffness and damping and sets
        /// end length and radius. For example, stiffness ends as 0.1 instead of the base 0.05, and
        /// damping ends as 0 instead of 0.001.
        /// </summary>
        public override DynamicBone MakeDynamicBone(Transform root, string transformName, BoneType boneType)
        {
            var bone = base.MakeDynamicBone(root, transformName, boneType);

            if (bone == null)
                return null;

            bone.m_EndLength = 1.0f;
            bone.m_Radius = 0.05f;
            bone.m_Elasticity = 0.05f;
            bone.m_Stiffness = 0.1f;
            bone.m_Damping = 0f;

            return bone;
        }

        /// <summary>
        /// Available under the Anime DLC, as are the Nana models and Yuka.
        /// </summary>
        public override bool IsUnlocked(out string dlcName)
        {
            dlcName = Dlcs.DlcUnlock.NameThisDlc(Dlcs.DlcName.Anime);

            return Dlcs.DlcUnlock.IsUnlocked(Dlcs.DlcName.Anime);
        }

        public override string Name => "Rin";
        public override string Description => "General Rin" ;

        /// <summary>
        /// Each read returns a new list of eleven part names.
        /// </summary>
        public override List<string> PartsToBeInvisibleInFirstPerson { get { return new List<string>()
        {
            "BikiniB" ,
            "Eye_base" ,
            "Face_A" ,
            "FaceB" ,
            "cheek" ,
            "Rin_skin" ,
            "Rin_hair" ,
            "Rin_hat" ,
            "Eye" ,
            "Lash" ,
            "Brow"
        };  } }
    }

    /// <summary>
    /// Loads its model from the "robotgirl" bundle and is unlocked by the Humans DLC. Its SortOrder
    /// of 2 is the same as SpacewomanModel's.
    /// </summary>
    public class RobotGirl : ModelConfigBase
    {
        private static BundleLoader _bundle = new BundleLoader(Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "robotgirl");

        public override int SortOrder => 2;

        public override Transform SpawnIn(Transform transform)
        {
            return UseBundleLoader(transform, _bundle);
        }

        public override bool IsUnlocked(out string dlcName)
        {
            dlcName = Dlcs.DlcUnlock.NameThisDlc(Dlcs.DlcName.Humans);
            return Dlcs.DlcUnlock.IsUnlocked(Dlcs.DlcName.Humans);
        }

        public override string Name => "Robotic woman";
        public override string Description => "A remotely operated robotic woman";
        public override List<string> PartsToBeInvisibleInFirstPerson
        {
            get
            {
                return new List<string>()
            {
                "helmet2" ,
                "Head_Robot_Girl1" ,
                "Head_eyeRt_Robot_Girl" ,
                "Head_eyeLt_Robot_Girl" ,
                "Neck"
            };
            }
        }
    }


    /// <summary>
    /// Built the same way as RinModel, from the "sakura" bundle: same chest rig, bone settings,
    /// Anime DLC check and SortOrder of 14.
    /// </summary>
    public class SakuraModel : ModelConfigBase
    {
        private static BundleLoader _bundle = new BundleLoader(Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "sakura");

        public override int SortOrder => 14;

        public override Transform SpawnIn(Transform transform)
        {
            var model = this.UseBundleLoader(transform, _bundle);

            // Bone Rig
            var rBreast = MakeDynamicBone(model, "Chest_R", BoneType.Breast);
            var lBreast = MakeDynamicBone(model, "Chest_L", BoneType.Breast);
            var rBreastBone = MakeBoneCollider(model, "Chest_R", 0.05f);
            var lBreastBone = MakeBoneCollider(model, "Chest_L", 0.05f);
            var lShoulder = MakeBoneCollider(model, "Shoulder_L", BoneDirection.X, 0.2f, 0.05f, 0.1f);
            var rShoulder = MakeBoneCollider(model, "Shoulder_R", BoneDirection.X, 0.2f, 0.05f, -0.1f);

            // Same pairing as in RinModel: each chest bone avoids the opposite chest collider and
            // both shoulders.
            AddCollidersToBone(rBreast, lBreastBone, rShoulder, lShoulder);
            AddCollidersToBone(lBreast, rBreastBone, rShoulder, lShoulder);
            rBreast?.UpdateParameters();
            lBreast?.UpdateParameters();

            return model;
        }

        /// <summary>
        /// Same overrides as RinModel applied on top of the base bone setup.
        /// </summary>
        public override DynamicBone MakeDynamicBone(Transform root, string transformName, BoneType boneType)
        {
            var bone = base.MakeDynamicBone(root, transformName, boneType);

            if (bone == null)
                return null;

            bone.m_EndLength = 1.0f;
            bone.m_Radius = 0.05f;
            bone.m_Elasticity = 0.05f;
            bone.m_Stiffness = 0.1f;
            bone.m_Damping = 0f;

            return bone;
        }

        public override bool IsUnlocked(out string dlcName)
        {
            dlcName = Dlcs.DlcUnlock.NameThisDlc(Dlcs.DlcName.Anime);

            return Dlcs.DlcUnlock.IsUnlocked(Dlcs.DlcName.Anime);
        }

        public override string Name => "Sakura";
        public override string Description => "Trooper Sakura";

        public override List<string> PartsToBeInvisibleInFirstPerson
        {
            get
            {
                // Holds the same eleven entries as RinModel's list, built anew on each read.
                return new List<string>()
            {
                "BikiniB" ,
                "Eye_base" ,
"Face_A" ,
"FaceB" ,
"cheek" ,
"Rin_skin" ,
"Rin_hair" ,
"Rin_hat" ,
"Eye" ,
"Lash" ,
"Brow"
            };
            }
        }
    }

    /// <summary>
    /// Loads its model from the "flightsuit" bundle and is unlocked by the Humans DLC.
    /// </summary>
    public class ScifiFemaleModel : ModelConfigBase
    {
        public override bool IsUnlocked(out string dlcName)
        {
            dlcName = Dlcs.DlcUnlock.NameThisDlc(Dlcs.DlcName.Humans);
            return Dlcs.DlcUnlock.IsUnlocked(Dlcs.DlcName.Humans);
        }

        public override int SortOrder => 3;

        private static BundleLoader _bundle = new BundleLoader(Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "flightsuit");

        public override string Name => "Scarlet dawn flight suit";

        public override string Description => "River rat has acquired a Scarlet Dawn flight suit. It would be a shame " +
                                              "to waste it.";

        public override Transform SpawnIn(Transform transform)
        {
            return this.UseBundleLoader(transform, _bundle);
        }

        public override List<string> PartsToBeInvisibleInFirstPerson
        {
            get
            {
                return new List<string>()
            {
                "Helmet" ,
                "Helmet_Top" ,
"Headphones" ,
"Pipes" ,
"FaceMask" ,
"Face_Forehead" ,
"Chestpiece.001" ,
"Eyes_Small" ,
"Eyes_Small.001" ,
"Eyes_Big" ,
"Chestpiece"
            };
            }
        }
    }

    /// <summary>
    /// Loads its model from the "spacewoman" bundle under the Humans DLC and hides a single helmet
    /// part in first person.
    /// </summary>
    public class SpacewomanModel : ModelConfigBase
    {
        public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>() {"SoldierFemale_V2_LOD1_Helmet"};

        public override int SortOrder => 2;

        public override bool IsUnlocked(out string dlcName)
        {
            dlcName = Dlcs.DlcUnlock.NameThisDlc(Dlcs.DlcName.Humans);
            return Dlcs.DlcUnlock.IsUnlocked(Dlcs.DlcName.Humans);
        }

        public override string Name =>
            "Space woman";

        public override string Description =>
            "Put on your space suit";

        private static BundleLoader _bundle = new BundleLoader(Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "spacewoman");

        public override Transform SpawnIn(Transform transform)
        {
            return this.UseBundleLoader(transform, _bundle);
        }
    }

    /// <summary>
    /// Loads its model from the "yuka" bundle under the Anime DLC, with SortOrder 6.
    /// </summary>
    public class Yuka : ModelConfigBase
    {
        public override bool IsUnlocked(out string dlcName)
        {
            dlcName = Dlcs.DlcUnlock.NameThisDlc(Dlcs.DlcName.Anime);
            return Dlcs.DlcUnlock.IsUnlocked(Dlcs.DlcName.Anime);
        }

        public override int SortOrder => 6;

        public override string Name => "[Anime] Yuka";

        public override string Description => "River rat was an angsty teenage anime girl all along. Who would have " +
                                              "guessed.";
        public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>() {"suits"};

        private static BundleLoader _bundle =
            new BundleLoader(Get.PermanentPaths.StreamingAssetBundlesDir().ToString(), "yuka");

        public override Transform SpawnIn(Transform transform)
        {
            return this.UseBundleLoader(transform, _bundle);
        }
    }
}
