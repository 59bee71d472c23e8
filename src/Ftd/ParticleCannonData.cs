namespace Ftd
{
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Localisation.Widgets;
    using UnityEngine;

    /// <summary>
    ///     General particle cannon data
    /// </summary>
    public class ParticleCannonData : PrototypeSystem
    {
        /// <summary>
        ///     Localisation file
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile( "PAC_Data" );

        /// <summary>
        ///     Field of fire
        /// </summary>
        [LocalSliderScraped( 0, "###PAC_Data.Attribute_Fire", "Field of fire {0}%", "Modifier on the angle which the weapon can fire over", min: 10, max: 100, increment: 1 )]
        public VarFloatClamp FieldOfFire { get; set; } = new VarFloatClamp( 100f, 10f, 100f );

        /// <summary>
        ///     Color of particle cannon
        /// </summary>
        [LocalVariableScraped( 1, "###PAC_Data.Attribute_Color", "Color" )]
        public VarColor Color { get; set; } = new VarColor( new Color( 1f, 1f, 1f, 0f ) );

        /// <summary>
        ///     Horizontal to vertical focus
        /// </summary>
        [LocalVariableScraped( 2, "###PAC_Data.Attribute_Focus", "H to V focus" )]
        public VarFloatClamp HorizontalToVerticalFocus { get; set; } = new VarFloatClamp( 0.5f, 0f, 1f );

        /// <summary>
        ///     Tradeoff between damage or attenuation
        /// </summary>
        [LocalVariableScraped( 3, "###PAC_Data.Attribute_Damage", "Damage and attenuation" )]
        public VarFloatClamp DamageAndAttenuation { get; set; } = new VarFloatClamp( 0.5f, 0.03f, 1f );

        /// <summary>
        ///     Overclock factor
        /// </summary>
        [LocalSliderScraped( 4, "###PAC_Data.Attribute_Overclocking", "Overclocking", "Overclocking increases damage done but reduces energy-efficiency", 1f, 2f, 0.01f )]
        public VarFloatClamp OverClocking { get; set; } = new VarFloatClamp( 1f, 1f, 2f );

        /// <summary>
        ///     Focus of beam (high focus beams do less damage/energy but have a lower spread)
        /// </summary>
        [LocalSliderScraped( 5, "###PAC_Data.Attribute_Damage2", "Focus {0}%", "High focus beams do less damage/energy, but have a lower spread.", min: 10, max: 100, increment: 1 )]
        public VarFloatClamp Focus { get; set; } = new VarFloatClamp( 50, 10, 100 );

        /// <summary>
        ///     Particle type of the cannon
        /// </summary>
        [LocalVariableScraped( 6, "###PAC_Data.Attribute_ParticleType", "Particle type" )]
        public Var<ParticleType> ParticleType { get; set; } = new Var<ParticleType>( global::ParticleType.Impact );

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="uniqueId"></param>
        public ParticleCannonData( uint uniqueId ) : base( uniqueId )
        {
        }
    }
}
