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
    power = 11 // value chosen here: the next free one after material
}
