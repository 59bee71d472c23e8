/*
 * Holds the settings of one firing pattern as plain settable properties with no logic or
 * validation: timing, damage, accuracy, velocity and a missile type from enumDefaultMissiles.
 */
using SeltaVel.Ftd.Game.Pools;

public class QualFiringPattern
{
    public float Duration { get; set; }

    public string Description { get; set; }

    public bool InactiveDuringThisPeriod { get; set; }

    public float KineticDamage { get; set; }

    public float ArmourPiercing { get; set; }

    public float Inaccuracy { get; set; }

    public float FirePeriod { get; set; }

    public int InitalFirings { get; set; }

    public float ExplosiveDamage { get; set; }

    public float ExplosiveRadius { get; set; }

    public float Velocity { get; set; }

    public enumDefaultMissiles MissileType { get; set; }

    public bool Vertical { get; set; }
}
