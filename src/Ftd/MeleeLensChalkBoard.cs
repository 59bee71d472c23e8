/*
 * Carries the inputs and equations that MeleeLensData.HandleChalkboard evaluates for one lens.
 * That method writes Time, Altitude and Speed, calls Evaluate, and then copies each usable
 * equation result onto the MeleeLensData setting of the same name.
 */
namespace Ftd
{
    using SeltaVel.Common.ChalkBoards;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Localisation.Widgets;

    /// <summary>
    ///     Chalkboard of the melee lens: equations over the lens's situation that override the
    ///     lens settings. An empty equation leaves its setting alone.
    /// </summary>
    public class MeleeLensChalkBoard : ChalkBoard
    {
        /// <summary>
        ///     Localisation file
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile( "PAC_MeleeLensChalkBoard" );

        /// <summary>
        /// Written from UnityEngine.Time.time just before each evaluation. Altitude gets the lens's
        /// world y coordinate and Speed gets the magnitude of the construct's velocity, so none of
        /// the three is kept current between calls.
        /// </summary>
        [LocalChalkboardPropertyScrapedAttribute( "###PAC_MeleeLensChalkBoard.Attribute_Time", "Game time in seconds", 1 )]
        public float Time { get; set; }

        [LocalChalkboardPropertyScrapedAttribute( "###PAC_MeleeLensChalkBoard.Attribute_Altitude", "Altitude of the melee lens above sea level in meters", 1 )]
        public float Altitude { get; set; }

        [LocalChalkboardPropertyScrapedAttribute( "###PAC_MeleeLensChalkBoard.Attribute_Speed", "Speed of the vehicle in meters per second", 1 )]
        public float Speed { get; set; }

        /// <summary>
        /// Only the sign of the result is used: a result above 0 switches the beam on, so 0.1 turns
        /// it on while 0 or -4 turns it off.
        /// </summary>
        [LocalVariableScraped( 10, "###PAC_MeleeLensChalkBoard.Attribute_Active", "Active", "Beam is switched on when the result is above 0" )]
        public VarEquation Active { get; } = new VarEquation( "", 100 );

        /// <summary>
        /// Its result is cast to float and written into MeleeLensData.ProjectionRange; the five
        /// equations below pair with their settings by name in the same way.
        /// </summary>
        [LocalVariableScraped( 11, "###PAC_MeleeLensChalkBoard.Attribute_ProjectionRange", "Projection range" )]
        public VarEquation ProjectionRange { get; } = new VarEquation( "", 100 );

        [LocalVariableScraped( 12, "###PAC_MeleeLensChalkBoard.Attribute_LateralShift", "Lateral shift" )]
        public VarEquation LateralShift { get; } = new VarEquation( "", 100 );

        [LocalVariableScraped( 13, "###PAC_MeleeLensChalkBoard.Attribute_VerticalShift", "Vertical shift" )]
        public VarEquation VerticalShift { get; } = new VarEquation( "", 100 );

        [LocalVariableScraped( 14, "###PAC_MeleeLensChalkBoard.Attribute_ProjectionRange2", "Projection range 2" )]
        public VarEquation ProjectionRange2 { get; } = new VarEquation( "", 100 );

        [LocalVariableScraped( 15, "###PAC_MeleeLensChalkBoard.Attribute_LateralShift2", "Lateral shift 2" )]
        public VarEquation LateralShift2 { get; } = new VarEquation( "", 100 );

        [LocalVariableScraped( 16, "###PAC_MeleeLensChalkBoard.Attribute_VerticalShift2", "Vertical shift 2" )]
        public VarEquation VerticalShift2 { get; } = new VarEquation( "", 100 );
    }
}
