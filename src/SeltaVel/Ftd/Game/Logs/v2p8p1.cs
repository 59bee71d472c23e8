/*
 * Fills an Adder subclass with change-log entries for V(2, 8, 1) through Green, Magenta, Cyan and
 * Yellow overrides. Each Add call pairs one ChangeType with a string array that alternates
 * category label and text. System.Linq is imported but not used.
 */
using SeltaVel.Core.ChangeControl;
using System;
using System.Linq;


namespace SeltaVel.Ftd.Game.Logs
{    
    /// <summary>
    /// Declares the release's Version, ReleaseDate and four colour-named overrides. Whatever calls
    /// them and in what order is up to Adder.
    /// </summary>
    public class v2p8p1 : Adder
    {
        /// <summary>
        /// Every read builds a new V from 2, 8, 1.
        /// </summary>
        public override V Version => new V(2, 8, 1);
        public override DateTime ReleaseDate => new DateTime(2020, 08, 17);

        /// <summary>
        /// Seven Add calls, each with a single category/text pair, rather than one call holding
        /// many pairs as in the other methods.
        /// </summary>
        public override void Green()
        {
            Add(ChangeType.Fix, new string[] {"Alloy", "The height map for alloy has been fixed to stop one face from looking like it is moving." });

            // The three "APS" connector NewContent entries below are each passed in their own
            // call, one pair per array.
            Add(ChangeType.Fix, new string[] { "APS", "Railgun chargers can no longer connect to barrel magnets." });

            Add(ChangeType.Improvement, new string[] { "AI", "Removed Thruster Balancing from additional AI routines." });

            Add(ChangeType.Improvement, new string[] { "APS", "Made T splitter APS connector connect on all faces." });

            Add(ChangeType.NewContent, new string[] { "APS", "Added L shape APS connector." });

            Add(ChangeType.NewContent, new string[] { "APS", "Added 4way APS connector" });

            Add(ChangeType.NewContent, new string[] { "APS", "Added 5way APS connector" });
        }

        /// <summary>
        /// Two calls: an Improvement array, then a Fix array.
        /// </summary>
        public override void Magenta()
        {
            // Improvement pairs, nearly all labelled "Steam engine", with one "Blocks" pair at the
            // end. Under the new piston formula (input/output − 1)^(−1/5), a ratio of 2 gives
            // 1^(−0.2) = 1, and a ratio of 33 gives 32^(−0.2) = 0.5.
            Add(ChangeType.Improvement, new string[]
            {
                "Steam engine", "[FTD-466] Piston efficiency changed from (0.8)^(0.5*input/output-1) to (input/output-1)^(-1/5), which means better throughput (ppv) and efficiency (ppm) for naive steam engine designs",
                "Steam engine", "[FTD-466] Cost of steam pistons, turbines, gearboxes and generators multiplied by 60",
                "Steam engine", "[FTD-466] Max power of small gearboxes increased from 3000 to 6000",
                "Steam engine", "[FTD-466] Piston cylinder length is now 1.1 for small, 2.5 for medium, and 3.5 for large",
                "Steam engine", "[FTD-466] Steam pipe tanks can now restore their pressure",
                "Steam engine", "[FTD-466] Heat dissipation rate of boiler decreased from 0.5 kW/(m2*K) to 0.05 kW/(m2*K)",
                "Steam engine", "[FTD-466] Heat of material decreased from 3000 kJ to 1500 kJ",
                "Steam engine", "[FTD-466] Side shell thickness of turbine, piston and boiler increased from 5mm to 1cm",
                "Steam engine", "[FTD-466] Piston base efficiency decreased from 0.9 to 0.75",
                "Steam engine", "[FTD-466] Steam jet thrust per power changed to 3.5 (it is 15 for ion, 25 for jet, 40 for propeller)",
                "Steam engine", "[FTD-466] Steam jet power limited to 10000 and thrust limited to 50000",
                "Steam engine", "[FTD-466] Steam components are now updated in a fixed order, to avoid inconsistencies caused by the order of placement. The order is now {Boiler, Piston, Turbine, Valve, Jet, Pipe, Propeller, Crankshaft, Gearbox, Transmission, Generator}",
                "Steam engine", "[FTD-466] Reduced the intensity of steam crankshaft noise",
                "Steam engine", "[FTD-466] Steam jet max speed changed from 200m/s to 150m/s",
                "Steam engine", "[FTD-466] Reduced turbine flow virtual volume to 2m * end area of turbine",
                "Steam engine", "[FTD-466] Turbines flow half life reverted from 0.4s to 0.1s",
                "Blocks", "Removed component count limit"
            });

            // Fix pairs under the Serialization, Blocks and Steam engine labels.
            Add(ChangeType.Fix, new string[]
            {
                "Serialization", "Fixed ability to set clamped value beyond the bounds",
                "Blocks", "Fixed duplicating text in text block",
                "Blocks", "Added code to locate the cause of a block disconnection bug",
                "Steam engine", "[FTD-466] Steam components can no longer consume more energy/steam than available in shaft/pipe",
                "Steam engine", "[FTD-466] Steam jet now correctly respect the maximum thrust and power consumption",
                "Steam engine", "[FTD-466] Fixed a bug that increased some pressures by 101 kPa",
                "Steam engine", "[FTD-466] Fixed crankshaft fluctuation"
            }); 
        }

        /// <summary>
        /// Four calls. Improvement comes first, followed by three separate Fix calls grouped by
        /// topic.
        /// </summary>
        public override void Cyan()
        {
            // Improvement pairs. The laser text quotes 1° at 300m before the change and 1.5° at
            // 300m after it, with the maximum range going from 300m to 500m.
            Add(ChangeType.Improvement, new string[] 
            {
                "Custom jet", "Added warning that shows output reduction when the engine is partially/fully submerged",
                "Damage", "HEAT base damage up, from 20% of a frag warhead's damage for 1 max special HE body to 30%",
                "APS", "APS autoloaders with intake counts that do not match the amount needed for sustained fire get a warning and an orange outline in build mode",
                "Laser", "Short range laser combiner max distance up from 300m to 500m. Damage multiplier at max distance down from 2x to 1.5x. Inaccuracy at max range is the same (so at 300m changed from 1° to 1.5°)",
                "Propulsion", "Powered jets, propellers and ions now gradually spool down when they get a request for 0 output (change was gradual in all other cases before)",
                "Propulsion", "Powered propellers do not instantly stop when getting above water. They gradually slow down until they stop",
                "Shields", "Reflect and laser scatter modes on shield projectors merged",
                "Shields", "Reflect mode base ricochet chance up from 20 to 25% at minimum angle, from 40 to 45% at maximum angle",
                "Shields", "Shield projector UI updated",
                "Shields",  "Ring shield armor bonus increased by 50%"
            });

            // Four custom jet Fix pairs, kept apart from the single custom jet Fix in the next
            // call.
            Add(ChangeType.Fix, new string[] 
            {
                "Custom jet", "Jet controller tooltip now shows the correct thrust/fuel value even when some output is reserved by a generator",
                "Custom jet", "Custom jet generators now use the correct amount of fuel when supply is low",
                "Custom jet", "Custom jet generators are now also disabled under water",
                "Custom jet", "Fixed custom jet generator mode switch possibly not registering on being put into play"               
            });

            Add(ChangeType.Fix, new string[] 
            {
                "Custom jet", "Custom jet parts are no longer automatically rotated to match the controller's orientation"
            });

            // Two propulsion Fix pairs that close the method.
            Add(ChangeType.Fix, new string[]
            {
                "Propulsion", "Powered jets, propellers, ions and wheels now use the correctly scaled amount of power when running below their maximum allowed output",
                "Propulsion", "Fixed powered propellers providing forward thrust on a backwards request"
            });
        }

        /// <summary>
        /// One call holding campaign AI Improvement pairs, all under the "Campaign" label.
        /// </summary>
        public override void Yellow()
        {
            Add(ChangeType.Improvement, new string[]
            {
                "Campaign", "Reworked how the strategic AI decides which territories to capture to make it more intelligent",
                "Campaign", "NPC factions should no longer completely wipe each other out",
                "Campaign", "NPC factions are more aggressive towards the player at higher difficulties",
                "Campaign", "Rough estimates of the durability of designs is now used by the strategic AI for combat related assessments",
                "Campaign", "Durability estimate is also used for the difficulty assignment of faction designs. The difficulty of many designs will change and these might be tweaked a bit later"
            });
        }
    }
}
