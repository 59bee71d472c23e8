/*
 * Defines a fixed set of missile load kinds and a lookup table from id to load. Each kind is one
 * shared read-only instance that carries an id, a display name and a health multiplier.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Missiles
{
    public class MissileLoad 
    {
        public static readonly MissileLoad Fuel = new MissileLoad
        {
            Id = 0,
            Name = "fuel",
            HealthModifier = 0.4f
        };
        
        public static readonly MissileLoad Solid = new MissileLoad
        {
            Id = 1,
            Name = "reinforcement",
            HealthModifier = 2f
        };

        public static readonly MissileLoad HE = new MissileLoad
        {
            Id = 2,
            Name = "HE",
            HealthModifier = 0.1f
        };

        public static readonly MissileLoad EMP = new MissileLoad
        {
            Id = 3,
            Name = "EMP",
            HealthModifier = 0.1f
        };
        
        public static readonly MissileLoad Frag = new MissileLoad
        {
            Id = 4,
            Name = "frag",
            HealthModifier = 0.1f
        };

        /// <summary>
        /// The table is filled from the static fields above. C# runs static initializers in textual
        /// order, so those fields already hold their instances here. If this property moved above
        /// them, the table would be built with null values.
        /// </summary>
        public static Dictionary<int, MissileLoad> AvailableLoads { get; } = new Dictionary<int, MissileLoad>
        {
            {Fuel.Id, Fuel},
            {Solid.Id, Solid},
            {HE.Id, HE},
            {EMP.Id, EMP},
        };
        
        public int Id { get; private set; }
        public string Name { get; private set; }
        public float HealthModifier { get; private set; }
    }
}
