/*
 * Supplies the text for later release-note pages of a notes window, along with two shared link
 * strings. Each loader method on ReleaseNotesGUI writes the same three instance fields (date,
 * headingString and releaseStrings) with one release's content. So whichever loader ran most
 * recently decides what those fields hold; no loader reads them or needs another to have run
 * first. The nested enumReleases lists release identifiers whose values come from declaration
 * position, and the release field starts at its final member. knownBugs, page and the scroll
 * vector only get starting values here.
 */
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    /// <summary>
    /// Static holder for two link strings. The fields are public static and neither const nor
    /// readonly. So one copy is shared by all readers, the static field initialisers set it before
    /// the class is first used, and any code can reassign it at run time, after which every later
    /// read sees the new text.
    /// </summary>
    public static class VideoUrls
    {
        /// <summary>
        /// Link text for the mouse-driven building style. The @ verbatim prefix makes any backslash
        /// literal, and the text is stored as given without being checked or parsed here.
        /// </summary>
        public static string MouseBasedBuilding = @"https://www.youtube.com/watch?v=xWJL_y2peDc";
        /// <summary>
        /// Link text for the keyboard-driven building style, held the same way as the mouse link
        /// above; the two fields are independent, so reassigning one leaves the other unchanged.
        /// </summary>
        public static string KeyboardBasedBuilding = @"https://www.youtube.com/watch?v=8VI23jKtPik";
    }

    public partial class ReleaseNotesGUI : ThrowAwayGui
    {

        /// <summary>
        /// Loader for the release headed "Alpha V2.0". It makes three plain assignments and
        /// returns, so calling it twice gives the same result, and calling it after another loader
        /// fully replaces that loader's date, heading and lines. Each entry is free text that
        /// begins with a category word such as Added, Mechanic, General or Stats. Most use a hyphen
        /// after the category and a few use an en dash, and the method stores every line whole
        /// without separating category from text.
        /// </summary>
        public void PAv2()
        {
            // Stored as display text only; nothing in this method parses or validates it, so any
            // wording or format is accepted as is.
            date = "4th July 2017";
            // Heading text for this page, given as a literal; it does not depend on the method
            // name, so changing either leaves the other as it was.
            headingString = "Alpha V2.0";
            // A new array is created on every call and its reference replaces the old one. A
            // caller that kept the previous array still sees the previous lines, while anything
            // reading releaseStrings afresh gets these; elements keep the order written here.
            releaseStrings = new[]
            {
"Game Engine updated from Unity 4.6 to Unity 5.7",
"Added - 1m wood block variants that were previously only available by toggling F10 now avaiable from build menu under wood block",
"Added - Mock wheel items",
"Added - Laser 3m laser pump",
"Added - APS 6m and 8m recoil absorbers",
"Added - APS EMP,HE,Frag APS shell heads",
"Added - Circular weather vane variant",
"Added - Circular propeller variant",
"Added - Jet and ion Circular variants added",
"Added - Aero rudder and Aero elevator components added to use with (or replace) the tail plane component",
"Added - 3mx3m and 5mx5m turret prototype sub-constructs added",
"Removed - Old engine items removed",
"Mechanic - Armor layering bonus changed from 0.8, 0.6, 0.4, 0.2,0.1,0.1 to 1.0,0.85,0.7,0.55, 0.4,0.25,0.1,0.1",
"Mechanic - Maximum volume option (For battles) in campaign increased from 50k to 200k",
"Mechanic - Oil refineries now slightly more tolerant of altitude",
"Mechanic - Fragmentation (All variants) now results in the expected angle of fragmentation, not a distorted cone",
"Mechanic - Armour calculation for projectiles and hitscan weaponry changed from ((AP / AC) 0.45) + 0.05 = Effective damage multiplier To ((AP / AC) 0.50) = Effective damage multiplier",
"Mechanic - Armour for Partial blocks (Slopes, Triangles) Apply partial reinforcement bonus (Equal to block type, triangles are 1/4, slopes are 1/2)",
"General - Many blocks visually re-modelled",
"General - Textures mid/part way reworked for better visuals",
"General - Fastest video quality setting will now display half texture resolutions and highest will turn on soft shadows",
"General - Some optimisation on simple projectile models",
"General - APS shells bugging out with no gunpowder and one of the player skills (railgun only shells) bug fixed",
"General - Wireless reciever ACB options fixed",
"General - Spinblock controller and fortress controller model updated",
"General - Simple weapons trails",
"General - Huge ion thruster realigned",
"General - Grenade launcher normal map",
"General - Pistol duplicate material removed and redirected to the original",
"General - Nuclear engine textures removed from resources and reference pointed to mod directory",
"General - Steam engine mesh normals fixed (improved quality)",
"General - Last of the texture import settings set (improved quality)",
"General - Light block now using distortion shader (same as aps fire distortion or warp effect distortion)",
"General - Wedge volume factor fixed",
"General - Various particle effect improvements",
"General - Shield visuals updated",
"General - CRAM models re-exported with smoothing groups for proper lighting with the shader",
"General - Minor mesh export fixes",
"General - Re-exported missile blocks to fix smoothing map issues (also large reduction in verts)",
"General - Missile parts excess vertices removed (some were 10x the required verts)",
"General - Ricochet chance curve evened out so armour vs penetration is taken more into account",
"General - Local weapon controller made more lenient for range of speed to engage",
"General - sailing blocks updated",
"General - spin block model/texture updated",
"General - 'Lasers' build menu tab renamed to 'Energy Weapons' ",
"General - Min view distance from block decreased so you no longer look through walls walking around",
"Stats - Wood HP buffed to 180 (From 120)",
"Stats - Stone buffed to AC 7 (From 5). HP buffed to 300 (From 220)",
"Stats - Metal buffed to AC 15 (From 10). Health buffed to 350 (From 280)",
"Stats - Alloy buffed to AC 13 (From 7). Health buffed to 260. (From 140) Cost increased to 5 (From 4)",
"Stats - Heavy armor cost reduced to 25 (From 40)",
"Stats - Light block cost reduced to 20. (From 100) Health reduced to 50 (From 75)",
"Stats - Surge Protector cost reduced to 20. (From 25) Health increased to 250 (From 150) AC buffed to 5 (From 1)",
"Stats - Rubber cost reduced to 3. (From 5) Health buffed to 100 (From 75)",
"Stats - Glass cost reduced to 1. (From 2)",
"Stats - Lead cost reduced to 3 (From 5) Health buffed to 300 (From 200)",
"Stats - ERA Armour is now a structural component. (Full block only, not the slope)",
"Stats - Ram cost increased to 25. (From 15) AC buffed to 20 (from 10) Health increased to 1000. (From 400)",
"Stats - Standard Door AC buffed to 15. Health increased to 250. It is now a structural block",
"Stats - Fuel Engine Hull Pipe AC buffed to 15. (Was 3) Health increased to 300 (From 160) Weight increased to 40. (Was 30) Cost increased to 10. (Was 1) Now a structural block",
"Stats - Steam Engine Hull Pipe AC buffed to 15. (Was 10) Health Increased to 300. (From 280) Cost increased to 10 (Was 6.5) Now a structural block",
"Stats - Deck Port Now has identical stats to 1x1x1 metal block. It is also now a structural block. Cost is (5), Same as metal",
"Stats - Smoke Generator Now has identical stats to 1x1x1 metal block. It is also now a structural block. Cost is (5), Same as metal",
"Stats - APS Firing Piece AC buffed to 20. (Was 15) Health buffed to 350 (Was 300) Weight reduced to 40. (Was 70)",
"Stats - APS Ammo Ejector Cost Reduced to 20 (Was 50)",
"Stats - APS Belt Fed Autoloader Cost recuced to 35 (Was 40)",
"Stats - Firing Piece – CRAM AC buffed to 20. (Was 5) Health buffed to 350 (Was 150)",
"Stats - EMP Pellet (CRAM) Cost reduced to 30.",
"Stats - CRAM Gauge Increaser (All Variants) AC Increased to 15 (Was 10) Health Increased to 350 (Was 200) Cost reduced to 25 (From 35)",
"Stats - CRAM Autoloader (Both Versions) Cost reduced to 25 (From 35)",
"Stats - CRAM Hardener Pellets Cost reduced to 20 (From 25)",
"Stats - Fragmentation Pellet (CRAM) Cost reduced to 30",
"Stats - Range Finder 5m AC Buffed to 10 (Was 7) Health Increased to 750 (Was 375)",
"Stats - Range Finder 7m AC buffed to 10 (Was 7) Health Increased to 1125 (Was 562.5)",
"Stats - Range Finder 9m AC buffed to 10 (Was 7) Health Increased to 1500 (Was 750)",
"Stats - Armored Range Finder 5m AC Buffed to 20. (Was 12) Health Increased to 1500 (Was 600) Cost increased to 70 (was 50)",
"Stats - Armored Range Finder 7m AC Buffed to 20. (Was 12) Health Increased to 2100 (Was 840) Cost increased to 100 (Was 70)",
"Stats - Armored Range Finder 9m AC Buffed to 20. (Was 12) Health Increased to 2700 (Was 1080) Cost increased to 125 (Was 90)",
"Stats - All standard Detection Equipment (Everything in the Detection tab except ; Wireless Snooper, Missile Radar Buoy Holder, Missile Sonar Buoy Holder) AC buffed to 15 (Was 10) Health increased to 300 (Was 200)",
"Stats - Spinblock, One Axis Turret, Two Axis turret; AC Increased to 15. (Was 10) Health Increased to 800 (Was 150)",
"Stats - Sky Fortress Turbine AC Increased to 15 (Was 10) Health Increased to 1000 (Was 500)",
"Stats - Missile Controller AC buffed to 12 (Was 10) Health increased to 300 (Was 100)",
"Stats - Missile Gantry AC buffed to 8 (Was 3) Health increased to 150 (Was 100)",
"Stats - Strategic Antenna + Dish Piece AC buffed to 15 (Was 10) Health increased to 250 (Was 150)",
"Stats - Docking Station AC buffed to 12 (Was 1) Health increased to 600 (Was 100)",
"Stats - Sub-vehicle spawner AC buffed to 12 (Was 1) Health increased to 250 (Was 100)",
"Stats - Vehicle blueprint spawner AC buffed to 12 (Was 10) Health increased to 250 (Was 150)",
"Stats - Small Propellor AC buffed to 15 (Was 10) Health increased to 300 (Was 150)",
"Stats - Huge Propellor AC buffed to 15 (Was 10) Health increased to 2700 (Was 600)",
"Stats - Small Jet AC buffed to 10 (Was 5) Health increased to 200 (Was 100)",
"Stats - Huge Jet AC buffed to 10 (Was 5) Health increased to 1800 (Was 600)",
"Stats - Small Ion Thruster AC buffed to 10 (Was 3) Health increased to 200 (Was 75)",
"Stats - Huge Ion Thruster AC buffed to 10 (Was 3) Health increased to 1800 (Was 450)",
"Stats - Wing + Aileron + Tailplane Health increased to 100 (Was 50)",
"Stats - Jet Stabilizer AC buffed to 12 (Was 5) Health increased to 250 (Was 150)",
"Stats - Heat Decoy AC buffed to 10 (Was 3) Health increased to 200 (Was 85)",
"Stats - AI mainframe Cost reduced to 50 (From 100)",
"Stats - Radiator AC buffed to 10 (Was 3) Health buffed to 200 (Was 100)",
"Stats - Large Radiator AC buffed to 10 (Was 3) Health buffed to 1800 (Was 900)",
"Stats - Ammo Storage + Ammo Parts box Weight reduced to 40 (From 45), volume factor reduced for same overall buoyancy",
"Stats - Laser Munition Defence – AC buffed to 10 (Was 4) Health increased to 300 (Was 100) Cost reduced to 30 (Was 100)",
"Stats - Laser Optics & Steering Optics – AC buffed to 8 (Was 4) Health increased to 250 (Was 100) Cost reduced to 20 (Was 50)",
"Stats - Tactical Nuke – Cost reduced to 50 (Was 100) Weight increased to 40 (Was 4)",
"Stats - RTG (All types) Cost reduced by 50%",
"Stats - Small turbine AC reduced to 6 (From 46)",
"Stats - APS Barrels (All types); AC buffed to 15 (From 12) HP increased to 350 (From 200/225/250) Weight reduced to 40 (Was 50)",
"Stats - CRAM Barrels (All Except bomb chute.); AC buffed to 15 (From 10) Hp increased to 350 (From 150)",
"Stats - Bomb chute; AC buffed to 15 (From 5) HP buffed to 350 (From 150) Weight unchanged (5)",
"Stats - CRAM - Recoil Supression Barrel; Muzzle velocity factor increased to 0.95 (From 0.9)",
"Stats - Railgun Magnet Attaching Fixture Health increased to 300 (Was 200)",
"Stats - Railgun Barrel magnet AC Health increased to 350 (Was 200)",
"Stats - APS 3x3 Omnimantlet AC buffed to 28 (Was 20) Health Increased to 5000 (Was 3150)",
"Stats - APS 1x1 Omnimantlet AC buffed to 20 (Was 15) Health increased to 500 (Was 350)",
"Stats - APS 1x1 Elevation Mantlet AC buffed to 20 (Was 12) Health Increased to 500 (Was 300)",
"Stats - APS 1x3 Elevation Mantlet AC buffed to to 20 (Was 15) Health increased to 1500 (Was 900)",
"Stats - APS 1x2 AA Mantlet AC buffed to 20 (Was 12) Health increased to 750 (Was 450)",
"Stats - Drill (Controller) AC buffed to 15 (Was 5) Health increased to 500 (Was 300)",
"Stats - Extension  AC buffed to 15 (Was 8) Health increased to 300 (Was 150)",
"Stats - Verical/Horizontal Splitter AC buffed to 15 (Was 8) Health increased to 300 (Was 150)",
"Stats - Small Drill Bit AC buffed to 25 (Was 15) Health Increased to 700 (Was 200)",
"Stats - Large Drill Bit AC buffed to 25 (Was 15) Health increased to 6300 (was 1800) Cost increased to 100 (Was 60)",
"Stats - Power Input AC buffed to 10 (Was 4) Health increased to 300 (Was 150)",
"Stats - Torque Amplifier AC buffed to 10 (Was 4) Health increased to 300 (Was 150)",
"Stats - Wing force per speed increased from 0.05 to 0.1. Cost increased to 5",
"Stats - Aileron force per speed increased from 0.1 to 0.2. Cost increased to 5",
"Stats - Aero Rudder, Aero Plane, Tailplane force per speed increased from 0.2 to 0.4. Cost increased to 5",
"Stats - Simple Laser cost from 40 to 100, Ammo usage from 10 to 40",
"Stats - Spinblock, One Axis Turret, Two Axis turret; AC Increased to 15. (Was 10) Health Increased to 800 (Was 150) (For 1x1x1)",
"Stats - 3x3 One Axis Turret; 7200 Health",
"Stats - 5x5 One Axis Turret; 20,000 health",
"Missile - Interceptor kill strike range increased and damage increased",
"Missile - HE warheads no longer detonate other missiles and instead push them away",
"Missile - Thumper head Effective AP 6 > 10",
"Missile - duration reduced to 30 seconds (From 1 minute)",
"Missile - Torpedo HE bonus damage reduced from 4x to 3x",
"PAC - Impact effective AP 10 > 15",
"PAC - Pierce effective AP reduced 20 > 15",
"PAC – Explosive Shock damage percentage changed from 10% to 100%",
"PAC - EMP, Damage reduced by 50%",
"Ram - (Simple Weapon) Frontal drag reduced to 0.3",
"CRAM – Duration before projectile deletion increased from 20 seconds to 30 seconds",
"APS & CRAM – “Heavy” Basic barrels added: AC 25, HP 900, Weight 200, Cost; 70",
"APS & CRAM – beamed(4m) barrels added, Heavy and normal variants",
"APS – Flak Radius increased to 6x HE Radius (Was 2x), Damage reduced to 30% of HE (Was 50%) (APS)",
"APS – Accuracy penalty removed from Disruptor shell caps",
"APS - HEAT and HESH now explode on impact, and cannot ricochet",
"APS - HEAT Air gap pen metric drain increased to 60. AP 6 from 10 (molten metal isnt known for its AP)",
"APS - HESH cone angle 60 from 30",
"APS - HESH will also create spalling at 5 other airgaps randomly selected from the forwards hemisphere",
"APS - Squash head thump effective AP is now 10",
"APS - Hollow Point Effective AP 6 > 10",
"APS - Hesh frag number divided by the square rooted AC of the armor it passes through instead of the raw AC. (HA=6.3, Metal = 3.6)",
"APS – All fuse module kinetic stats increased to; (Excluding Inertial Fuse)",
"APS – Shell health factor – 1.0 (Was 1.0), Kinetic damage factor – 2.5 (Was 0.5) , Armor Piercing factor – 1.5 (Was 0.2), Speed factor – 1.1 (Was 1.0)",
"APS – Stabilizer Fin Kinetic stats increased to; Shell health factor – 1.1 (Was 0.95), Kinetic damage factor – 3.0 (Was 0.7), Armor piercing factor – 1.5 (Was 0.5), Speed factor – 1.0 (Was 0.95)",
"APS –Super Cavitator Base Kinetic stats increased to; Kinetic damage factor – 1.5 (Was 0.6), Armor piercing factor – 1.5 (Was 0.4), Speed modifier – 1.0 (Was 0.9) Now has a maximum length of 100mm",
"APS –Grav. Compensator stats increased to; Shell health factor – 1.1 (Was 1.0), Kinetic damage factor – 1.5 (Was 0.6), Armor piercing factor - 1.5 (Was 0.4), Speed modifier – 1.0 (Was 0.9) Now has a maximum length of 100mm",
"APS – Reduce propellant burn barrel length requirement from 12*(Shell length)^0.75 to 6*(Shell length)^0.75",
"APS - Autoloaders start loaded; inputs start at max count down so they immediately load",
"APS - Clips HEAT Vulnerability, 3m is now 33% (Was 0%), 6m is now 16% (Was 0%), 8m is now 13% (Was 0%)",
"APS - 8m Autoloader, removed health loss from HEAT penetration (To match the rest of them)-Ellis: the rest were actually 0.05, so made the 8m that as well",
"APS - New APS recoil absorber system; now has total recoil capacity which refreshes over time. Smaller absorbers refresh faster but have lower capacity",
"RTGS - Produce energy 5 times a second rather than once a second (same total per second)",
"Batteries - start full rather then empty",
"Lasers - less engine power usage while game is slowed down bug fix",
"Lasers - Wavefront no longer pierces multiple layers of smoke with its full potential, its now iterative per smoke as per the laser shields",
"Lasers - frequency doublers AP bonus now scalar with pumps: 0.5AP per pump at 10 pumps scaling to 0.005AP per pump at 100",
"Lasers - Storage Laser Cavity health loss from HEAT penetration reduced to 40% (Was 100%)",
"Lasers - Q Switch EMP Suseptibility Reduced to 40% (Was 60%), This now matches other laser components",
"Laser - Steering optics & regular optics, removed health loss from HEAT penetration",
"AI - General Purpose Processing Card, added EMP Suseptibility of 60% With protective drainage of 10",
"AI - Laser Warner EMP Suseptibility reduced to 40% (Was 60%) Health increased to 200 (Was 100)",
"AI - Smoke Dispenser – Removed health loss from HEAT penetration",
"Propulsion - Jet Engine (Small) & Jet Engine (Large) Removed health loss from HEAT penetration",
"Propulsion - Ion Engine (Small) & Ion Engine (Large) Health loss from HEAT Penetration reduced to 50%",
"Propulsion - Propellors speed cap increased to 100 (Was 50)"
            };
        }

        /// <summary>
        /// Loader for the release headed "Alpha V2.11". Unlike PAv2, its lines start with a
        /// bracketed tag such as [added], [change], [improved], [fix], [lua] or [modders]. The tag
        /// is just part of the string; nothing here groups or sorts by it, so lines stay in the
        /// order written.
        /// </summary>
        public void PAv21()
        {
            // Overwrites the date text left by any earlier loader; only the string content
            // changes, and nothing converts it to a date value.
            date = "1st December 2017";
            // Heading literal that replaces whatever heading the previous loader set; the method
            // name plays no part in producing it.
            headingString = "Alpha V2.11";
            // Replaces the whole array rather than appending to it, so lines from a release loaded
            // earlier never mix with these.
            releaseStrings = new[]
			{
            "[added] Support for pistons (1x1x1 and 1x2x1)",
            "[added] Support for spinners, turrets and pistons on other spinners, turrets or pistons (limited to 25 levels, including the MainConstruct)",
            "[added] it is now possible to set the idle azimuth and elevation for turrets",
            "[added] it is now possible to set the idle azimuth for APS (not CRAM due to some technical problems)",
            "[added] spinblocks and pistons can now be locked via their GUI, so the ACBs won't be able to move them",
            "[added] elevation only turret (1x1x1 version only)",
            "[added] ACBs can now be turned on/off by using their GUI or another ACB (an ACB cannot turn itself on/off automatically)",
            "[change] ACBs can now be placed on SubConstructs",
            "[change] The Aimpoint card can now be configured, the maximum time before targetting another block can be configured, and it can be set to target Mainframes and ammo storage as usual or any random block",
            "[change] Shields can now have their color changed using directly their GUI, no need to use the shield projectors anymore (but they still work)",
            "[improved] it is now possible to choose between local and global field of fire restrictions for weapon and turrets",
            "[improved] It is now possible to manually control the SpinBlocks using their GUI",
            "[improved] copy/paste feature for ACBs, LWCs and AMCCs",
            "[improved] if you look at an airpump with leaks, the leaks will be indicated by small red squares",
            "[improved] ACBs input values now have different decimal places depending on the type of the input",
            "[improved] ACB input for control key stimulus now display the actual key instead of a number",
            "[improved] GP PID altitude test values can now be set between -1000 and +3000",
            "[improved] 'Clear clips' button added to the APS firing piece",
            "[improved] 'Access to intakes' button added to the APS firing piece (exiting that GUI will return to the APS GUI)",
            "[improved] When clicking on the selected ammo controller in the ammo intake GUI, the ammo controller GUI is now displayed (exiting that GUI will return to the intake GUI)",
            "[improved] It is now possible to slow down the rotation speed of the turrets (using a percentage)",
            "[improved] Optimization of the fuel engine power creation when using turbos or exahusts",
            "[improved] a LWC can now control weapons on all the stacked children SubConstructs, including pistons or spinblocks",
            "[improved] the LWCs now aim x40 times per second, which will make targeting a lot more efficient",
            "[improved] the LWC on the MainConstruct are executed before the ones on the first level of SubConstructs, which are executed before the ones on the second level of SubConstructs, which are executed before the ones on the remaining levels of SubConstructs",
            "[improved] the LWC can now control a turret (or stacked turrets) which have no weapons (so, you can place a radar 90 on a turret controlled by a LWC in order to rotate the radar toward the target)",
            "[fix] When a shield projector is placed next to a shield color changer, it now connects the shield color changer automatically",
            "[fix] When loading a blueprint and after having taking hits, the shields are now returning to their specified color",
            "[fix] The external venting of turbos is now displayed correctly in the cylinder's tooltip",
            "[lua] Due to the extensive modification on the SpinBlocks, the functions related to the Spinners and turrets have been largely modified (old functions still there, but shouldn't work for stacked SubConstructs)",
            "[lua] SubConstructs now have a unique Id, such an Id will never be reused in the same blueprint. The turrets, pistons and SpinBlocks are now accessed using that unique Id",
            "[modders] The blocks array have been removed, blocks are now accessible in 'ElementStorage' using the Local Position coordinates",
            "[modders] It is now possible to mod the constructs thanks to the introduction of 'Modules' that are attached to the constructs (most of the existing modules can be replaced)",
            "[modders] It is now possible to add new audio assets (they will now be loaded correctly even if not in the FtD directory)",
            "[modders] it is now possible to add new types of turrets by naming its parts '<custom name> Turret' and 'Turret Block <custom name>' (case and spaces are mandatory)"
			};
        }

        /// <summary>
        /// Loader for the release headed "Alpha V2.16", using the same bracketed-tag style as
        /// PAv21. It follows the same overwrite pattern (date, heading, then a fresh array) with no
        /// reads of existing state, so the order of the three assignments does not affect the
        /// result.
        /// </summary>
        public void PAv216()
        {
            // Date text for this page, replacing the previous value outright.
            date = "23rd February 2018";
            // Heading replaced; the release field is not touched by this or any other loader, so
            // release can name a different entry than the text now held.
            headingString = "Alpha V2.16";
            // These are ordinary, not verbatim, string literals, so the \" escapes in the last
            // entry put literal double quotes into the stored text; in a verbatim @ string the
            // same quotes would have to be doubled instead. The single-quoted key names in other
            // entries need no escaping.
            releaseStrings = new[]
            {
                    "[added] Universal data block copy/paste (only in build mode, 'Ctrl+C' when the build cursor is on the source block, 'Ctrl+V' when the build cursor is on the target block)",
				    "[added] Most SubObjects are now painted along with the block (mobile detection equipment for example)",
				    "[added] Hologram projector ('Decoration' tab), it can project a picture at the desired location (with alpha-transparency)",
				    "[added] Configurable inaccuracy for the bomb chutes (by default it's 0, but you can now increase it if you want some dispersal)",
				    "[added] The aerial AI now has a toggle to make it go over a target more efficiently",
				    "[added] The 'Emergency ejection defuse' shell component, which automatically defuse any ejected shell",
				    "[change] New explosion algorithm that fixes the 'explosions-going-through-hull' long standing bug",
                    "[change] Bomb chutes now spawn the bomb a bit farther and with only 1/5 of the vehicle velocity and 40m/s muzzle velocity instead on the previous 20m/s (all these makes the bomb chutes a lot safer)",
				    "[change] Torpedo propellers can now be detected by passive sonars (same mechanism than the detection of missile thrusters, but with a halved distance and only one detection per second instead of 5)",
				    "[change] APS tracer trail size divided by 2",
                    "[change] The simple laser is now using the standard laser algorithm (range still limited to 500m), so it is now possible to counter it with smoke, laser shield and water",
                    "[change] Plugins checks stronger, and mods completely disabled when the plugin has a problem",
                    "[change] Plugins can now be obsolete, in which case they generate an error and are automatically disabled",
                    "[fix] Disabling a mod now works at it should: the mod will not be loaded at all (except for the modding GUI), so it isn't necessary anymore to delete a mod, disabling it is enough",
                    "[fix] Various crashes",
                    "[fix] Piping for large engines (with more than 800-900 pipes) will not crash anymore, and it's now possible to have up to 2000 pipes",
                    "[fix] Simple lasers now working fine in pause",
                    "[fix] All graphs (PIDs, shields, fuel engines, etc.), the harpoons lines and the strategic map lines now work fine even if going back to the menu and in the game",
                    "[fix] Angular velocity now correctly calculated for munition warners on stacked SubConstructs",
                    "[fix] APS barrels shouldn't self-destroy in some situations",
                    "[fix] Airmpumps are now working afine again",
                    "[fix] No more freezing in some situation with SubConstructs",
                    "[fix] No more freezing when assigning all unassigned intakes when no ammo controller is selected",
                    "[fix] No more freezing when replacing the initial wood block by a Fortress block in mouse mode",
                    "[fix] Weapons on a piston are now fired when an ACB ask them to fire",
                    "[fix] Possible slowdown when loading a ship with the avatar in the chair",
                    "[fix] 5th wireless channel in ACB bug fixed",
                    "[fix] AMCCs now have priority again over the LWCs",
                    "[fix] Sails can now be retracted again (it was only a visual bug)",
                    "[modders] In the modding GUI it is now possible to indicate if a SubObject must be painted or not along with the block",
                    "[modders] In the modding GUI, the meshes and materials replacements are now working as they should",
                    "[modders] Modders now have access to a new shader for the blocks, it provides a way to deal with alpha-transparency for textures (as the old light block shader)",
                    "[modders] Optional 'AfterAllPluginsLoaded()' callback for mods (must implement from 'FTDPlugin_PostLoad' in addition to the required 'FTDPlugin' interface",
                    "[modders] Plugins are now required to have the 'FtD_version' field in their 'plugin.json' file, it must be set to the latest FtD version (\"v2.16\" in this case)"
            };
        }

        /// <summary>
        /// Loader for the release headed "Alpha V2.17", with lines tagged [added], [changed],
        /// [removed] and [fixed]. The same overhaul line appears under both [added] and [changed],
        /// and the array stores both copies, since nothing here removes duplicates.
        /// </summary>
        public void PAv217()
        {
            // Date text written as given; it is never converted to a date value here, so its exact
            // spelling is what gets stored.
            date = "31rd March 2018";
            // Heading for this page; it overwrites the previous heading in full.
            headingString = "Alpha V2.17";
            // The comma after the final element is allowed in a C# array initialiser and adds no
            // extra element, so the array ends with the cannon line rather than an empty string.
            releaseStrings = new[]
            {
            "[added] The ACB has been completely overhauled",
            "[added] Most ACB conditions now have a min and max inputs",
            "[added] Major ACB modifications, the inputs and blocks are now in collapsable categories; the states of the condition and action are now displayed",
            "[added] The ACB now have a 'design' GUI, which displays the location of the blocks controlled by the ACB",
            "[added] The ACB can now use a string pattern to select blocks according to their names",
            "[added] An ACB 'AND' logic gate is simulated when several ACBs are touching each other, the ones with only a condition or only an action are 'attached' to the ones with an action and a condition",
            "[added] Most ACB conditions can be inverted (as with a 'NOT' logic gate)",
            "[added] ACBs delayed action can now be queued (before it wasn't possible, so when an action was delayed the ACB couldn't issue another action)",
            "[added] ACBs can now have a custom 'min interval between activations'",
            "[added] ACBs now have a custom priority (highest priorities have more control)",
            "[added] LWCs now have a custom priority (highest priorities have more control)",
            "[added] All ACB-controlled block types can now have a custom name (use the 'Block naming' skill)",
            "[added] There's a new EMP debug skill (working as the explosion or impact debug skills)",
            "[added] There's a new debug skill to see the AC and health of a block (the real AC, with all the stacking if any)",
            "[added] There's a new block data copy/paste skill which does the same as 'Ctrl+C' and 'Ctrl+V' in build mode",
            "[added] Modders can now indicate that a SubObject is 'decorative only', it will automatically display it along with the ablock it is attached to",
            "[changed] The ACB has been completely overhauled",
            "[changed] When there are an error and a warning for a mod, the error is now displayed in priority",
            "[changed] There's now one decimal place for the RoF of the APS firing piece",
            "[removed] BoomBlock removed",
            "[fixed] Holoprojector wrong URL when loading a blueprint from v2.15",
            "[fixed] SpinBlock badly displayed when upside down",
            "[fixed] Better management of the LWC firing, the APS guns shouldn't 'eat themselves' anymore when the vehicle is going fast",
            "[fixed] Negative idle azimuth of the 2-axis-turret now works fine",
            "[fixed] The small and large cannons can now be fired with the ACB",
            };
        }
		
		/// <summary>
		/// Loader that fills releaseStrings with exactly one entry, a [Modding] note, so
		/// releaseStrings.Length is 1 after it runs. Its date and heading literals are identical to
		/// the ones PAv217 writes, so after either call the two pages cannot be told apart by date
		/// or heading; only the lines differ.
		/// </summary>
		public void PA218()
		{
			// Same outright overwrite of the date text as the other loaders.
			date = "31rd March 2018";
			// Heading literal written over whatever heading was set before; nothing here derives
			// it from the method name.
			headingString = "Alpha V2.17";
			// New one-element array. The blank line after the string inside the braces adds
			// nothing, because only comma-separated expressions become elements.
			releaseStrings = new[] 
			{
			"[Modding] StaticPools.AdvSoundManager and  AdvSoundManager.Instance have been replaced with SeltaVel.Core.Pooling.Pooler.GetPool<SeltaVel.Effects.SoundSystem.AdvSoundManager>... or Pooler.GetPool<AdvSoundManager> when appropriate Using statements are added."

			};
		}

        /// <summary>
        /// Nested in ReleaseNotesGUI, so outside code refers to it as ReleaseNotesGUI.enumReleases.
        /// No member has an explicit value, so the underlying int values count up from 0 in
        /// declaration order across 90 members: PAv1p0 is 0, PAv2 is 86 and PAv217 is 89.
        /// Comparisons and int casts follow this position order, not the numeric look of the names.
        /// Inserting a member anywhere but the end shifts every later value, which changes any
        /// stored or compared int.
        /// </summary>
        public enum enumReleases
        {
            /// <summary>
            /// First member, so its value is 0; this is what default(enumReleases) or an unset
            /// enumReleases field holds.
            /// </summary>
            PAv1p0,
            PAv1p01,
            PAv1p02,
            PAv1p03,
            PAv1p04,
            PAv1p05,
            PAv1p06,
            PAv1p07,
            PAv1p08,
            PAv1p09,
            PAv1p10,
            PAv1p11,
            PAv1p12,
            PAv1p13,
            PAv1p14,
            PAv1p15,
            PAv1p16,
            PAv1p17,
            PAv1p18,
            PAv1p19,
            PAv1p20,
            PAv1p21,
            PAv1p22,
            PAv1p23,
            PAv1p24,
            PAv1p25,
            PAv1p26,
            PAv1p27,
            PAv1p28,
            PAv1p29,
            PAv1p30,
            PAv1p31,
            PAv1p32,
            PAv1p33,
            PAv1p34,
            PAv1p35,
            PAv1p36,
            PAv1p37,
            PAv1p38,
            PAv1p39,
            PAv1p40,
            PAv1p41,
            PAv1p42,
            PAv1p43,
            PAv1p44,
            PAv1p45,
            PAv1p46,
            PAv1p47,
            PAv1p48,
            PAv1p49,
            PAv1p50,
            PAv1p51,
            PAv1p52,
            PAv1p53,
            PAv1p54,
            PAv1p55,
            /// <summary>
            /// Value 56, between PAv1p55 (55) and PAv1p5506 (57); the longer digit run does not
            /// move it, since position alone sets the value.
            /// </summary>
            PAv1p5503,
            PAv1p5506,
            PAv1p56,
            PAv1p561,
            PAv1p566,
            PAv1p57,
            PAv1p58,
            PAv1p59,
            PAv1p60,
            PAv1p62,
            PAv1p63,
            PAv1p64,
            PAv1p65,
            /// <summary>
            /// Value 69, one above PAv1p65 (68), so comparisons place it after PAv1p65 even though
            /// its name has fewer digits.
            /// </summary>
            PAv1p7,
            PAv1p76,
            PAv1p79,
            PAv1p80,
            PAv1p85,
            PAv1p862,
            PAv1p88,
            PAv1p89,
            PAv1p9,
            PAv1p93,
            PAv1p951,
            PAv1p952,
            /// <summary>
            /// Value 81; names in this stretch are spelled differently from those above, but the
            /// value still comes only from position.
            /// </summary>
            PAv19583,
            PAv195888,
            PAv1962,
            PAv1968,
            PAv197,
            /// <summary>
            /// Value 86. A method named PAv2 exists in this class, but nothing in the code here
            /// maps this member to that method.
            /// </summary>
            PAv2,
            PAv21,
            PAv216,
            /// <summary>
            /// Last member, value 89, and the starting value of the release field; appending a new
            /// member after it keeps all existing values unchanged, unlike inserting one earlier.
            /// </summary>
            PAv217
        }

        /// <summary>
        /// Lines for the currently loaded release. It starts as a one-element array holding an
        /// empty string, so before any loader runs its Length is 1 and the only line is blank,
        /// rather than the array being null or empty. Each loader swaps in a new array instead of
        /// editing this one in place.
        /// </summary>
        public string[] releaseStrings = new string[]
        {
            ""
        };
        /// <summary>
        /// Same one-blank-line starting shape as releaseStrings. None of the loaders assigns it, so
        /// loading a release leaves whatever it held before unchanged.
        /// </summary>
        public string[] knownBugs = new string[]
        {
            ""
        };

        /// <summary>
        /// Starts at PAv217, the enum's highest value (89). No method here reads or changes it, and
        /// the loaders write only the text fields, so this value and the loaded text can differ.
        /// </summary>
        private enumReleases release = enumReleases.PAv217;

        /// <summary>
        /// Starts at 6; no method here reads or writes it.
        /// </summary>
        private int page = 6;

        /// <summary>
        /// Unity's Vector2 is a value type, so this field holds its two floats directly; it starts
        /// at (0, 0), the same as Vector2.zero. As an instance field it keeps any value written to
        /// it between calls on the same object, where a local variable would reset on every call.
        /// </summary>
        private Vector2 _releaseInfoScroll = new Vector2(0f, 0f);
    }
}
