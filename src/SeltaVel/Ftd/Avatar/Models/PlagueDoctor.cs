/*
 * Describes the plague doctor avatar model. It spawns the "prefab" asset from a bundle named
 * "doctor" in the streaming asset bundles folder, requires the Humans DLC, and sorts at 14.
 */
using System.Collections.Generic;
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.Unity;
using SeltaVel.Dlcs;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Models;

public class PlagueDoctor : ModelConfigBase
{
    private static BundleLoader _bundle = new BundleLoader(PermanentPaths.StreamingAssetBundlesDir().ToString(), "doctor");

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

    public override string Name => "Plague doctor";

    public override string Description => "The plague doctor";

    /// <summary>
    /// Lists the helmet, head and both eye meshes, under the names the bundle uses, that are hidden
    /// in first person.
    /// </summary>
    public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>
    {
        "helmet2", "Head_Robot_Girl1", "Head_eyeRt_Robot_Girl", "Head_eyeLt_Robot_Girl"
    };
}
