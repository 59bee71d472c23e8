/*
 * Stores a melee lens's settings as serialised variables, each tagged with an index from 0 to 8
 * and a localisation key for its control. Active and the six slider values may be overwritten
 * whenever HandleChalkboard runs, but only while UseChalkboard is true; otherwise they keep the
 * player's last choice. Applies and Apply judge each equation on its own, so an empty or failing
 * equation leaves only its own setting untouched.
 */
namespace Ftd
{
    using SeltaVel.Common.ChalkBoards;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Localisation.Widgets;
    using UnityEngine;

    /// <summary>
    ///     Melee lens data: the target lens, the two control points of the beam's curve and the
    ///     chalkboard that may override them. The ranges are placeholders chosen here.
    /// </summary>
    public class MeleeLensData : PrototypeSystem
    {
        /// <summary>
        ///     Localisation file
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile( "PAC_MeleeLensData" );

        /// <summary>
        ///     Id of the target melee lens, -1 when not connected
        /// </summary>
        [LocalVariableScraped( 0, "###PAC_MeleeLensData.Attribute_Target", "Target melee lens" )]
        public Var<int> TargetMeleeLensId { get; set; } = new Var<int>( -1 );

        /// <summary>
        ///     Beam switched on
        /// </summary>
        [LocalVariableScraped( 1, "###PAC_MeleeLensData.Attribute_Active", "Active" )]
        public VarBool Active { get; set; } = new VarBool( false );

        /// <summary>
        /// The slider bounds -50 and 50 repeat the bounds given to the VarFloatClamp beside it;
        /// changing one pair without the other lets the slider and the variable disagree.
        /// </summary>
        [LocalSliderScraped( 2, "###PAC_MeleeLensData.Attribute_ProjectionRange", "Projection range {0}m", "How far ahead of this lens the beam's first control point lies", -50f, 50f, 0.1f )]
        public VarFloatClamp ProjectionRange { get; set; } = new VarFloatClamp( 10f, -50f, 50f );

        [LocalSliderScraped( 3, "###PAC_MeleeLensData.Attribute_ProjectionRange2", "Projection range 2 {0}m", "How far ahead of the target lens the beam's second control point lies", -50f, 50f, 0.1f )]
        public VarFloatClamp ProjectionRange2 { get; set; } = new VarFloatClamp( 10f, -50f, 50f );

        [LocalSliderScraped( 4, "###PAC_MeleeLensData.Attribute_LateralShift", "Lateral shift {0}m", "Sideways shift of the beam's first control point", -50f, 50f, 0.1f )]
        public VarFloatClamp LateralShift { get; set; } = new VarFloatClamp( 0f, -50f, 50f );

        [LocalSliderScraped( 5, "###PAC_MeleeLensData.Attribute_LateralShift2", "Lateral shift 2 {0}m", "Sideways shift of the beam's second control point", -50f, 50f, 0.1f )]
        public VarFloatClamp LateralShift2 { get; set; } = new VarFloatClamp( 0f, -50f, 50f );

        [LocalSliderScraped( 6, "###PAC_MeleeLensData.Attribute_VerticalShift", "Vertical shift {0}m", "Up/down shift of the beam's first control point", -50f, 50f, 0.1f )]
        public VarFloatClamp VerticalShift { get; set; } = new VarFloatClamp( 0f, -50f, 50f );

        [LocalSliderScraped( 7, "###PAC_MeleeLensData.Attribute_VerticalShift2", "Vertical shift 2 {0}m", "Up/down shift of the beam's second control point", -50f, 50f, 0.1f )]
        public VarFloatClamp VerticalShift2 { get; set; } = new VarFloatClamp( 0f, -50f, 50f );

        /// <summary>
        /// Off by default, so HandleChalkboard returns before evaluating anything until the player
        /// turns it on.
        /// </summary>
        [LocalVariableScraped( 8, "###PAC_MeleeLensData.Attribute_UseChalkboard", "Use chalkboard" )]
        public VarBool UseChalkboard { get; set; } = new VarBool( false );

        public MeleeLensChalkBoard Chalkboard { get; set; } = new MeleeLensChalkBoard();

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="uniqueId"></param>
        public MeleeLensData( uint uniqueId ) : base( uniqueId )
        {
        }

        /// <summary>
        ///     With the chalkboard in use, feeds it the lens's situation and writes each equation
        ///     that is filled in and works out into its setting.
        /// </summary>
        public void HandleChalkboard( IMainConstructBlock construct, Vector3 gameWorldPosition )
        {
            if ( !UseChalkboard.Us )
                return;
            // The three inputs must be set before Evaluate so that the equations see this call's
            // values. Altitude is the raw world y, not the height above terrain.
            Chalkboard.Time = UnityEngine.Time.time;
            Chalkboard.Altitude = gameWorldPosition.y;
            Chalkboard.Speed = construct.VelocityVector.magnitude;
            Chalkboard.Evaluate();
            // Active is a bool, so it takes the sign of the result instead of going through Apply:
            // 0.5 turns the beam on, and 0 or -2 turns it off.
            if ( Applies( Chalkboard.Active ) )
                Active.Us = Chalkboard.Active.EvaluatedResult > 0d;
            // Each line stands alone. With only the LateralShift equation filled in, as 5,
            // LateralShift becomes 5 and the other five settings keep their values.
            Apply( Chalkboard.ProjectionRange, ProjectionRange );
            Apply( Chalkboard.ProjectionRange2, ProjectionRange2 );
            Apply( Chalkboard.LateralShift, LateralShift );
            Apply( Chalkboard.LateralShift2, LateralShift2 );
            Apply( Chalkboard.VerticalShift, VerticalShift );
            Apply( Chalkboard.VerticalShift2, VerticalShift2 );
        }

        private static bool Applies( VarEquation equation )
        {
            // A null or empty equation text counts as unset, and so does an equation whose Error
            // is not null. EvaluatedResult is therefore read only for written equations that
            // evaluated without an error.
            return !string.IsNullOrEmpty( equation.Us ) && equation.Error == null;
        }

        private static void Apply( VarEquation equation, VarFloatClamp setting )
        {
            // The result is cast to float before it replaces the setting.
            if ( Applies( equation ) )
                setting.Us = (float)equation.EvaluatedResult;
        }
    }
}
