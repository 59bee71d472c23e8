/*
 * Flags for knowledge topics. Each topic has its own bit, so Basics | Ai is 1 + 512 = 513.
 */
using System;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    [Flags]
    public enum KnowledgeType
    {
        None = 0,
        Basics = 1 << 0,
        Missiles = 1 << 1,
        Aps = 1 << 2,
        Cram = 1 << 3,
        Engines = 1 << 4,
        Vehicles = 1 << 5,
        GameModes = 1 << 6,
        Weapons = 1 << 7,
        Lasers = 1 << 8,
        Ai = 1 << 9,
        Mechanics = 1 << 10
    }
}
