/*
 * Builds the settings console for a melee lens block. The constructor reads the main construct's
 * particle cannon store once and fills a drop-down with a "no connection" entry plus one entry for
 * each other melee lens on the same sub-construct. BuildInterface binds that drop-down to the
 * lens's TargetMeleeLensId. It then lays out three pairs of sliders, an Active toggle, a
 * beam-length readout and a chalkboard toggle. Changing the chalkboard toggle rebuilds the window,
 * so the chalkboard editor section is added or dropped to match the new value. BuildInterface
 * never refreshes the drop-down list, so its entries reflect the store as it was when this UI was
 * constructed.
 */
namespace Ftd
{
    using SeltaVel.Core.Help;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Consoles.Interpretters.Simple;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
    using static SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick;
    using SeltaVel.Ui.Consoles.Segments;
    using SeltaVel.Ui.Layouts.DropDowns;
    using SeltaVel.Ui.Tips;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    ///     Ui for the melee lens
    /// </summary>
    public class MeleeLensUi : ConsoleUi<ParticleCannonMeleeLens>
    {
        /// <summary>
        ///     Localisation file
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile( "PAC_MeleeLensUI" );

        // Drop down menu for selecting target melee lens to connect to
        private readonly DropDownMenuAlt<int> _armDDM = new DropDownMenuAlt<int>( TextAnchor.MiddleCenter );

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="focus"></param>
        public MeleeLensUi( ParticleCannonMeleeLens focus ) : base( focus )
        {
            // The list always starts with a sentinel entry whose value is -1. Choosing it makes
            // the setter in BuildInterface write -1 into TargetMeleeLensId.
            List<DropDownMenuAltItem<int>> items = new List<DropDownMenuAltItem<int>>();

            items.Add( new DropDownMenuAltItem<int>
            {
                Name = _locFile.Get( "DropDown_NoConnection", "No connection" ),
                ToolTip = _locFile.Get( "DropDown_NoConnection_Tip", "No connection" ),
                ObjectForAction = -1,
            } );

            // search for connectable melee lenses
            for ( int i = 0; i < _focus.MainConstruct.iBlockTypeStorage.ParticleCannonStore.Count; i++ )
            {
                // The store is indexed by position. The loop bound is re-read on every pass, so
                // the loop walks whatever the store holds at construction time.
                ParticleCannon particleCannon = _focus.MainConstruct.iBlockTypeStorage.ParticleCannonStore[i];

                // check validity: must be a lens, must not be the lens this UI is linked to, must be on same sub-construct
                if ( particleCannon is ParticleCannonMeleeLens && particleCannon != _focus && particleCannon.SubConstruct == _focus.SubConstruct )
                {
                    // The lens's Us id serves as both the number shown in the label and the stored
                    // value. For example, a lens with id 7 becomes "Connect to melee lens 7" with
                    // value 7, and the drop-down's selection test compares TargetMeleeLensId
                    // against that 7.
                    int targetIndex = particleCannon.IdSet.Id.Us;

                    items.Add( new DropDownMenuAltItem<int>
                    {
                        Name = _locFile.Format( "DropDown_Arm", "Connect to melee lens {0}", targetIndex ),
                        ToolTip = _locFile.Format( "DropDown_Arm_Tip", "Connect to melee lens {0}", targetIndex ),
                        ObjectForAction = targetIndex,
                    } );
                }
            }

            // The items are copied into an array here. They stay fixed for the life of this UI
            // instance.
            _armDDM.SetItems( items.ToArray() );
        }

        /// <summary>
        ///     Build interface
        /// </summary>
        /// <param name="suggestedName"></param>
        /// <returns></returns>
        protected override ConsoleWindow BuildInterface( string suggestedName = "" )
        {
            // Create a new window
            ConsoleWindow window = NewWindow( 0, _locFile.Get( "WindowTitle", "Melee Lens" ), new CentralRectangle( 0.4f, 0.5f ) );
            window.DisplayTextPrompt = false;

            // Create screens (for main settings and an addendum screen)
            ScreenSegmentStandard screen = window.Screen.CreateStandardSegment();

            // DDM for connecting to other melee lens
            screen.AddInterpretter(
                new DropDown<ParticleCannonMeleeLens, int>(
                    _focus,
                    _armDDM,
                    ( I, i ) => I.Data.TargetMeleeLensId == i,
                    ( I, i ) => I.Data.TargetMeleeLensId.Us = i ) );

            // Add the main screen and sliders to configure prediction range, lateral and vertical shift

            ScreenSegmentTable table = window.Screen.CreateTableSegment( 2, 4 );
            // The six sliders fill the table in adjacent pairs: each setting is followed by its
            // "2" counterpart.
            table.SqueezeTable = false;
            table.SpaceAbove = 20;
            // Each lambda returns a name string rather than a property. The compiler cannot catch
            // a mismatch if the matching MeleeLensData member is renamed.
            table.AddInterpretter( Quick.SliderFromMiddle<MeleeLensData>( _focus.Data, I => "ProjectionRange" ) );
            table.AddInterpretter( Quick.SliderFromMiddle<MeleeLensData>( _focus.Data, I => "ProjectionRange2" ) );
            
            // Lateral shift pair, ordered as in the projection range pair above.
            table.AddInterpretter( Quick.SliderFromMiddle<MeleeLensData>( _focus.Data, I => "LateralShift" ) );
            table.AddInterpretter( Quick.SliderFromMiddle<MeleeLensData>( _focus.Data, I => "LateralShift2" ) );
            
            // Vertical shift pair, ordered as in the projection range pair above.
            table.AddInterpretter( Quick.SliderFromMiddle<MeleeLensData>( _focus.Data, I => "VerticalShift" ) );
            table.AddInterpretter( Quick.SliderFromMiddle<MeleeLensData>( _focus.Data, I => "VerticalShift2" ) );

            // Add another horizontal screen for other settings and information
            ScreenSegmentStandardHorizontal standard = window.Screen.CreateStandardHorizontalSegment();
            standard.SpaceAbove = 20;

            // This setting applies to the first segment, the one holding the drop-down, even
            // though it is set after the other segments were created.
            screen.SqueezeSides = true;

            standard.AddInterpretter( Toggle<MeleeLensData>( _focus.Data, I => "Active" ) );
            // The text is produced by a lambda over the lens, so it shows the current beam length.
            // Length is rounded to whole metres, and the damage multiplier from
            // MeleeBeamLengthDamageFactor is rounded to two decimals.
            standard.AddInterpretter( new SubjectiveDisplay<ParticleCannonMeleeLens>( _focus, M.m( ( ParticleCannonMeleeLens I ) => _locFile.Format( "Option_BeamLength", "Beam length {0}m (x{1} damage)", I.BeamLength.R0(), ParticleCannonConstants.MeleeBeamLengthDamageFactor( I.BeamLength ).R2() ) ), M.m( new ToolTip( _locFile.Get( "Option_BeamLength_Tip", "The actual length of the beam- the longer it is the more energy is lost when the beam is active, and the less damage it does to targets that are hit." ), 200 ) ) ) );

            standard.AddInterpretter( SubjectiveToggle<MeleeLensData>.Quick(
                _focus.Data,
                _locFile.Get( "Option_UseChalkboard", "Use chalkboard?" ),
                new ToolTip( _locFile.Get( "Option_UseChalkboard_Tip", "Use the chalkboard equation editor to control the weapon" ), 200 ),
                ( I, b ) =>
                {
                    // The value is written before TriggerRebuild. The rebuilt window reads
                    // UseChalkboard to decide whether to show the chalkboard section, and swapping
                    // the order would build it from the old value.
                    I.UseChalkboard.Us = b;
                    TriggerRebuild();
                },
                I => I.UseChalkboard ) );

            // This is checked only while the window is being built. That is why the toggle above
            // forces a rebuild.
            if ( _focus.Data.UseChalkboard )
            {
                window.Screen.CreateHeader( _locFile.Get( "Header_ChalkboardOverrides", "CHALKBOARD Overrides" ), new ToolTip( _locFile.Get( "Header_ChalkboardOverrides_Tip", "Type equations into the chalkboard to override other the settings" ), 200 ) );
                // The editor is bound to the Chalkboard object held in this lens's data, so edits
                // go straight into that data.
                SeltaVel.Common.Chalkboards.EditorTab.AddToScreen( window.Screen, _focus.Data.Chalkboard );
            }

            // Return window
            return window;
        }
    }

}
