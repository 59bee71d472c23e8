/*
 * Builds a per-faction info tab and a small Relationship model for the cards it shows. Build first
 * adds a one-column overview table of display rows, each bound to the focused faction through a
 * lambda that formats costs and their percentage of the faction's total value. Two extra rows are
 * added only in capped campaigns. If the instance enables the relationship matrix, Build may add
 * war and insult buttons for the player, then a card for each other present faction.
 * LateUpdateWhenActive asks the faction to recalculate its costs while the tab is active.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.IoC;
using SeltaVel.Core.IoC.CrossLanguageUsage;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Lex;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

//   ReSharper disable  UseStringInterpolation

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
    /// <summary>
    /// Screen focused on one ForceFleetFaction; _focus is the faction passed to the constructor.
    /// </summary>
    public class FactionInstanceTab : SuperScreen<ForceFleetFaction>
    {
        /// <summary>
        /// Assigned once by the static constructor before any instance uses it for the tab name or
        /// row text.
        /// </summary>
        public static ILocFile _locFile;

        [RegisterWithChannelManager( "Faction instance", "Shows war status", ChannelPath.GameInfo )]
        static FactionInstanceTab()
        {
            _locFile = Loc.GetFile( "Game_FactionInfoUI_FactionInstanceTab" );
        }

        public FactionInstanceTab( ConsoleWindow window, ForceFleetFaction focus ) : base( window, focus )
        {
            // The title embeds the faction spec's name through the format string, and the third
            // argument gives the content the key "factionData".
            this.Name = new Content( _locFile.Format( "Tab_FactionData", "<i>Faction data:</i> {0}", focus.FactionSpec.Name ), new ToolTip( _locFile.Get( "Tab_FactionData_Tip", "View current data about that state of this faction here" ), 200f ), "factionData" );
        }
        public override void Build()
        {
            // Key data

            var table = CreateTableSegment( 1, 10 );
            table.SqueezeTable = false;

            table.SpaceAbove = 30;
            // The dark background style with header goes with the table name set on the next line.
            table.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
            table.NameWhereApplicable = _locFile.Get( "String_OverviewStatistics", "Overview statistics" );
            
            table.AddInterpretter<SubjectiveDisplay<ForceFleetFaction>>
            (
                SubjectiveDisplay<ForceFleetFaction>.Quick
                (
                    _focus, M.m<ForceFleetFaction>( I=> _locFile.Format( "String_ValueOfBlocksMaterials", "Value of blocks {0} materials ({1}%)", I.CostOfAllHardwareInFaction.ToLargeReadable(), Rounding.R0(100 * I.CostOfAllHardwareInFaction / I.TotalValueOfFaction) ) )
                )
            );
            
            table.AddInterpretter<SubjectiveDisplay<ForceFleetFaction>>
            (
                SubjectiveDisplay<ForceFleetFaction>.Quick
                (
                    _focus, M.m<ForceFleetFaction>( I=> _locFile.Format( "String_ValueOfCommodities", "Value of global commodity store {0} materials ({1}%)", I.CostOfCommoditiesInFaction.ToLargeReadable(), Rounding.R0(100 * I.CostOfCommoditiesInFaction / I.TotalValueOfFaction) ) )
                )
            );

            table.AddInterpretter<SubjectiveDisplay<ForceFleetFaction>>
            (
                SubjectiveDisplay<ForceFleetFaction>.Quick
                (
                    _focus, M.m<ForceFleetFaction>( I=> _locFile.Format( "String_ValueOfCargoMaterials", "Value of cargo {0} materials ({1}%)", I.CostOfCargoInFaction.ToLargeReadable(), Rounding.R0(100 * I.CostOfCargoInFaction / I.TotalValueOfFaction) ) )
                )
            );

            table.AddInterpretter<SubjectiveDisplay<ForceFleetFaction>>
            (
                SubjectiveDisplay<ForceFleetFaction>.Quick
                (
                    _focus, M.m<ForceFleetFaction>( I=> _locFile.Format( "Key_ValueOfHeldResourceZones", "Value of held resource zones {0} materials ({1}%)", I.CostOfHeldResourceZonesInFaction.ToLargeReadable(), Rounding.R0(100 * I.CostOfHeldResourceZonesInFaction / I.TotalValueOfFaction) ) )
                )
            );

            // The total row shows only the overall value, with no percentage.
            table.AddInterpretter<SubjectiveDisplay<ForceFleetFaction>>
                (
                    SubjectiveDisplay<ForceFleetFaction>.Quick
                    (
                        _focus, M.m<ForceFleetFaction>( I => _locFile.Format( "String_TotalValueOfFactionMaterials", "Total value of faction {0} materials", I.TotalValueOfFaction.ToLargeReadable() ) )
                    )
                );

            // Only capped campaigns add these two rows, so the overview holds five or seven of the
            // table's ten rows.
            if (InstanceSpecification.i.Header.IsCappedCampaign)
            {
                table.AddInterpretter<SubjectiveDisplay<ForceFleetFaction>>
                (
                    SubjectiveDisplay<ForceFleetFaction>.Quick
                    (
                        _focus, M.m<ForceFleetFaction>( I => _locFile.Format( "String_FactionHas%OfWorldBudget", "Faction has {0}% of world material budget", Rounding.R1(100d * I.TotalValueOfFaction / I.PlanetCap) ) )
                    )
                );

                table.AddInterpretter<SubjectiveDisplay<ForceFleetFaction>>
                (
                    SubjectiveDisplay<ForceFleetFaction>.Quick
                    (
                        _focus, M.m<ForceFleetFaction>( I => _locFile.Format( "String_FactionHas%OfResourceZones", "Faction has {0}% of resource zone replenishment", Rounding.R1( 100d * I.ReplenishmentFractionOfFaction ) ) )
                    )
                );
            }

            // Player interaction panel and relationship matrix

            CreateSpace( 0 );

            // Both the player panel and the relationship matrix depend on this instance setting;
            // without it the tab ends after the overview.
            if (InstanceSpecification.i.Header.CommonSettings.DisplayRelationshipMatrix)
            {
                // The player's own faction gets no war or insult buttons.
                if (_focus.FactionInstance.Id != GAME_STATE.MyTeam)
                {
                    // Player interaction panel
                    var standards = CreateStandardHorizontalSegment();

                    var declareWarButton = standards.AddInterpretter<SubjectiveButton<ForceFleetFaction>>
                    (
                        SubjectiveButton<ForceFleetFaction>.Quick
                        (
                            _focus,
                            _locFile.Get( "Button_DeclareWar", "<color=red>Declare war!</color>" ),
                            new ToolTip( _locFile.Get( "Button_DeclareWar_Tip", "Declare war on this faction. This may affect your relationship with other nations as well" ), 200 ),
                            I =>
                            {
                                // Declares war from the player's team on the focused faction,
                                // which the lambda receives as I.
                                InstanceSpecification.i.Factions.Relationships.DeclareWar( GAME_STATE.MyTeam, I.FactionInstance.Id );
                            }
                        )
                    );

                    // Declare war is shown only while the two sides are not at war, and Insult
                    // only while they are, so just one of the two buttons shows at a time. Both
                    // checks read _focus directly rather than a lambda argument.
                    declareWarButton.SetConditionalDisplayFunction( () =>
                    {
                        return !InstanceSpecification.i.Factions.Relationships.IsAtWar( GAME_STATE.MyTeam, _focus.FactionInstance.Id );
                    } );

                    var insultButton = standards.AddInterpretter<SubjectiveButton<ForceFleetFaction>>
                    (
                        SubjectiveButton<ForceFleetFaction>.Quick
                        (
                            _focus,
                            _locFile.Get( "Button_Insult", "<color=red>Insult!</color>" ),
                            new ToolTip( _locFile.Get( "Button_Insult_Tip", "Lower your relationship with this faction even lower. This may affect your relationship with other nations as well" ), 200 ),
                            I =>
                            {
                                InstanceSpecification.i.Factions.Relationships.Insult( GAME_STATE.MyTeam, I.FactionInstance.Id );
                            }
                        )
                    );

                    insultButton.SetConditionalDisplayFunction( () =>
                    {
                        return InstanceSpecification.i.Factions.Relationships.IsAtWar( GAME_STATE.MyTeam, _focus.FactionInstance.Id );
                    } );
                }

                // Relationship matrix

                CreateSpace( 0 );

                // Three columns by nine rows for the relationship cards, squeezed, with space
                // below.
                var relationshipTable = CreateTableSegment( 3, 9 );
                relationshipTable.SqueezeTable = true;
                relationshipTable.SpaceBelow = 30;

                // The loop variable i is an InstanceFaction. Only factions whose Role is Present
                // get a card, and the focused faction is skipped by the != test so it is never
                // paired with itself.
                foreach (InstanceFaction i in InstanceSpecification.i.Factions.Factions)
                {
                    if (i.Role == FactionRoleInInstance.Present)
                        if (i!=_focus.FactionInstance)
                            relationshipTable.AddInterpretter<FactionRelationshipCard>( new FactionRelationshipCard( new Relationship( _focus.FactionInstance, i ) ) );
                }
            }
        }

        /// <summary>
        /// Recalculates the focused faction's costs on each late update while the tab is active;
        /// the overview rows read that faction's cost properties.
        /// </summary>
        public override void LateUpdateWhenActive()
        {
            _focus.CalcCostsForFactionTab();
        }
    }

    /// <summary>
    /// One directed pairing of two instance factions, used as the subject of a relationship card.
    /// Its Lex attributes tag each member with a key and a description.
    /// </summary>
    public class Relationship
    {
        public static ILocFile _locFile;
        public readonly InstanceFaction Us;
        public readonly InstanceFaction Them;

        [RegisterWithChannelManager( "Relationship","", "Game\\LocTables\\Game_FactionInfoUi_Relationship", ChannelPath.GameInfo )]
        static Relationship()
        {
            _locFile = Loc.GetFile( "Game_FactionInfoUI_Relationship" );
        }

        /// <summary>
        /// Order matters: Value and RelationshipString query with Us.Id first, and DeclareWar
        /// declares war from Us on Them.
        /// </summary>
        public Relationship( InstanceFaction us, InstanceFaction them )
        {
            Us = us;
            Them = them;
        }

        [LexString( "Name", "Name of the relationship" )]
        public string Name
        {
            get
            {
                // Gives Them's spec name, a colon, then the relationship string, so a faction X
                // with string Y yields "X: Y".
                return string.Format( "{0}: {1}", Them.FactionSpec.Name, RelationshipString );
            }
        }

        [LexFloat( "Value", "Value of the relationship" )]
        public float Value
        {
            // Looked up from the instance relationships on every get rather than stored, so it
            // follows changes such as a declared war.
            get => InstanceSpecification.i.Factions.Relationships.GetRelationship( Us.Id, Them.Id );
        }

        [LexString( "RelationshipString", "Description of the relationship" )]
        public string RelationshipString
        {
            get => InstanceSpecification.i.Factions.Relationships.GetRelationshipString( Us.Id, Them.Id );
        }

        [LexBool( "IsPlayerRelationship", "Does this involve the player" )]
        public bool IsPlayerRelationship
        {
            // True when either side is the player's team.
            get => Us.Id == GAME_STATE.MyTeam || Them.Id == GAME_STATE.MyTeam;
        }

        [LexString( "Description", "Description of the relationship" )]
        public string GetDescription()
        {
            return _locFile.Format( "String_ShowsTheRelationship", "Shows the relationship between {0} and {1}", Us.FactionSpec.Name, Them.FactionSpec.Name );
        }

        [LexColor( "TextColor", "Color the attitude should be" )]
        public Color GetTextColor()
        {
            // Returns white whatever the relationship value is.
            return Color.white;
        }

        [LexMethod("DeclareWar", "Declare war")]
        public void DeclareWar()
        {
            // Unlike the tab's button, which always declares from the player's team, this declares
            // war from Us on Them.
            InstanceSpecification.i.Factions.Relationships.DeclareWar( Us.Id, Them.Id );
        }
    }
}
