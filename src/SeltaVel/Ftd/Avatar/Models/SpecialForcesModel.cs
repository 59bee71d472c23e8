/*
 * Describes the special forces avatar model. It spawns the "prefab" asset from the "specialforces"
 * bundle in the streaming asset bundles folder, requires the Humans DLC, and sorts at 12.
 */
using System.Collections.Generic;
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.Unity;
using SeltaVel.Dlcs;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Models;

public class SpecialForcesModel : ModelConfigBase
{
    private static BundleLoader _bundle = new BundleLoader(PermanentPaths.StreamingAssetBundlesDir().ToString(), "specialforces");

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

    public override string Name => "Special forces";

    public override string Description => "A member of the special forces";

    /// <summary>
    /// The clothing, group and armour surfaces listed here are hidden in first person, and a new
    /// list is built on each read.
    /// </summary>
    public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>
    {
        "odejdapolySurface10", "group8", "bronik:BronikpolySurface3", "bronik:BronikpolySurface4", "bronik:BronikpolySurface5"
    };
}
