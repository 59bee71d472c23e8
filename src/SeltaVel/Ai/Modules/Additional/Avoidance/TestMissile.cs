/*
 * A configurable fake projectile that implements IProjectileWarning, so the avoidance module can
 * score it like a real one. Its velocity is fixed at 50 m/s along +z, its size is fixed and it is
 * always valid. Only IsActive, Distance and Altitude can be set. Position starts at the origin and
 * is only updated by Configure, so Configure must be called before Position is read.
 */
namespace SeltaVel.Ai.Modules.Additional.Avoidance
{
    using SeltaVel.Ai.Interfaces;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Localisation.Widgets;
    using UnityEngine;

    public class TestMissile : PrototypeSystem, IProjectileWarning
    {
        public static ILocFile _locFile = Loc.GetFile("AI_Modules_Additional_TestMissile");

        [LocalVariableScrapedAttribute(0, "###AI_Modules_Additional_TestMissile.Attribute_Active", "Active",
            "Is the test missile active?")]
        public Var<bool> IsActive { get; set; } = new Var<bool>(false);

        [LocalSliderScrapedAttribute(1, "###AI_Modules_Additional_TestMissile.Attribute_LateralDistance", "Lateral distance {0}m",
            "Distance from us in the flat plane (nominally north)", 0f, 5000f, 5f)]
        public VarFloatClamp Distance { get; set; } = new VarFloatClamp(100f, 0f, 5000f);

        [LocalSliderScrapedAttribute(2, "###AI_Modules_Additional_TestMissile.Attribute_Altitude", "Altitude {0}m",
            "Altitude of the missile above sea level in meters.", -200f, 500f, 5f)]
        public VarFloatClamp Altitude { get; set; } = new VarFloatClamp(50f, -200f, 500f);

        public Vector3 Position { get; set; } = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Velocity points along +z, the same direction Configure offsets the missile, so relative
        /// to a stationary platform it moves away and does not count as closing.
        /// </summary>
        public Vector3 Velocity => new Vector3(0f, 0f, 50f);

        public float VelocityMagnitude => this.Velocity.magnitude;

        public float Length => 4f;

        public float Diameter => 0.5f;

        public bool IsValid => true;

        public TestMissile(uint uniqueId) : base(uniqueId)
        {
        }

        /// <summary>
        /// Places the missile Distance metres along world +z from ourPos, at the absolute altitude
        /// Altitude, keeping ourPos.x. Example: ourPos (10,5,20) with the defaults 100 and 50 gives
        /// (10,50,120).
        /// </summary>
        public void Configure(Vector3 ourPos)
        {
            this.Position = new Vector3(ourPos.x, this.Altitude, ourPos.z + this.Distance);
        }
    }
}
