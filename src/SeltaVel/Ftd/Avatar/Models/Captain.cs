/*
 * Describes the captain avatar model. It spawns the "prefab" asset from a bundle named "captain"
 * in the streaming asset bundles folder, is available only with the Humans DLC, and hides its body
 * mesh in first person.
 */
using System.Collections.Generic;
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.Unity;
using SeltaVel.Dlcs;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Models;

public class Captain : ModelConfigBase
{
    private static BundleLoader _bundle = new BundleLoader(PermanentPaths.StreamingAssetBundlesDir().ToString(), "captain");

    public override int SortOrder => 14;

    public override Transform SpawnIn(Transform transform)
    {
        return UseBundleLoader(transform, _bundle, "prefab");
    }

    /// <summary>
    /// The DLC name is set whether or not the unlock check passes.
    /// </summary>
    public override bool IsUnlocked(out string dlcName)
    {
        dlcName = DlcUnlock.NameThisDlc(DlcName.Humans);
        return DlcUnlock.IsUnlocked(DlcName.Humans);
    }

    public override string Name => "Captain";

    public override string Description => "The captain";

    public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>
    {
        "Captain_Body_Mesh"
    };
}
