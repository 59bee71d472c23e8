/*
 * How damage is applied: kinetic, explosive, both, or instant kill, with unset as 0.
 */
using System;

[Serializable]
public enum enumDamageType : int
{
    unset,
    kineticOnly,
    explosionOnly,
    kineticAndExplosion,
    instantKill
}
