/*
 * Holds the figures for one damage event: its kind, the damage dealt, and the armour, angle,
 * ricochet and remaining values, plus display strings for them. Each constructor that takes values
 * sets Type from the shape of its arguments, so a caller picks the damage kind by which values it
 * passes.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.DamageModels;

namespace SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay
{
    public class DamageInfo
    {
        public GameTimeUntil RemoveTime { get; } = new GameTimeUntil();
        public DamageType Type { get; set; }
        public int DamageDone { get; set; }
        public float ArmourMod { get; set; }
        public float AngleMod { get; set; }
        public float DamageAbsorbed { get; set; }
        public bool Ricocheted { get; set; }
        public float DamageRemaining { get; set; }

        public DamageInfo()
        {
        }

        /// <summary>
        /// This is the only constructor that sets angle, ricochet and remaining damage, and it
        /// always marks the damage as Kinetic.
        /// </summary>
        public DamageInfo(int damage, float angleMod, float armorMod, bool ricocheted, float damageRemaining)
        {
            Type = DamageType.Kinetic;
            DamageDone = damage;

            AngleMod = angleMod;
            ArmourMod = armorMod;
            Ricocheted = ricocheted;
            DamageRemaining = damageRemaining;
        }

        public DamageInfo(int damage)
        {
            Type = DamageType.Crash;
            DamageDone = damage;
        }

        public DamageInfo(int damage, float armorMod)
        {
            Type = DamageType.Explosive;
            DamageDone = damage;
            ArmourMod = armorMod;
        }

        public void SetRemoveTime()
        {
            RemoveTime.Now(5f);
        }

        /// <summary>
        /// Values below 1, including zero and negatives, go through R1 and the rest go through R0.
        /// No constructor sets DamageAbsorbed, so it stays 0 unless it is assigned.
        /// </summary>
        public string DamageDoneString => DamageDone < 1 ? Rounding.R1(DamageDone).ToString() : Rounding.R0(DamageDone).ToString();
        public string DamageRemainingString => (DamageRemaining < 1 ? Rounding.R1(DamageRemaining) : Rounding.R0(DamageRemaining)).ToString();
        public string DamageAbsorbedString => (DamageAbsorbed < 1 ? Rounding.R1(DamageAbsorbed) : Rounding.R0(DamageAbsorbed)).ToString();
        public string ArmourString => Rounding.R1(ArmourMod).ToString();
        public string AngleString => Rounding.R1(AngleMod).ToString();
    }
}
