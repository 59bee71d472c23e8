/*
 * A console tab showing the world economy for a ForceFleetFaction focus. It is a table in which
 * each row formats one cost figure along with its share of the planet's total value. Rows are set
 * up once in Build as formatters that read the focus. LateUpdateWhenActive recalculates the
 * focus's costs on each late update while the tab is active, so the values the formatters read
 * stay current. Capped campaigns add a row showing the share of the cap and a block of explanatory
 * text; other campaigns show only the total.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Game.FactionInfoUi
{
	public class WorldTab : SuperScreen<ForceFleetFaction>
	{
	    public static ILocFile _locFile;

        static WorldTab()
        {
            // The static constructor runs once per type, before any tab is built.
            _locFile = Loc.GetFile("Game_FactionInfoUI_WorldTab");
        }

		public WorldTab(ConsoleWindow window, ForceFleetFaction focus) : base(window, focus)
		{
			// The tab's label and tooltip are read from the localisation file, falling back to the
			// English defaults given here.
			Name = new Content(_locFile.Get("Tab_WorldEconomy", "World economy"), new ToolTip(_locFile.Get("Tab_WorldEconomy_Tip", "See the world economy and learn about how resource zones work")));
		}

		public override void Build()
		{
			base.Build();
			ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(1, 10);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
			screenSegmentTable.NameWhereApplicable = _locFile.Get("Table_GlobalEconomyOverview", "Global economy overview");
			screenSegmentTable.SpaceAbove = 30f;
			// Each percentage is 100 times the part divided by TotalCostOfPlanet, rounded with R0.
			// For example, 2,500 out of 10,000 gives 25. The division is in double, so a zero
			// total gives infinity or NaN instead of throwing.
			screenSegmentTable.AddInterpretter(SubjectiveDisplay<ForceFleetFaction>.Quick(_focus, M.m<ForceFleetFaction>((ForceFleetFaction I) =>_locFile.Format("Display_ValueOfBlocksMaterials", "Value of blocks {0} materials ({1}%)", I.CostOfHardwareOnPlanet.ToLargeReadable(), Rounding.R0(100.0*I.CostOfHardwareOnPlanet/
			                                                                                                                                                                                                                                                              I.TotalCostOfPlanet)))));
			// The cargo row uses the same formula, so material cargo of 1,000 out of a total of
			// 10,000 shows 10.
			screenSegmentTable.AddInterpretter(SubjectiveDisplay<ForceFleetFaction>.Quick(_focus, M.m<ForceFleetFaction>((ForceFleetFaction I) => _locFile.Format("Display_ValueOfCargoMaterials", "Value of material cargo {0} ({1}%)", I.CostOfCargoOnPlanet.ToLargeReadable(), Rounding.R0(100.0*I.CostOfCargoOnPlanet/
                                                                                                                                                                                                                                                     I.TotalCostOfPlanet)))));
			// The resource zone row also divides by the planet total, so each row's share is
			// measured against the same base.
			screenSegmentTable.AddInterpretter(SubjectiveDisplay<ForceFleetFaction>.Quick(_focus, M.m<ForceFleetFaction>((ForceFleetFaction I) => _locFile.Format("Display_ValueOfResourceZonesMaterials", "Value of resource zones {0} materials ({1}%)", I.CostOfResourceZonesOnPlanet.ToLargeReadable(), Rounding.R0(100.0*I.CostOfResourceZonesOnPlanet/I.TotalCostOfPlanet)))));
			screenSegmentTable.AddInterpretter(SubjectiveDisplay<ForceFleetFaction>.Quick(_focus, M.m<ForceFleetFaction>((ForceFleetFaction I) => _locFile.Format("Display_ValueOfResourceDumpsMaterials", "Value of resource dumps {0} ({1}%)", I.CostOfDumpsOnPlanet.ToLargeReadable(), Rounding.R0(100.0*I.CostOfDumpsOnPlanet/I.TotalCostOfPlanet)))));
			// Stored commodities are weighed against the same total as the other rows.
			screenSegmentTable.AddInterpretter(SubjectiveDisplay<ForceFleetFaction>.Quick(_focus, M.m<ForceFleetFaction>((ForceFleetFaction I) => _locFile.Format("Display_ValueOfCommodityStores", "Value of global commodities stored {0} ({1}%)", I.CostOfTeamStores.ToLargeReadable(), Rounding.R0(100.0*I.CostOfTeamStores/I.TotalCostOfPlanet)))));
			// This is checked once, when Build runs, so the choice of rows stays fixed for this
			// build.
			if (InstanceSpecification.i.Header.IsCappedCampaign)
			{
				// The share of the cap is rounded with R1, not R0. For example, a total of 9,000
				// against a cap of 10,000 gives 90.
				screenSegmentTable.AddInterpretter(SubjectiveDisplay<ForceFleetFaction>.Quick(_focus, M.m<ForceFleetFaction>((ForceFleetFaction I) => _locFile.Format("Display_ValueOfPlanetMaterials", "Value of planet {0} materials ({1}% of the cap which is {2})", I.TotalCostOfPlanet.ToLargeReadable(), Rounding.R1(100.0 * I.TotalCostOfPlanet/I.PlanetCap), I.PlanetCap.ToLargeReadable()))));
                // This text is formatted once at build time, so the cap value it shows does not
                // update the way the subjective rows do.
                screenSegmentTable.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_MaterialReplenishment", "You're playing a campaign with \"material replenishment\" enabled. The planet will always contain at least {0} materials. This value is called the \"cap\". Spent ammo, burned fuel and sunken ships remove material from the planet. If the planet's value drops below the cap then the resource zones will be replenished. Some resource zones receive more replenishment than others. You'll need to conserve your material and capture quickly replenishing zones in order to win. A proportion of any material you waste will end up in enemy territory.",
                    _focus.PlanetCap.ToLargeReadable())));
			}
			else
			{
				// Without a cap there is no share to show, so this row gives only the planet
				// total.
				screenSegmentTable.AddInterpretter(SubjectiveDisplay<ForceFleetFaction>.Quick(_focus, M.m<ForceFleetFaction>((ForceFleetFaction I) => _locFile.Format("Display_ValueOfPlanetZonesMaterials", "Value of planet zones {0} materials", I.TotalCostOfPlanet.ToLargeReadable()))));
			}
		}

		public override void LateUpdateWhenActive()
		{
			// Refreshes the cost totals that every row's formatter reads on the focus.
			_focus.CalcCostsForWorldTab();
		}
    }
}
