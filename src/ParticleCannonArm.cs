/*
 * Tracks one arm of a particle cannon node: its length in pipe positions, the last pipe added, and
 * the damage and attenuation factors that depend on how the arm ends. Clear resets the arm,
 * AddPipe accumulates length, and the HasTerminator and HasPort setters then overwrite
 * DamageFactor. Whichever of those setters runs last decides the arm's damage factor. Setting
 * HasPort to true also adds one to Length. EnergyPerSec and GetDamage read the node's governing
 * block and return 0 when there is none.
 */
using SeltaVel.Ftd.DamageModels;
using System;

public class ParticleCannonArm
{
    private bool _hasTerminator;
    private bool _hasPort;

    protected ParticleCannonNode Node { get; }

    public int Index { get; }

    public int Length { get; private set; }
    
    public float DamageFactor { get; private set; }

    public float AttenuationFactor { get; private set; }

    public bool IsValid => Length > 0;

    public ParticleCannonPipe LastPipe { get; private set; }

    public bool HasTerminator
    {
        get => _hasTerminator;
        set
        {
            _hasTerminator = value;
            // Any arm without a terminator uses FaultyDamageFactor.
            DamageFactor = value ? 1f : ParticleCannonConstants.FaultyDamageFactor;
        }
    }

    public bool HasPort
    {
        get => _hasPort;
        set
        {
            _hasPort = value;
            if (value)
            {
                // A port counts as one extra unit of length. Length grows by one each time HasPort
                // is set to true, so setting it true twice adds two.
                Length++;
                DamageFactor = ParticleCannonConstants.PortDamageFactor;
                AttenuationFactor = ParticleCannonConstants.PortAttenuationFactor;
            }
            else
            {
                // The false branch does not reduce Length, so a port added earlier keeps its unit
                // until Clear resets Length.
                DamageFactor = ParticleCannonConstants.FaultyDamageFactor;
                AttenuationFactor = 1f;
            }
        }
    }

    public ParticleCannonArm(ParticleCannonNode node, int index)
    {
        Node = node;
        Index = index;
        DamageFactor = ParticleCannonConstants.FaultyDamageFactor;
    }

    public void Clear()
    {
        DamageFactor = ParticleCannonConstants.FaultyDamageFactor;
        AttenuationFactor = 1f;
        Length = 0;
        LastPipe = null;
        // Both flags are cleared through their setters. The HasPort false branch runs last, so the
        // arm ends with FaultyDamageFactor, AttenuationFactor 1 and Length 0.
        HasTerminator = false;
        HasPort = false;
    }

    public void AddPipe( ParticleCannonPipe pipe )
    {
        // A pipe adds every array position it uses, so a pipe spanning 3 positions adds 3 to
        // Length.
        Length += pipe.item.SizeInfo.ArrayPositionsUsed;
        LastPipe = pipe;
    }

    public float EnergyPerSec()
    {
        if ( Node.GoverningBlock == null ) return 0f;
        // For example, an arm of length 4 draws 4 × PipeEnergyPerSec × the governing block's
        // overclock energy factor.
        return Length * ParticleCannonConstants.PipeEnergyPerSec * Node.GoverningBlock.OverclockEnergyUseFactor;
    }

    public float GetDamage( float energy, bool ignoreDamageTypeMultiplier = false )
    {
        var cannon = Node.GoverningBlock;
        if ( cannon == null ) return 0f;
        // The energy is divided by the overclock energy factor. For example, energy 100 with a
        // factor of 2 gives 50 × cannon.DamageFactor × this arm's DamageFactor.
        var damage = energy * cannon.DamageFactor * DamageFactor / Node.GoverningBlock.OverclockEnergyUseFactor;

        if ( !ignoreDamageTypeMultiplier )
        {
            var particleType = cannon.ParticleData.ParticleType.Us;
            damage *= ParticleCannonConstants.GetDamagePerEnergy(particleType);

            // Explosive scaling is applied after the per-type damage multiplier, so it works on
            // the already multiplied value.
            if ( particleType == ParticleType.Explosive )
                damage = PayloadDerivedValues.GetScaledExplosionDamage(damage);
        }

        return damage;
    }
}
