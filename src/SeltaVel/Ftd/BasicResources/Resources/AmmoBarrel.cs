/*
 * Describes an ammo storage block. Its destruction damage scales with the stored quantity. Its
 * tooltip shows the construct's ammo capacity bar, the weapons' estimated material demand and the
 * blast. Its tech info lists the ammo access the block adds. Capacity comes from the main
 * construct's ammo storage cap, which is exposed through the Cap override.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.BasicResources.Resources
{
  public class AmmoBarrel : ProcessedResourceContainer
  {
    public static ILocFile _locFile;

    static AmmoBarrel()
    {
      AmmoBarrel._locFile = Loc.GetFile("Resources_AmmoBarrel");
    }

    /// <summary>
    /// Damage is the base HE damage per ammo times the stored quantity times the material-to-ammo
    /// ratio, then passed through the scaling function; an empty barrel feeds zero into it.
    /// </summary>
    protected override float GetExplosionDamageOverride() => PayloadDerivedValues.GetScaledExplosionDamage(GameConstants.BaseHeDamagePerAmmo * this.Quantity * GameConstants.MaterialToAmmoRatio);

    protected override void AppendToolTip(ProTip tip)
    {
      base.AppendToolTip(tip);
      tip.SetSpecial_Name(AmmoBarrel._locFile.Get("SpecialName", "Ammo storage", true), AmmoBarrel._locFile.Get("SpecialDescription", "Stores materials. Required to release materials as ammunition to reload cannons and missiles.", true));
      // A negative capacity fraction is clamped to zero, so the bar never draws below empty.
      tip.Add<ProTipSegment_BarWithTextOnIt>(new ProTipSegment_BarWithTextOnIt(this.Cap.Describe(), System.Math.Max(this.Cap.CapacityFraction, 0.0f), true), SeltaVel.Ui.Tips.Position.Bottom);
      tip.Add(AmmoBarrel._locFile.Format("Tip_Estimate", "We estimate your weapons require a maximum of {0} materials per minute.", this.MainConstruct.GetForce().Data.ZENLELIX.MaterialsAsAmmoPerMinute.ToLargeReadable()));
      float expDamage = this.GetExplosionDamageOverride();
      // The radius is derived from the same damage value the line below prints, so the two tooltip
      // figures always agree.
      float radius = PayloadDerivedValues.GetExplosionRadius(expDamage);
      tip.Add(SeltaVel.Ui.Tips.Position.Bottom, new ProTipSegment_Text(500, AmmoBarrel._locFile.Format("Tip_ExplosiveDamage", "Explosive damage when destroyed: <<{0}>> ({1}m radius)", Rounding.R0(expDamage), Rounding.R1(radius))));
    }

    /// <summary>
    /// Extra materials per minute scale with the array positions the block occupies; a block using
    /// 3 positions offers 3 times the per-unit constant.
    /// </summary>
    public override BlockTechInfo GetTechInfo() => base.GetTechInfo().AddStatement(AmmoBarrel._locFile.Format("TechInfo_ExtraMaterialsPerMinute", "Provides guns & missiles with access to an extra {0} materials per minute as ammunition", ((int) this.item.SizeInfo.ArrayPositionsUsed * GameConstants.MaterialAsAmmoAccessibilityPerUnit))).AddStatement(AmmoBarrel._locFile.Get("TechInfo_HighlyExplosive", "Highly explosive", true));

    protected override IStorageAccessCap Cap => this.MainConstruct.StorageRestricted.Ammo.Cap;
  }
}
