/*
 * Tracks the missile parts linked to one MissileControl, mainly launchpads, and derives data from
 * them. PriorToSendingOutFeelers empties the part lists, and AfterSendingOutFeelers reads the
 * refilled launchpads. So the two calls must come in that order, with the feeler pass between
 * them. After that pass, firingOrder is rebuilt from launchPads and each launchpad's blueprint
 * builder is corrected. AppendReloadBars and GetAllMirvs both read launchPads. The first turns
 * tube load state into tooltip bars, and the second collects loaded tubes usable for MIRV launch.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Collections;
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Missiles;

namespace SeltaVel.Blocks.MissileComponents
{
  public class MissileNode : GovernedNode<MissileControl>
  {
    public Vector3 AimPoint;
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
    static MissileNode()
    {
      _locFile = SeltaVel.Localisation.Loc.GetFile("Missile_Node");
    }
    /// <summary>
    /// Cleared before each feeler pass and read after it. Done() is called on it before it is
    /// counted or indexed.
    /// </summary>
    public SeltaVel.Core.Collections.ISimpleSafeCollection<LaunchpadAbstract> launchPads = new SeltaVel.Core.Collections.SimpleSafeCollection<LaunchpadAbstract>(32, true);
    public System.Collections.Generic.List<MissileBlockLaser> lasers = new System.Collections.Generic.List<MissileBlockLaser>();
    public System.Collections.Generic.List<MissileBlockStaggeredFire> staggeredFire = new System.Collections.Generic.List<MissileBlockStaggeredFire>();
    public System.Collections.Generic.List<MissileBlockIFF> IFF = new System.Collections.Generic.List<MissileBlockIFF>();
    /// <summary>
    /// Holds the same pads as launchPads, sorted in ascending order of LastFireTime.Last, so the
    /// pad fired longest ago comes first.
    /// </summary>
    public System.Collections.Generic.List<LaunchpadAbstract> firingOrder = new System.Collections.Generic.List<LaunchpadAbstract>();
    public float GPPUsed = 0f;
    public float GPPFraction = 1f;
    public MissileNode(AllConstruct C, MissileControl B) : base(C, 1600, B)
    {
    }
    protected override void OnNodeDestroy()
    {
    }
    public override void PriorToSendingOutFeelers()
    {
      this.IFF.Clear();
      this.launchPads.Clear();
      this.lasers.Clear();
      this.staggeredFire.Clear();
    }

    public override void AfterSendingOutFeelers()
    {
      // Done() has to come before the Count and indexer reads below.
      this.launchPads.Done();
      if (this.launchPads.Count == 0)
      {
        this.firingOrder.Clear();
      }
      else
      {
        this.firingOrder.Clear();
        int i = 0;
        while (i < this.launchPads.Count)
        {
          LaunchpadAbstract launchPad = this.launchPads[i];
          this.firingOrder.Add(launchPad);
          i++;
        }

        // LINQ OrderBy is stable, so pads with equal times keep their launchPads order. For
        // example, pads last fired at 5, 2 and 9 end up ordered 2, 5, 9.
        this.firingOrder = this.firingOrder.OrderBy((LaunchpadAbstract I) => I.LastFireTime.Last).ToList();
      }
      int j = 0;
      while (j < this.launchPads.Count)
      {
        LaunchpadAbstract launchPad = this.launchPads[j];
        // Pads whose implicit bool check is false are skipped, so their blueprint builders are
        // left untouched.
        if (launchPad)
        {
          launchPad.BlueprintBuilder.AllocateDefaultIfNeccessary();
          launchPad.BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        }

        j++;
      }
    }

    public void AppendReloadBars(SeltaVel.Ui.Tips.ProTip tip, int width = 400)
    {
      int damaged = 0;
      int loaded = 0;
      int intact = 0;
      int total;
      int i = 0;
      while (i < this.launchPads.Count)
      {
        LaunchpadAbstract launchPad = this.launchPads[i];
        // Every tube on a pad with a missing gantry counts as damaged, even if loaded, and none of
        // them count toward loaded.
        if (launchPad.HasMissingGantry)
        {
          damaged += launchPad.MissileTubes.Count;
        }
        else
        {
          loaded += launchPad.MissileTubes.Sum((MissileTube I) => I.Loaded ? 1 : 0);
          intact += launchPad.MissileTubes.Count;
        }

        i++;
      }

      total = intact + damaged;
      // With more than 10 tubes in total, one combined loaded bar, plus a damaged bar if needed,
      // replaces the per-pad bars. For example, 3 pads of 4 tubes, one missing a gantry, with 6
      // loaded tubes gives total 12: "6/12 missiles loaded" at 0.5 and "4/12 missiles damaged" at
      // about 0.33.
      if (total > 10)
      {
        float loadedFraction = (float)loaded / (float)total;
        string loadedText = MissileNode._locFile.Format("Tip_MissilesLoaded", "{0}/{1} missiles loaded", new object[]
        {
          loaded,
          total
        });
        tip.Add(SeltaVel.Ui.Tips.Position.Bottom, new SeltaVel.Ui.Tips.ProTipSegment_BarWithTextOnIt(width, loadedText, loadedFraction, true));
        if (damaged > 0)
        {
          float damagedFraction = (float)damaged / (float)total;
          string damagedText = MissileNode._locFile.Format("Tip_MissilesDamaged", "{0}/{1} missile{2} damaged and can't reload", new object[]
          {
            damaged,
            total,
            damaged > 1 ? MissileNode._locFile.Get("Text_Plural", "s", true) : ""
          });
          tip.Add(SeltaVel.Ui.Tips.Position.Bottom, new SeltaVel.Ui.Tips.ProTipSegment_BarWithTextOnIt(width, damagedText, damagedFraction, true));
        }

        return;
      }

      // At 10 tubes or fewer, each pad appends its own bars instead.
      int k = 0;
      while (k < this.launchPads.Count)
      {
        this.launchPads[k].AppendReloadBars(tip, width);
        k++;
      }
    }

    /// <summary>
    /// Returns a new list, empty if nothing qualifies. A tube is added only if it is loaded, its
    /// pad is alive with Size.Scale at least minimumScale, and the pad's blueprint is marked for
    /// MIRV launch.
    /// </summary>
    public System.Collections.Generic.List<MissileTube> GetAllMirvs(float minimumScale)
    {
      System.Collections.Generic.List<MissileTube> a = new System.Collections.Generic.List<MissileTube>();
      for (int i = 0; i < this.launchPads.Count; i++)
      {
        var lp = this.launchPads[i];
        if (lp.IsAlive && lp.Size.Scale >= minimumScale)
        {
          foreach (var t in lp.MissileTubes)
            if (t.Loaded && lp.MissileBlueprint.IsForMirvLaunch)
              a.Add(t);
        }
      }
      return a;
    }
  }
}
