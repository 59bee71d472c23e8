/*
 * Describes the diver avatar model. It spawns the "prefab" asset from the "diver" bundle in the
 * streaming asset bundles folder, is available only with the Humans DLC, and shares sort order 14
 * with several other models.
 */
using System.Collections.Generic;
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.Unity;
using SeltaVel.Dlcs;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Models;

public class Diver : ModelConfigBase
{
    private static BundleLoader _bundle = new BundleLoader(PermanentPaths.StreamingAssetBundlesDir().ToString(), "diver");

    public override int SortOrder => 14;

    public override Transform SpawnIn(Transform transform)
    {
        return UseBundleLoader(transform, _bundle, "prefab");
    }

    public override bool IsUnlocked(out string dlcName)
    {
        dlcName = DlcUnlock.NameThisDlc(DlcName.Humans);
        return DlcUnlock.IsUnlocked(DlcName.Humans);
    }

    public override string Name => "Diver";

    public override string Description => "A diver";

    /// <summary>
    /// Both the body and helmet meshes are hidden in first person, and a new list is built on each
    /// read.
    /// </summary>
    public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>
    {
        "Body_Mesh", "Helmet_Mesh"
    };
}
