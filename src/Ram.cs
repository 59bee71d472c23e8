/*
 * A ram block that replaces ordinary collision damage with its own. That damage grows with impact
 * speed and construct mass, is capped, and carries a fixed armour-pierce value. It registers
 * itself in the main construct's melee weapon store while it is available, and it shows its
 * multiplier and current speed in the tech info and tooltip text.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

public class Ram : Block
{
    /// <summary>
    /// Multiplier applied to speed times mass; the tech info text also shows it.
    /// </summary>
    private float _damageScale = 2f;

    /// <summary>
    /// Returned as the second component of ExtraCollisionDamage and unaffected by impact speed.
    /// </summary>
    private float _armourPierce = 7.5f;

    public static ILocFile _locFile = Loc.GetFile("SimpleWeapons_Ram");

    /// <summary>
    /// With the next override, the ram reports no standard collision damage, only the extra damage
    /// computed below.
    /// </summary>
    public override bool ShallIApplyCollisionDamage()
    {
        return false;
    }

    public override bool IsThereExtraCollisionDamage()
    {
        return true;
    }

    public override Vector2 ExtraCollisionDamage(Vector3 vel)
    {
        // Velocity at the ram's own position on its construct or sub-construct; it is only used
        // when the ram sits on a sub-construct.
        Vector3 subConstructLinearRate = base.GetConstructableOrSubConstructable().VibrationRestricted.GetLinearRate(this.LocalPosition);
        float damage = 0f;
        // Example: impact speed 10 and main mass 50 gives 2 × 10 × 50 = 1000.
        damage = this._damageScale * vel.magnitude * (float)base.MainConstruct.PartPhysicsRestricted.TotalMassInterface.TotalMass.UnitySimulationMass;
        if (this.IsOnSubConstructable)
        {
            // On a sub-construct, that part's own linear speed times its mass is added on top of
            // the main-construct term.
            damage += this._damageScale * subConstructLinearRate.magnitude * (float)base.GetSubConstruct().PartPhysicsRestricted.MassInterface.TotalMass.UnitySimulationMass;
        }
        // Capped to 0..10000, so two terms of 6000 each give 10000, not 12000.
        damage = Mathf.Clamp(damage, 0f, 10000f);
        return new Vector2(damage, this._armourPierce);
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(_locFile.Format("TechInfo_DamageIsTimes", "Damage is {0} times the mass times the velocity", new object[] { _damageScale})).AddStatement(_locFile.Get("TechInfo_AddsDamageBasedOn", "Always adds damage based on the mass and speed of the main vehicle", true)).AddStatement(_locFile.Get("TechInfo_AddsAdditionalDamageBasedOn", "Adds additional damage based on the mass of the spin block or turret, and own speed, if applicable", true));
    }

    protected override void AppendToolTip(ProTip tip)
    {
        tip.SetSpecial(UniqueTipType.Auto, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Ram", true), _locFile.Get("SpecialDescription", "Rams do melee damage. The higher the impact velocity the higher the damage", true)));
        tip.Add(Position.End, _locFile.Format("Tip_CurrentSpeedOf", "The current speed of the ram is {0} m/s", new object[] { Rounding.R1(this.GetConstructableOrSubConstructable().VibrationRestricted.GetLinearRate(this.LocalPosition).magnitude) }));
        tip.Add(Position.End, new ProTipSegment_Text(500, _locFile.Format("Tip_Firepower", "Firepower: <<{0}>>", new object[] { Rounding.R2(this.GetFirePower()) })));
    }
     
override public void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            this.MainConstruct.iBlockTypeStorage.MeleeWeaponsStore.Add(this);
        }
        else
        if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.iBlockTypeStorage.MeleeWeaponsStore.Remove(this);
        }
    }
    public override float GetFirePower()
    {
        return 0.01f;
    }
}
