/*
 * Builds a console tab for a construct that shows its power creators and then its power users as
 * two-column tables. In each row, column 0 holds a read-only bar with formatted status text, and
 * column 1 holds a priority bar whose edits are written back to that creator or user as an
 * integer. Users are read from PowerUsageCreationAndFuel, and creators from
 * PowerUsageCreationAndFuelRestricted. All visible text comes from one localisation file that the
 * static constructor loads once for the type.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;

namespace SeltaVel.Ftd.Constructs.UI
{
    public class PowerTab : SuperScreen<ConstructInfo>
    {
        /// <summary>
        /// Shared by every instance; each lookup passes a key together with the English text
        /// written beside it.
        /// </summary>
        public static ILocFile _locFile;

        static PowerTab()
        {
            _locFile = Loc.GetFile("Constructs_UI_PowerTab");
        }

        public PowerTab(ConsoleWindow window, ConstructInfo focus)
            : base(window, focus)
        {
            // The tab title and tooltip are localised, while the trailing "power" identifier is a
            // fixed string.
            Name = new Content(_locFile.Get("Tab_Power", "Power"), new ToolTip(_locFile.Get("Tab_Power_Tip", "View power creation, usage and propulsion")), "power");
        }

        public override void Build()
        {
            // Creators are built before users, so their header and table are created first.
            PowerCreators();
            PowerUsers();
        }

        private void PowerUsers()
        {
            CreateHeader(_locFile.Get("Header_PowerUsers", "<b>POWER USERS</b>"), new ToolTip(_locFile.Get("Header_PowerUsers_Tip", "You can see the devices that are using power here.")));

            // One row per user, with two columns: the supply bar in column 0 and the priority bar
            // in column 1.
            var table = CreateTableSegment(2, _focus.Construct.PowerUsageCreationAndFuel.Users.Count);

            for (int k = 0; k < _focus.Construct.PowerUsageCreationAndFuel.Users.Count; k++)
            {
                var user = _focus.Construct.PowerUsageCreationAndFuel.Users[k];

                // The bar is fixed to the range 0 to 1 and shows the fraction of the request that
                // was met. Its edit callback does nothing and its text box is hidden, so it only
                // displays. Example: 30 allocated out of an ideal 60 reads "Given 30 of 60 power
                // (50%)". The label lambda reads the captured user rather than its parameter I.
                table.AddInterpretter(new SubjectiveFloatClampedWithBar<IPowerRequestRecurring>(M.m<IPowerRequestRecurring>((float)0), M.m<IPowerRequestRecurring>((float)1), M.m<IPowerRequestRecurring>(new Func<IPowerRequestRecurring, float>((I) => I.FractionOfPowerRequestedThatWasProvided)), M.m<IPowerRequestRecurring>((float)0), user, M.m<IPowerRequestRecurring>(new Func<IPowerRequestRecurring, string>((I) => _locFile.Format("Bar_RequestingPower" , "{3}: Requesting {4}%. Given {0} of {1} power ({2}%).", Rounding.R0(user.PowerAllocated), Rounding.R0(user.IdealPower), Rounding.R0(user.FractionOfPowerRequestedThatWasProvided * 100f), user.User.Name, Rounding.R0(user.InitialRequestLevel * 100f)))), (f, edit) => {}, null,
                    M.m<IPowerRequestRecurring>(new ToolTip(_locFile.Get("Bar_RequestingPower_Tip", "Information about this power user")))), k, 0)
                    .DisplayTextBox = false;



                // The priority slider runs from -50 to 50 in steps of 1, and the chosen float is
                // stored through Rounding.FloatToInt.
                table.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<IPowerRequestRecurring>.Quick(user, -50, 50, 1f, 0, M.m<IPowerRequestRecurring>((x) => x.Priority), _locFile.Get("Bar_Priority", "Priority {0}"), (edit, f) => edit.Priority = Rounding.FloatToInt(f), new ToolTip(_locFile.Get("Bar_Priority_Tip", "Requests from users with higher priority will be satisfied before lower priority ones. Requests with same priority will share the power proportionally."))), k, 1);
            }
            
        }

        private void PowerCreators()
        {
            CreateHeader(_locFile.Get("Header_PowerCreators", "<b>POWER CREATORS</b>"), new ToolTip(_locFile.Get("Header_PowerCreators_Tip", "You can see the engines that create power here.")));

            // One row per creator, with two columns, taken from the restricted list rather than
            // the one used for users.
            var table = CreateTableSegment(2, _focus.Construct.PowerUsageCreationAndFuelRestricted.Creators.Count);

            for (int k = 0; k < _focus.Construct.PowerUsageCreationAndFuelRestricted.Creators.Count; k++)
            {
                var creator = _focus.Construct.PowerUsageCreationAndFuelRestricted.Creators[k];

                // Steam, electric and jet creators keep a priority range of -50 to 50; any other
                // type lowers this to 1 in the final branch.
                int clampPriority = 50;

                if (creator.Type == PowerCreatorType.Steam)
                {
                    // The material estimate is PotentialMaximumPower / (2 - output fraction) /
                    // MaterialToSteamConversion. Example: with a maximum of 1000 and 500 being
                    // created, the fraction is 0.5, giving 1000 / 1.5 ≈ 666.7 before the
                    // conversion. At full output the divisor is 1, and at zero output it is 2, so
                    // the estimate stays between half and all of the maximum before conversion.
                    table.AddInterpretter(new SubjectiveFloatClampedWithBar<IPowerCreator>(M.m<IPowerCreator>((float)0), M.m<IPowerCreator>(new Func<IPowerCreator, float>((I) => (float)1)), M.m<IPowerCreator>(new Func<IPowerCreator, float>((I) => I.PowerToCreateAsAFractionOfPotentialMaximumPower)), M.m<IPowerCreator>((float)0), creator, M.m<IPowerCreator>(new Func<IPowerCreator, string>((I) => _locFile.Format("Bar_CreatingPowerUsingMaterial", "{3} creating {0} of {1} power. Using approximately <color=green>{2} material per second</color>", creator.PowerToCreate.R0().ToLargeReadable(), creator.PotentialMaximumPower.R0().ToLargeReadable(), (creator.PotentialMaximumPower / (2 - creator.PowerToCreate / creator.PotentialMaximumPower) / GameConstants.MaterialToSteamConversion).R1().ToLargeReadable(), creator.User.Name))), (f, edit) => { }, null,
                    M.m<IPowerCreator>(new ToolTip(_locFile.Get("Bar_CreatingPowerUsingMaterial_Tip", "Information about this steam based power producer")))), k, 0)
                    .DisplayTextBox = false;

                }
                else if (creator.Type == PowerCreatorType.Electric)
                {
                    // Energy use is current output times PowerToEnergyRatio; for example, 200
                    // power being created gives 200 × the ratio per second.
                    table.AddInterpretter(new SubjectiveFloatClampedWithBar<IPowerCreator>(M.m<IPowerCreator>((float)0), M.m<IPowerCreator>(new Func<IPowerCreator, float>((I) => (float)1)), M.m<IPowerCreator>(new Func<IPowerCreator, float>((I) => I.PowerToCreateAsAFractionOfPotentialMaximumPower)), M.m<IPowerCreator>((float)0), creator, M.m<IPowerCreator>(new Func<IPowerCreator, string>((I) => _locFile.Format("Bar_CreatingPowerUsingEnergy", "{3} creating {0} of {1} power. Using <color=cyan>{2} energy per second</color>.", creator.PowerToCreate.R0().ToLargeReadable(), creator.PotentialMaximumPower.R0().ToLargeReadable(), (creator.PowerToCreate * GameConstants.PowerToEnergyRatio).R1().ToLargeReadable(), creator.User.Name))), (f, edit) => { }, null,
                    M.m<IPowerCreator>(new ToolTip(_locFile.Get("Bar_CreatingPowerUsingEnergy_Tip", "Information about this energy based power producer")))), k, 0)
                    .DisplayTextBox = false;
                }
                else if (creator.Type == PowerCreatorType.Jet)
                {
                    // Material use is FuelUsed divided by MaterialToFuelRatio, rounded to two
                    // decimals.
                    table.AddInterpretter(new SubjectiveFloatClampedWithBar<IPowerCreator>(M.m<IPowerCreator>((float)0), M.m<IPowerCreator>(new Func<IPowerCreator, float>((I) => (float)1)), M.m<IPowerCreator>(new Func<IPowerCreator, float>((I) => I.PowerToCreateAsAFractionOfPotentialMaximumPower)), M.m<IPowerCreator>((float)0), creator, M.m<IPowerCreator>(new Func<IPowerCreator, string>((I) => _locFile.Format("Bar_CreatingPowerUsingFuel", "{3} creating {0} of {1} power. Using <color=green>{2} material per second</color>.", creator.PowerToCreate.R0().ToLargeReadable(), creator.PotentialMaximumPower.R0().ToLargeReadable(), Rounding.R2(creator.FuelUsed / GameConstants.MaterialToFuelRatio), creator.User.Name))), (f, edit) => { }, null,
                    M.m<IPowerCreator>(new ToolTip(_locFile.Get("Bar_CreatingPowerUsingFuel_Tip", "Information about this fuel-engine based power producer")))), k, 0)
                    .DisplayTextBox = false;
                }
                else
                {
                    // Other creator types get the same fuel text under their own key, but their
                    // priority range shrinks to -1 to 1.
                    clampPriority = 1;
                    table.AddInterpretter(new SubjectiveFloatClampedWithBar<IPowerCreator>(M.m<IPowerCreator>((float)0), M.m<IPowerCreator>(new Func<IPowerCreator, float>((I) => (float)1)), M.m<IPowerCreator>(new Func<IPowerCreator, float>((I) => I.PowerToCreateAsAFractionOfPotentialMaximumPower)), M.m<IPowerCreator>((float)0), creator, M.m<IPowerCreator>(new Func<IPowerCreator, string>((I) => _locFile.Format("Bar_CreatingPowerUsingFuel2", "{3} creating {0} of {1} power. Using <color=green>{2} material per second</color>.", creator.PowerToCreate.R0().ToLargeReadable(), creator.PotentialMaximumPower.R0().ToLargeReadable(), Rounding.R2(creator.FuelUsed / GameConstants.MaterialToFuelRatio), creator.User.Name))), (f, edit) => { }, null,
                    M.m<IPowerCreator>(new ToolTip(_locFile.Get("Bar_CreatingPowerUsingFuel2_Tip", "Information about this fuel based power producer")))), k, 0)
                    .DisplayTextBox = false;
                }

                // This reuses the users' "Bar_Priority" label but has its own tooltip key. The
                // slider range is ±clampPriority, so it is ±50 or ±1 depending on the branch taken
                // above.
                table.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<IPowerCreator>.Quick(creator, -clampPriority, clampPriority, 1f, 0, M.m<IPowerCreator>((x) => x.Priority), _locFile.Get("Bar_Priority", "Priority {0}"), (edit, f) => edit.Priority = Rounding.FloatToInt(f), new ToolTip(_locFile.Get("Bar_Priority_Tip2", "Power creators with higher priority will be used before lower priority ones. Power creators with same priority will share the workload proportionally to their potential maximum power."))), k, 1);
            }


        }
    }
}
