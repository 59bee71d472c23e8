/*
 * Base for the numbered cybergirl avatars, which all share one static loader for the "cybergirl"
 * bundle and the Humans DLC unlock. Each subclass supplies only a suffix appended to "prefab" to
 * pick its variant, so Suffix "2+" loads "prefab2+".
 */
using System.Collections.Generic;
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.Unity;
using SeltaVel.Dlcs;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Models.Cybergirls;

public abstract class CybergirlModel : ModelConfigBase
{
    private static BundleLoader _bundle = new BundleLoader(PermanentPaths.StreamingAssetBundlesDir().ToString(), "cybergirl");

    public abstract string Suffix { get; }

    /// <summary>
    /// Lists the face, eye, head and torso parts hidden in first person; a new list is built on
    /// each read.
    /// </summary>
    public override List<string> PartsToBeInvisibleInFirstPerson => new List<string>
    {
        "face", "head", "Leye", "Reye", "eyelash dwn", "eyelash up", "in 12", "in ce", "Torso"
    };

    public override int SortOrder => 11;

    public override bool IsUnlocked(out string dlcName)
    {
        dlcName = DlcUnlock.NameThisDlc(DlcName.Humans);
        return DlcUnlock.IsUnlocked(DlcName.Humans);
    }

    public override string Name => "Cyber girl";

    public override string Description => "Play as a robotic woman";

    public override Transform SpawnIn(Transform transform)
    {
        return UseBundleLoader(transform, _bundle, "prefab" + Suffix);
    }
}
