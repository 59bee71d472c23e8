using System;

/// <summary>
/// none is 0, energy 9, material 10; values are explicit, so they survive reordering.
/// </summary>
[Serializable]
public enum enumResourceType
{
    none,
    energy = 9,
    material = 10,
    // A converter that takes no stored resource (only power): set as none, read as power.
    power = none
}
