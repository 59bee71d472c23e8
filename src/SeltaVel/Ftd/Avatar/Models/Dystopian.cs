/*
 * Describes the dystopian soldier avatar model. It spawns the "prefab" asset from a bundle named
 * "distopia" in the streaming asset bundles folder, requires the Humans DLC, and sorts at 12,
 * ahead of the models at 14.
 */
using System.Collections.Generic;
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.Unity;
using SeltaVel.Dlcs;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Models;

public class Dystopian : ModelConfigBase
{
    private static BundleLoader _bundle = new BundleLoader(PermanentPaths.StreamingAssetBundlesDir().ToString(), "distopia");

    public override int SortOrder => 12;

    public override Transform SpawnIn(Transform transform)
    {
        return UseBundleLoader(transform, _bundle, "prefab");
    }

    public override bool IsUnlocked(out string dlcName)
    {
        dlcName = DlcUnlock.NameThisDlc(DlcName.Humans);
        return DlcUnlock.IsUnlocked(DlcName.Humans);
    }

    public override string Name => "Distopian soldier";

    public override string Description => "A soldier from a distopian future";

    /// <summary>
    /// Eyes, balaclava, body cloth, helmet, mask, face and jaw meshes are hidden in first person,
    /// and a new list is built on each read.
    /// </summary>
    public override List<string> PartsToBeInvisibleInFirstPerson => new List<string> { 
        "Soldier_Eyes_Mesh", "Soldier_balaclava_Mesh", "Soldier_Body_Cloth_01_Mesh", "Soldier_Helmet_Mesh", "Soldier_Mask_Mesh", "Soldier_Face_02_Mesh", "Soldier_jaw_Mesh"
    };
}
