/*
 * Fills an Adder subclass with change-log entries for V(2, 8, 0). Version and ReleaseDate identify
 * the release, and each overridden colour-named method makes a series of Add calls. Each call
 * pairs one ChangeType with a flat string array in which even positions hold a category label and
 * the odd position after each holds that entry's text, so every array has an even length. Which of
 * these methods runs, when, and in what order is decided by Adder, not here. System.Linq is
 * imported but no query operator is used.
 */
using SeltaVel.Core.ChangeControl;
using System;
using System.Linq;


namespace SeltaVel.Ftd.Game.Logs
{    
    /// <summary>
    /// Overrides Version, ReleaseDate and the colour-named methods Green, Pink, Magenta, Cyan and
    /// Gold. Its Add calls are the only thing these methods do.
    /// </summary>
    public class v2p8p0 : Adder
    {
        /// <summary>
        /// An expression-bodied property, so every read builds a new V from the three integers 2,
        /// 8, 0.
        /// </summary>
        public override V Version => new V(2, 8, 0);
        /// <summary>
        /// The DateTime constructor takes year, month and day in that order and gives midnight with
        /// an unspecified Kind. Like Version, it is rebuilt on each read.
        /// </summary>
        public override DateTime ReleaseDate => new DateTime(2020, 07, 07);

        /// <summary>
        /// Four Add calls, each carrying exactly one category/text pair, all under the "Alloy" or
        /// "Wheels" labels. Three different ChangeType values are used, one per call or group.
        /// </summary>
        public override void Green()
        {
            // Single pair: category "Alloy", then its description. The array literal must keep the
            // category first, or the label and text would swap places.
            Add(ChangeType.Fix, new string[] {"Alloy", "The height map for alloy has been fixed to stop one face from looking like it is moving." });

            Add(ChangeType.Improvement, new string[] { "Alloy", "Alloy now has a darker tone so that paint isn't washed." });

            Add(ChangeType.Improvement, new string[] { "Alloy", "Changed smoothness and metallic map settings so that reflections work better." });

            // Listed under NewContent rather than Improvement, so it is kept apart from the three
            // Alloy entries above even though it comes from the same method.
            Add(ChangeType.NewContent, new string[] { "Wheels", "Wide variants of 1m, 3m and 5m wheels." });
        }

        /// <summary>
        /// Groups four Add calls, one per ChangeType. Several of the arrays hold more than one
        /// pair, and their categories need not match each other.
        /// </summary>
        public override void Pink()
        {
            // Two pairs in one Improvement array: a "Logging" entry followed by a "Building"
            // entry. The category changes partway through the array, which works only because the
            // values strictly alternate label, text, label, text.
            Add(ChangeType.Improvement, new string[] { "Logging", "The log files are now written directly to From the Depths/Logs", "Building", "Hologram projectors, sails and shields no longer shrink when in shrunken block mode" });

            // RemovedContent with a single "Logging" pair. It describes timestamped per-run logs
            // as the replacement for the removed gather function.
            Add(ChangeType.RemovedContent, new string[] { "Logging", "Removed the gather logs function- each log in From the Depths/Logs is timestamped now" });

            // Four pairs, labelled Logging, Analytics, Logging and Graphics in that order. The
            // same label can appear more than once in one array, with a different label between
            // them.
            Add(ChangeType.NewContent, new string[] { "Logging", "Added a log emailer function accessible from the main menu so you can send your log to us with ease", "Analytics", "Hooked FTD into the standard Unity analytics platform so we can start to track stats and better understand player behaviour in game. You can opt out from the main menu at any time.", "Logging", "Added a log viewer UI (shift+F1) where you can view the current log as it is being written", "Graphics", "Added an edge detection filter that you can turn on and off from the options menu. It draws a black line around objects to produce a cell shaded look." });

            // One Fix pair. The bracketed prefix inside the text is part of the string itself, not
            // a separate field.
            Add(ChangeType.Fix, new string[] { "Multiplayer", "[FTD-519] There was an issue where clients would not render all shells coming from a multi gun turret that fired simultaneously" });
        }

        /// <summary>
        /// The largest method here. It has two NewContent calls, two Improvement calls, two Fix
        /// calls and one RemovedContent call. The general entries come first, and then a separate
        /// block in which every pair is labelled "Steam engine".
        /// </summary>
        public override void Magenta()
        {
            // Seven Fix pairs across the Projectiles, Decorations, Detections, Multiplayer,
            // Graphics and Campaign labels, with "Projectiles" used twice in a row. Only some of
            // the texts carry a bracketed prefix.
            Add(ChangeType.Fix, new string[] { "Projectiles", "[BUGS-2338] Fixed 1-frame offset of timed fuses", "Projectiles", "Fixed bug that spawns the explosion triggered by pendepth fuse 1 frame earlier", "Decorations", "[BUGS-2399] Fixed 'flag post not working' bug", "Detections", "Fixed flawed uniform distribution of detection bearing", "Multiplayer", "[FTD-521] Fixed 'unable to remove subconstruct in multiplayer' bug", "Graphics", "[BUGS-2476] Electric propellers no longer appear to rotate in wrong direction", "Campaign", "Blueprint spawner now respects board permissions (can only spawn in boards adjacent to friendly territory)" });

            // Six Improvement pairs. Two consecutive "Blocks" pairs share the same bracketed
            // prefix, which shows that one tag can cover more than one entry.
            Add(ChangeType.Improvement, new string[] { "Blocks", "[FTD-563] Updating a block should no longer cause recalculation of every node", "Blocks", "[FTD-563] Air pumps can now claim the volume left by another air pump when it is destroyed", "Multiplayer", "Greatly reduced size of data transmitted in multiplayer (blueprints are now about 5 times smaller).", "Designer", "It now takes 3 clicks to kill a construct with interaction overlay. Hopefully this will reduce the possibility of accidentally deleting a vehicle. Remember to save often too.", "Control", "Added a small delay after brake (press forward + backward key) so the drive value stays at 0 even if the 2 keys are not released at the exact same time.", "Propulsion", "[BUGS-1328] Propulsion in directions other than forward or backward no longer have 'direct force proportion' when its position is almost aligned with the vehicle's centre of mass" });

            // NewContent pairs for Multiplayer, Propulsion, Block, Serialization, Logging and ACB.
            // The last text, "Interaction trigger", is much shorter than the rest, but it still
            // takes the odd slot after its label.
            Add(ChangeType.NewContent, new string[] { "Multiplayer", "[FTD-507] Added a blueprint sync system to correct errors accumulated over time, in multiplayer", "Propulsion", "It is now possible to apply particle effects option to entire vehicle", "Block", "It is now possible to change the pivot position of control surfaces and to hide the ugly pivot", "Serialization", "[FTD-507] Added option to always serialize to readable JSON. This will probably help to debug mods and to batch modify blueprints.", "Logging", "Added time information in logs", "ACB", "Interaction trigger" });

            // A second NewContent call, laid out one pair per line so each label sits next to its
            // text. All eight pairs use "Steam engine".
            Add(ChangeType.NewContent, new string[]
            {
                "Steam engine", "[FTD-466] Steam pipe valve. It can be controlled with a responder or work automatically with simple pressure limits.",
                "Steam engine", "[FTD-466] Small shaft 3m propeller",
                "Steam engine", "[FTD-466] Small, medium and large transmission motors. A transmission motor can drive a multipurpose shaft with power. They have better acceleration than reduction gears are are more versatile, but consume more power.",
                "Steam engine", "[FTD-466] Option to reach target pressure instantly in boiler UI (only in designer)",
                "Steam engine", "[FTD-466] Option to set steam crank gearbox power production to the maximum sustainable value (which is the sum of the power of pistons)",
                "Steam engine", "[FTD-466] Steam tank 1m and 3m",
                "Steam engine", "[FTD-466] Boiler and turbine state are now persistent",
                "Steam engine", "[FTD-466] Steam stats tab in boiler UI"
            });

            // Improvement pairs for "Steam engine", one pair per line. Several texts hold numbers,
            // such as a 0.9 friction, a 0.5m length contribution, a 100% speed bonus, a 50000
            // consumption cap, and a turbine half life that goes from 0.1s to 0.4s.
            Add(ChangeType.Improvement, new string[]
            {
                "Steam engine", "[FTD-466] 'Steam propeller shaft' renamed to 'Multipurpose shaft'",
                "Steam engine", "[FTD-466] Steam drill now connects to multipurpose instead of crank shaft. It can be controlled with a responder.",
                "Steam engine", "[FTD-466] The size of a steam boiler controller limits the maximum amount of material per second that the boiler can burn.",
                "Steam engine", "[FTD-466] A steam boiler's pressure is determined by the temperature, the volume, and the amount of particles. The pressure then affects the boiling point of water. Water needs to be heated to the boiling point in order to produce steam.",
                "Steam engine", "[FTD-466] Steam turbines need time to accelerate before producing electricity. The efficiency depends on the pressure variation per length of turbine. The maximum flow allowed.",
                "Steam engine", "[FTD-466] Steam piston now have an output pipe. The steam from the output pipe can be reused to improve efficiency.",
                "Steam engine", "[FTD-466] The power added to the crank shaft by a steam piston now depends on the pressure variation between its input and output, and the rotation speed of the crank shaft.",
                "Steam engine", "[FTD-466] It is possible to prevent damage to crank shaft above max speed, with the cost of higher friction (0.9). This is enabled by default and can be changed in the gearbox UI.",
                "Steam engine", "[FTD-466] It is now possible to turn off the particle effects of shaft propellers",
                "Steam engine", "[FTD-466] Boiler controller now limits the maximum material that can be burned per second, so small controllers no longer work for any size of boiler",
                "Steam engine", "[FTD-466] Large boiler controller now contributes to boiler length by 0.5m",
                "Steam engine", "[FTD-466] Steam belt generators now has the same maximum output as the crankshaft gearbox",
                "Steam engine", "[FTD-466] Multipurpose shafts connected to reduction gears now have a max speed bonus of 100%",
                "Steam engine", "[FTD-466] Boilers now have reduced efficiency at high burn rate",
                "Steam engine", "[FTD-466] Steam jets now have a maximum consumption of 50000",
                "Steam engine", "[FTD-466] Crankshaft static info tooltip is now only displayed when looking at the shaft",
                "Steam engine", "[FTD-466] Turbines flow half life increased from 0.1s to 0.4s",
                "Steam engine", "[FTD-466] Changed steam tank model from boiler to a new dedicated one"
            });

            // RemovedContent with one pair. Its text names the steam pipe valve, added in the
            // NewContent call above, as the replacement.
            Add(ChangeType.RemovedContent, new string[]
            {
                "Steam engine", "[FTD-466] Steam release valve no longer have pressure regulation function. Steam pipe valve can replace it and has more features."
            });

            // Two "Steam engine" Fix pairs, kept apart from the earlier Fix call so the steam
            // block stays together.
            Add(ChangeType.Fix, new string[]
            {
                "Steam engine", "[FTD-466] Fixed multipurpose shaft gear ratio when not possible to reach desired frequency",
                "Steam engine", "[FTD-466] Fixed top speed material usage measurement"
            });
        }

        /// <summary>
        /// Seven Add calls covering particle cannons, armour, custom jets, damage and fixes.
        /// Improvement is used four times, so one ChangeType can be split across several arrays by
        /// topic.
        /// </summary>
        public override void Cyan()
        {
            // Five NewContent pairs. The scatter lens text gives 2/3/4 beams per arm at 10/20/30
            // seconds of recharge, which is one beam more for every extra 10 seconds.
            Add(ChangeType.NewContent, new string[] { "PAC lens", "2 new 3x3x3 main lens variants: symmetric with 1 input on each side(4 total) and rear with 4 inputs in the back. 3x3x3 lenses are now called long range lenses", "PAC lens", "New lens: scatter lens. 1 high, 1 wide, 3 long. Has 2 inputs in the back, 1 faces upwards and 1 faces backwards. gains an extra beam for every 10 seconds of recharge: 2/3/4 beams/arm at 10/20/30 seconds", "PAC lens", "New lens: vertical lens. 2 high, 1 wide, 3 long. Has 2 rear-facing inputs in the back", "ACB", "ACBs can now change particle cannon reload time", "ACB", "ACBs can now change particle cannon damage type" });

            // One very long Improvement array of PAC rules. Its formulas check out numerically.
            // For a 1m tube, 75 energy/s × 0.003 = 0.225 firepower. For the recharge multiplier 1
            // + 0.05·log base 1.75 of (t/10): t=30 gives 1 + 0.05·1.963 ≈ 1.098, and t=1 gives 1 −
            // 0.05·4.115 ≈ 0.794, a ratio of about 1.383. Doubling focus from 50 to 100 gives
            // (50/100)^0.3 ≈ 0.812. A close-range lens at 500m keeps 0.94^5 ≈ 0.734. A melee beam
            // 150m long gets 150/300 = 0.5.
            Add(ChangeType.Improvement, new string[] { "PAC lens", "Secondary lenses are now standalone PAC cannons. They are called close-range lenses", "PAC lens", "Melee lenses are now standalone PAC cannons. They can connect to other melee lenses on the same construct", "PAC lens FoF", "Effective focus is now not reduced when the cannon isn't firing straight ahead", "PAC lens FoF", "Long range lenses have a circular 10° field of fire", "PAC lens FoF", "Close range lens has a circular 35° field of fire", "PAC lens FoF", "Scatter lens has a circular 30° field of fire", "PAC lens FoF", "Vertical lens has a 10° horizontal/60° vertical field of fire", "PAC damage", "1m of particle tubes uses 75 energy/secnd", "PAC damage", "Particle cannon base damage is 0.003 shell power/energy. A 1m tube has 0.225 firepower before multipliers", "PAC damage", "Recharge damage multiplier: 1 + 0.05 * LB(RECHARGE_TIME / 10)", "PAC damage", "Focus damage multiplier: (50 / FOCUS) ^ 0.3", "PAC damage", "Recharge time damage multiplier: 1 + 0.05 * LOG(1.75, RECHARGE_TIME / 10). This means 30s recharge does ~9.8% more damage than 10s and ~38.26 more than 1s", "PAC damage", "Overclock damage multiplier: OVERCLOCK_VALUE", "PAC damage", "Close range lenses get a 1.2x damage multiplier", "PAC damage", "Scatter and vertical lenses get a 1x damage multiplier", "PAC damage", "Long range lenses get a 0.8x damage multiplier", "PAC damage", "Melee lenses get a 20x damage multiplier", "PAC damage", "Uncontrolled blasts from broken pipes now only do 1/5 damage", "PAC recharge", "Minimum recharge is 1s, maximum is 30s", "PAC recharge", "Recharge time now doesn't affect focus", "PAC recharge", "Recharge time affects base damage. 10 second recharge is 100%, from there doubling/halving recharge time increases/reduces damage by an additive 5%", "PAC attenuation", "Attenuation slider removed, lens type determines base attenuation", "PAC attenuation", "Input ports reduce the arm's base damage reduction to 50%, but also decrease damage to 80%", "PAC attenuation", "Close range lens loses 6% damage for every 100m. Multiplicative, so at 500m damage is (1-0.06)^5 => ~73.4%", "PAC attenuation", "Scatter and vertical lenses lose 4% damage for every 100m", "PAC attenuation", "Long range lenses lose 2% damage for every 100m", "PAC focus", "Accuracy-damage slider renamed to Focus. Possible values are 10-100%", "PAC focus", "Default focus is 50%", "PAC focus", "Focus damage modifier: (50 / FOCUS) ^ 0.3. This means doubling focus reduces damage to ~81.2%", "PAC focus", "Focus mechanics tweaked. Long-range divergence reduced, but the beams also start diverging closer to the lens (pattern is slightly close to a cone than to a mushroom)", "PAC focus", "Horizontal-vertical focus slider removed, vertical lens has a builtin 2x vertical 0.5x horizontal focus (so its beam spread is perpendicular to its higher field of fire)", "PAC cost", "Particle tube cost up from 30 to 200 materials/m", "PAC cost", "Input port cost up from 150 to 200", "PAC cost", "Terminator cost up from 40 to 200", "PAC cost", "Close range and melee lenses cost 250", "PAC cost", "Scatter and vertical lenses cost 500", "PAC cost", "All long range lens variants cost 1000", "PAC weight", "Weight for all PAC components is now 40/block, the same as metal (main part was ~~18%, the rest 10% of metal)", "PAC durability", "Pipe, port and terminator health up from 100 to 300/m", "PAC durability", "Pipe, port and terminator armor up from 4 to 15", "PAC durability", "Pipe, port and terminator are now susceptible to EMP. They take 50% damage from it and absorb 10 damage/m", "PAC durability", "All lenses are now susceptible to EMP. They take 30% damage from it and absorb 10 damage/m", "PAC durability", "All lenses now have 30 armor (was 4).", "PAC durability", "Melee and close range lens health up from 100 to 900", "PAC durability", "Scatter lens health is 3000", "PAC durability", "Vertical lens health is 5000", "PAC durability", "All long range lens variants have a health of 20000", "PAC UI", "PAC main tab reorganized, shows the most important stats and a breakdown of the available arms", "PAC UI", "PAC color settings got a separate tab", "PAC UI", "PAC tooltip improved", "PAC UI", "PAC tooltip now shows the average deviation of the beams fired since spawning the construct, at different ranges. Tracking resets on changing focus", "PAC UI", "PAC tooltip now shows the hit % of the beams fired since spawning the construct. Tracking resets on changing focus", "PAC UI", "PAC Q menu focus tooltip now describes what focus actually does :)", "Ammo processor", "Ammo processors now do not stop just before filling the craft's ammo capacity to 100%", "Impact damage", "Blocks immune to it (rubber, wheels, drills, rams) now still take collision damage from hollow point APS shells, impact PACs and missiles", "Impact damage", "Hollow point APS shells, impact PACs and kinetic missiles can now destroy up to 1000 blocks with each hit (up from 300)", "PAC melee", "Melee PACs can now choose between the standard PAC damage types, instead of using laser damage", "PAC melee", "Melee beams do damage 5 times/second and still only drain energy if they hit something", "PAC melee", "Melee PACs are disabled when an arm is broken", "PAC melee", "Melee PAC damage is lower with longer beams, damage multiplier: 150f / (150 + BEAM_LENGTH_IN_METERS)", "PAC overclock", "Overclocking range is now 1-2" });

            // Improvement pairs for armour, block durability, cost and damage. For several blocks
            // the quoted 4m beam health equals the base health × 4 × 1.2: heavy armour 1250 →
            // 6000, stone 250 → 1200, reinforced wood 225 → 1080, truss 100 → 480, rubber 175 →
            // 840 and glass 150 → 720.
            Add(ChangeType.Improvement, new string[] { "Armor", "Kinetic projectiles hitting armor at an angle get their damage reduced for every layer until reaching air again (only the outermost layer had that reduction)", "Armor", "Structural blocks now only get bonus armor from the structural block directly behind them", "Armor", "Maximum armor stacking bonus reduced to 20% of the reinforcing block's armor", "Armor", "Beam bonuses now work for all shapes of structural blocks, and for applique, rubber and glass blocks. Bonus reduced to 10/15/20% for 2/3/4m length", "Block durability", "Heavy armor base health from 1000 to 1250 (6000 for a 4m beam). Armor increased from 40 to 60", "Block durability", "Metal armor increased from 15 to 40. A 4m beam has 1680 health, down from 2100", "Block durability", "Alloy armor increased from 13 to 35. A 4m beam has 1440 health, down from 1800", "Block durability", "Applique armor decreased from 65 to 50. A 4m beam has 600 health, up from 500", "Block durability", "Stone base health from 300 to 250 (1200 for a 4m beam). Stone armor increased from 7 to 16", "Block durability", "Reinforced wood base health from 265 to 225 (1080 for a 4m beam). Reinforced wood armor increased from 9 to 24", "Block durability", "Wood armor increased from 3 to 8. A 4m beam has 868 health, down from 1080", "Block durability", "Truss base health from 52 to 100 (480 for a 4m beam). Truss armor increased from 13 to 30", "Block durability", "Rubber base health from 100 to 175 (840 for a 4m beam). Rubber armor increased from 3 to 6", "Block durability", "Lead armor increased from 4 to 10. A 4m beam has 1440 health, down from 1800", "Block durability", "Reinforced glass discovered: glass base health from 60 to 150 (720 for a 4m beam). Glass armor increased from 1 to 25", "Block durability", "Metal plate health from 35 to 70, armor from 15 to 40", "Block durability", "Alloy plate health from 20 to 60, armor from 13 to 35", "Block durability", "Surge protector health from 250 to 350", "Block cost", "Stone base material cost down from 3 to 2", "Block cost", "Glass base material cost up from 1 to 3", "Block cost", "Applique base material cost down from 3 to 2", "Block cost", "Surge protector cost up from 20 to 30", "Impact damage", "DAMAGE * AP needed for impact damage to be considered 1 firepower is doubled", "Impact damage", "HESH thump AP increased from 20 to 30, damage multiplied by 4/3", "Impact damage", "Missile thump AP increased from 20 to 30, damage multiplied by 4/3", "Impact damage", "APS hollow point shell AP modifier increased from 0.5 to 1", "Impact damage", "PAC impact AP increased from 15 to 30", "Impact damage", "PAC pierce AP increased from 15 to 60, damage reduced to 50%", "APS damage", "HESH base spalling metric increased by 50%", "APS damage", "HEAT penetration metric increased by 50%", "APS damage", "HEAT base damage up, from 15% of a frag warhead to 20%", "APS damage", "Base armor piercing of all shells reduced to ~90% of the previous value", "APS damage", "Base kinetic damage of all shells increased to ~111% of the previous value", "UI", "Laser combiner and short range combiner UI improved", "UI", "Improved buoyancy, EMP, drag and structural stats on inventory tooltips" });

            // Five NewContent pairs, all under one label for the new ducted intake. With 2
            // connection slots at up to 0.2x each, piped slots can add at most 0.4x to base
            // efficiency.
            Add(ChangeType.NewContent, new string[] { "Custom jet ducted intake", "New ducted intake added for large custom jets", "Custom jet ducted intake", "Ducted intake goes on the main block's line, costs 400 materials", "Custom jet ducted intake", "Ducted intake has 2 arm connection slots", "Custom jet ducted intake", "Pipe and intake blocks added for delivering air to the intake. All of them costs 20 materials", "Custom jet ducted intake", "Each connection slot with a pipe adds up to 0.2x to the jet's base efficiency (openings need 8m clearance for full effect)" });

            // Two custom jet Improvement pairs. The efficiency without an intake drops from 0.7x
            // to 0.6x.
            Add(ChangeType.Improvement, new string[] { "Custom jet", "Custom jet efficiency multiplier without an intake down from 0.7x to 0.6x", "Custom jet", "Improved UI and tooltips" });

            // Improvement pairs for UI, damage and missile defence. In the kinetic boost (500 /
            // max(D, 125))^0.25, the max clamps any diameter below 125mm to 125. So 125mm or less
            // gives 4^0.25 ≈ 1.414, 250mm gives 2^0.25 ≈ 1.189, and 500mm gives 1.
            Add(ChangeType.Improvement, new string[] { "UI", "Weapon/LWC UI stats and some other values are now formatted with thousand separators and do not switch to scientific notation", "Damage", "HEAT base damage up, from 20% of a frag warhead's damage for 1 max special HE body to 25%", "Damage", "PAC piercing mode armor piercing up from 60 to 100, base damage down to 60%", "Damage", "Kinetic damage boost by diameter is now (500 / MAX(DIAMETER_IN_MM, 125)) ^ 0.25. Old exponent was 0.5", "Damage", "If an explosion hitting a block would take off less than 2% of its remaining health it will do no damage (down from 5%)", "Damage", "If an explosion hitting a block would take off less than 25% of its remaining health it will do reduced damage (down from 40%)", "Damage", "Now all underwater explosions get a damage boost that scales with altitude: DAMAGE_MULTIPLIER = 1 - MAX(ALTITUDE, 0) ^ 0.5 / 20 This means ~11.18% boost at 5m, 50% at 100m, ~86.6% at 300m depth. Missile-specific bonus removed, now they also use this mechanic", "Missile defense", "Interceptor trigger conditions were made more consistent", "Missile defense", "Interceptor damage distribution logic improved" });

            // Fix pairs across gridcasting, reinforcement, fuel engines, custom jets, explosions,
            // HESH and missile defence. Some texts carry bracketed prefixes and others do not, so
            // a consumer cannot count on one being present.
            Add(ChangeType.Fix, new string[] { "Gridcasting", "Fixed gridcasts sometimes touching cells twice, once with an extremely low penetration depth. It caused missing reinforcement values and probably some extra minor problems", "Gridcasting", "Fixed gridcasts sometimes reporting gaps in solid armor. It caused missing reinforcement values, HEAT/HESH frags spawning inside armor and possibly some extra minor problems", "Reinforcement", "Fixed slopes, triangles and other non-beam shapes applying multiple penalties to the armor width used for reinforcement calculations. 1 actual armor width touched, 2 relative volume", "Fuel engines", "Battery charge slider tooltip changed to clarify it's a % of the maximum drive on the engine. Slider fixed, maximum is always 100%.", "Custom jet", "ACBs can no longer increase custom jet power scale above 1", "Explosions", "[BUGS-2491] CRAM shells with inertial fuses can no longer trigger their payload inside blocks (this caused explosions to damage parts on the far side of intact armor)", "HESH", "[BUGS-1556] Fixed HESH spalling angle calculation", "Missile defense", "[BUGS-2465] Interceptors can no longer bounce off missiles at low game speed", "Missile defense", "[BUGS-2185] LAMS node orientation no longer affects hit rate" });
        }

        /// <summary>
        /// A single Add call. Every detection-related entry is Improvement, so they all share one
        /// array.
        /// </summary>
        public override void Gold()
        {
            // Improvement pairs laid out one per line, under the labels Missile seekers, Passive
            // detection, Detection, Detection range, Detection averaging, Detection defenses and
            // AI. Each group's label is repeated on every line because every entry needs its own
            // label slot.
            Add(ChangeType.Improvement, new string[]
            {
                "Missile seekers", "Radar decoys attract radar-guided missiles (making the game logic consistent with their existing UI",
                "Missile seekers", "Chaff adds error to radar-guided missiles",
                "Missile seekers", "Radar and sonar seekers use the max of active and passive signatures",
                "Passive detection", "Added detection views for passive sonar and radar",
                "Passive detection", "Propellers, dediblades, and steam jets add to the passive sonar signature",
                "Passive detection", "Projectile fire now adds passive sonar signature based on projectile size and launch speed",
                "Passive detection", "Fuel engines generate passive sonar signature based on power generated and RPM. (Steam will likely follow once the steam overhaul lands)",
                "Passive detection", "Wireless signature from intra-vehicle connections reduced to 30%",
                "Passive detection", "ECM and inter-vehicular detection now add wireless signature (based on the strength of the jammer and the number/distance of inter-vehicular connections)",
                "Passive detection", "Sonar and radar buoys add wireless signature unless connected by a harpoon cable (based on their distance from their holder)",
                "Passive detection", "Hot blocks are no longer visible when below water; vehicle body heat only adds IR signature when part of the body is above water",
                "Passive detection", "Cameras (visible and IR, excluding rangefinders) can detect missile thrusters",
                "Passive detection", "Passive sonar missile detection range halved (time from acquisition to impact should still be much higher than for missiles, may reduce this further)",
                "Passive detection", "Heat from air drag (and its body heat contribution) increased; heat from water drag removed",
                "Passive detection", "Heat from jets made closer to linear (helps small jets, hurts huge jets and CJEs)",
                "Passive detection", "Heat from shields reduced",
                "Passive detection", "Fuel engine cylinder temperatures increased (only affects IR detection range)",
                "Passive detection", "Cylinders without exhausts now contribute body heat",
                "Passive detection", "Body heat contribution from cylinders reduced by the proportion of cooling from exhaust",
                "Passive detection", "Steam boilers now add heat, comparable to radiator fuel engines",
                "Detection", "Retroreflection detectors only work if both they and the camera detected are above water",
                "Detection", "Laser rangefinders only work if both they and some part of the target are above water",
                "Detection", "Radar and Sonar buoys have reduced base accuracy but use their range to the target, not their parent construct's, to determine error",
                "Detection", "Radars can now detect missiles and shells",
                "Detection", "Active sonars can detect underwater missiles, at half the range of above-water sensors",
                "Detection", "Comprehensive sensor rebalance, regularizing relations between sensors of each type and trying to balance the particularly good/bad sensors",
                "Detection", "Trackers won't be assigned to targets they have a 0% detection chance against",
                "Detection", "Changed tracker assignment strategy: now a choice between assigning each target both a bearing- and a range-focused tracker before assigning trackers to lower-priority targets (default) and assigning all trackers to the highest-priority target they can see",
                "Detection range", "Detection rate starts falling off earlier but falls off more slowly with range (the nominal signature remains the 50% detection rate distance)",
                "Detection range", "Trackers and 360 sensors now have the same detection range as the 90-degree sensors",
                "Detection range", "Visible detection range substantially reduced",
                "Detection range", "Cross-section based sonar range (active sonar, active radar, and visual) are reduced by the square root of the area",
                "Detection averaging", "Manual detection weights and autoadjust removed--sensors now automatically use an optimal minimum-variance weighting",
                "Detection averaging", "Added a minimum detection points slider that overrides averaging times, so low averaging times can be used without falling back to autodetect at low detection rates",
                "Detection defenses", "Smoke no longer blocks non-laser trackers (radar, IR, visual)",
                "Detection defenses", "Smoke and Chaff add error to visual/active radar detection, respectively",
                "Detection defenses", "Smoke and Chaff increase visual/active radar signature, respectively",
                "Detection defenses", "ECM occasionally blocks wireless buoys connections and intervehicular transmitters and again adds inaccuracy to RG missiles, instead of scrambling all sensors",
                "Detection defenses", "ECM jammers now have a power use range of 0-20k",
                "AI", "Local weapon controllers can filter on detection error and signature",
                "AI", "Detection error added as a target prioritization option",
                "AI", "Detection error and signature triggers added to ACBs"
            });
        }
    }
}
