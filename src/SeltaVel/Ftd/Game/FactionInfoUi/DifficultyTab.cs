/*
 * Builds a difficulty tab over a strength assessment. The static constructor loads the
 * localisation file once, and the instance constructor uses it for the tab title and tooltip.
 * Build then fills a four-column table with one row per strength bucket. Each row shows the
 * bucket's strength value, its kill-to-death ratio with player and faction losses in the tooltip,
 * and how much of its data store is filled. The last column is a relative spawn weight, worked out
 * from the bucket strength and the instance's desired kill-to-death ratio.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.IoC;
using SeltaVel.Core.IoC.CrossLanguageUsage;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.PlayerStrengthAssessment;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Lex;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
    public class DifficultyTab : SuperScreen<StrengthAssessment>
    {
        /// <summary>
        /// Shared by every instance and assigned in the static constructor, which the runtime runs
        /// before the first DifficultyTab is constructed, so the constructor's lookups always find
        /// it set.
        /// </summary>
        public static ILocFile _locFile;

        [RegisterWithChannelManager( "Difficulty", "", ChannelPath.GameInfo )]
        static DifficultyTab()
        {
            _locFile = Loc.GetFile( "Game_FactionInfoUI_DifficultyTab" );
        }

        public DifficultyTab( ConsoleWindow window, StrengthAssessment strengthAssessment ) : base( window, strengthAssessment )
        {
            this.Name = new Content( _locFile.Get( "Tab_Difficulty", "Difficulty" ), new ToolTip( _locFile.Get( "Tab_Difficulty_Tip", "Inspect the difficulty scaling system" ), 200f ) );
        }

        public override void Build()
        {
            // Runs the base screen's build before this tab adds its own table segment.
            base.Build();
            // Four columns by eleven rows matches the loop below: each pass adds exactly four
            // cells in heading order, so eleven passes fill all 44 cells.
            var table = CreateTableSegment( 4, 11 );
            table.SetColumnHeadings
                (

                    _locFile.Get( "Table_Bucket", "Bucket" ),
                    _locFile.Get( "Table_K/", "K/D" ),
                    _locFile.Get( "Table_Data%", "Data %" ),
                    _locFile.Get( "Table_Likelihood", "Likelihood" )
                );
            table.SpaceAbove = 30;

            // Index runs 0 to 10, and the same index picks both the assessment's bucket and the
            // static strength value, which keeps the two paired within one row.
            for (int i = 0; i < 11; i++)
            {
                Bucket b = _focus.GetBucketByIndex( i );
                float s = StrengthAssessment.GetStrengthForIndex( i );

                table.AddInterpretter<StringDisplay>
                    (StringDisplay.Quick( s.ToString(), _locFile.Get( "Display_MaterialRatioOfThis", "The firepower to material ratio of this \"bucket\"" ) )
                );
                table.AddInterpretter<StringDisplay>
                    (
                        StringDisplay.Quick( b.KillToDeath.ToString(), _locFile.Format( "Display_AchievedInThisBucket", "The kill to death ratio (higher = player doing better) achieved in this bucket. You've lost {0} and killed {1}.", b.PlayerValueDestroyed.ToLargeReadable(), b.FactionValueDestroyed.ToLargeReadable() ) )
                    );
                // DataFraction is scaled by 100 before rounding, so a fraction of 0.5 is shown as
                // 50%.
                table.AddInterpretter<StringDisplay>
                    (
                        StringDisplay.Quick( Rounding.R0( 100 * b.DataFraction ) + "%", _locFile.Get( "Display_FractionOfDataGathered_Tip", "The fraction of battle data gathered (when this reaches 100% we start to ignore old data and replace it with new data)" ) )
                    );
                // Re-read from the instance's common settings on every pass. The value returned
                // for this bucket's strength against that target is shown after an x, as a
                // relative weight rather than a probability.
                float d = InstanceSpecification.i.Header.CommonSettings.KillToDeathDesired;
                float chance = _focus.WeightSpawnChance( s, d );

                table.AddInterpretter<StringDisplay>
                (
                    StringDisplay.Quick( _locFile.Format( "Display_ChanceOfSpawning", "x{0}", chance ), _locFile.Get( "Display_ChanceOfSpawning_Tip", "The relative chance of spawning things of this difficulty" ) )
                );
            }
        }
    }
}
