/*
 * Describes the sailor avatar model. It spawns the "prefab" asset from the "sailor" bundle in the
 * streaming asset bundles folder, requires the Humans DLC, and hides the body mesh in first
 * person.
 */
using System.Collections.Generic;
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.Unity;
using SeltaVel.Dlcs;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Models;

public class Sailor : ModelConfigBase
{
    private static BundleLoader _bundle = new BundleLoader(PermanentPaths.StreamingAssetBundlesDir().ToString(), "sailor");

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

    public override string Name => "Sailor";

    public override string Description => "A sailor";

    public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>
    {
        "Sailor_Body_Mesh"
    };
}
