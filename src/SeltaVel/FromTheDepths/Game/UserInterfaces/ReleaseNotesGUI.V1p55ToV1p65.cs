/*
 * Supplies the release-note text for a run of alpha versions. Each public method, when called,
 * fills the class's shared fields with one version's notes by assigning the date text, the heading
 * text and a new string array. Every method writes the same three fields and reads none of them,
 * so whichever method runs last decides what those fields hold. No call order is needed and the
 * methods never call one another. Entries are plain literals, and bracketed prefixes such as
 * [1.5502] mark items from a later sub-patch grouped under the same heading.
 */
using System;
using System.Linq;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using Object = System.Object;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public partial class ReleaseNotesGUI : ThrowAwayGui
    {
        /// <summary>
        /// Loads the notes for the alpha V1.55 heading. The 29 entries list the base release first,
        /// then the items tagged [1.5501] and then those tagged [1.5502], so reading the array by
        /// index runs from the main release to its latest patch.
        /// </summary>
        public void PAv1p55()
        {
            // The date is stored as free text, not as a parsed date value, so nothing checks its
            // format and any spelling is kept exactly as written.
            date = "9th November 2014";
            // This replaces whatever heading an earlier call to any sibling method left behind,
            // because each method assigns the field rather than appending to it.
            headingString = "alpha V1.55";
            // A new array is built on every call, so releaseStrings ends up referring to this
            // method's list and the field no longer refers to any array an earlier call assigned.
            // Elements keep the order in which they are written below.
            releaseStrings = new string[]
            {
"New map, One seemless world, no scene changes",
"Terrain system reconfigured to load while you move- will be moved into a second thread to reduce stutter",
"Forces (vehicles/structures/fortresses) can be assigned to fleets for ease of use",
"Forces can be moved 'out of play' when you don't need them for fighting or building on",
"Fleet control GUI (E) added for control of forces and fleets in battle and out of battle",
"Fleets can be given more orders on the map",
"Player can warp from to teleporters/chairs/forces/constructables when they please",
"Enemy Faction resource zone guard units added",
"Battle point system added for limiting the size (but increasing the duration) of battles",
"[Bug fix] Nasty DWG forces no longer spawn immediately and sea viper is back in the early game",
"You can capture enemy forces now, simply kill all crew and destroy the mainframe to claim them",
"Tapping WASD SPACE ALT in build mode moves the build marker one position",
"[bug fix] build marker control is more stable under slow framrate now",
"You can customise the Interact button ('Q' by default)",
"You can assign weapon slot change buttons ('[' and ']') by default",
"Third person camera is removed from the view change cycle by default, enable it again in the options menu",
"Tooltip system added but not many tooltips writen yet",
"[1.5501] Map size issue fixed. Fonts made more readable and some GUI updates",
"[1.5501] Unlimited fleet points in designer. Blockade end distance increased to suit planes with a big attack run",
"[1.5502] Steam overlay used for opening external links",
"[1.5502] You can no longer use enemy equipment or interact with it (until you capture it)",
"[1.5502] Caps lock for projectile follow can be re-binded",
"[1.5502] Centre of mass calculation takes into account large blocks",
"[1.5502] You can now longer glitch vehicle specific blocks onto fortresses, and visa versa",
"[1.5502] Sub vehicle spawner no longer has terrible glitch!",
"[1.5502] Experience and friendly fire and such is no longer buggy",
"[1.5502] Approaching large fights no longer has the same performance impact",
"[1.5502] Docking stations can now only target friendly units",
"[1.5502] AI fleets now are only blockaded fully by player"
            };

        }

        /// <summary>
        /// Loads the notes under the alpha V1.5503 heading. Unlike the V1.55 list, each of the 20
        /// entries carries a version tag, running through [1.5503], [1.5504] and [1.5505], so the
        /// heading names only the first patch in that range.
        /// </summary>
        public void PAv1p5503()
        {
            // Assigning the date here overwrites the value from any earlier call. The date,
            // heading and array always change together only when the whole method runs.
            date = "14th November 2014";
            // The heading shows the first sub-patch, 1.5503, while the array below continues up to
            // 1.5505.
            headingString = "alpha V1.5503";
            // Entries are grouped by ascending tag (1.5503, then 1.5504, then 1.5505), so walking
            // the array by index follows the patch sequence.
            releaseStrings = new string[]
            {
"[1.5503] Team set correctly every time",
"[1.5503] Retrofitting added to game (V menu and Fleet Control GUI (E menu)",
"[1.5503] Repair logic fixed for large blocks",
"[1.5503] GUI reskin",
"[1.5503] Basic controls tutorial fixed",
"[1.5503] Fortress's were not spawning. Now they are.",
"[1.5504] Retrofitting fixed so that vehicles don't spawn miles away after retrofitting",
"[1.5504] Font sizes reduced on HUD",
"[1.5504] Blockaded fleets cannot move when a battle is going on",
"[1.5504] AI mainframe team set correctly- missile approach warners don't shoot down friendly missiles",
"[1.5505] Balloons removed when force taken out of play",
"[1.5505] Bug fixed with lurking enemy fleets that are unspawnable",
"[1.5505] Spin blocks can be driven by primary,secondary and tertiary drives now",
"[1.5505] Bug fixed with blockaded fleets being allowed to move even when a player fleet is involved",
"[1.5505] Fleets sorted by distance from player in E GUI",
"[1.5505] Fleet and force selection maintained from map to E GUI (sort of)",
"[1.5505] Tap to move build marker up and down fixed for alternative control scheme",
"[1.5505] Spare parts crate shows spare part number and is manually refillable using natural resource",
"[1.5505] You can override AI piloting of your vehicle simply by pressing a control button",
"[1.5505] Fortress AI card fleet move enabled (and fortress move power consuption reduced)"
            };
        }

        /// <summary>
        /// Loads the alpha V1.5506 notes. The first twelve entries use category tags such as
        /// [Feature], [Change] and [Bug fix] instead of version numbers. Later items switch to
        /// [1.5507], [1.5508] and [1.5509] tags, and some combine both kinds, as in [1.5507][Bug
        /// fix].
        /// </summary>
        public void PAv1p5506()
        {
            // The date, heading and array assignments are independent of one another, so their
            // order inside the method does not change the result.
            date = "1st December 2014";
            // The heading text carries the base version only, while the sub-patch numbers appear
            // solely inside the entry strings.
            headingString = "alpha V1.5506";

            // The blank lines after the last entry inside the braces add no elements, so the array
            // holds exactly the 26 strings listed. Tags are part of each string's text and are not
            // split out here.
            releaseStrings = new string[]
            {
                "[Feature] Pathfinding around islands on the map now performed for all fleets",
"[Feature] Multiple queued move orders allowable for fleets (hold shift)",
"[Feature] Fleet altitude and rotation setable from the map",
"[Feature] Default altitude slider depreciated",
"[Feature] story mission objectives shown on HUD",
"[Change] missile laser, AI radar/tracker/detector can be placed at any orientation",
"[Change] game launches without steam now",
"[Bug fix] Retrofitting to full health no longer possible.",
"[Bug fix] You can now longer place sub vehicle spawner on spin block or turrets",
"[Bug fix] collisions can no longer affect measured vehicle speed",
"[Bug fix] all teams get inf resource in designer",
"[Bug fix] fleet spawning in designer no longer breaks after the fleet has been spawned once",
"[1.5507] Graphical issues at high altitude mostly sorted",
"[1.5507] Preview of blocks added to inventory",
"[1.5507] Fixed a bug that could cause the game to crash when exposing air pump to a large un pumped area",
"[1.5507] Building guides available from inventory",
"[1.5507][Bug fix] Campaign game breaking bug fixed",
"[1.5508]HUD tidied up",
"[1.5508]You can set blocks to number key slots in the inventory and select them again (like a block toolbar)",
"[1.5508]Resource levels displayed in more places and in more useful ways",
"[1.5508]Button to return from variant browse to main inventory tab browse",
"[1.5508][Bug fix] Spontaneous destruction of friendly vehicles in campaign fixed",
"[1.5509]Laser no longer work well underwater, destabiliser bug fixed (some lasers 'nerfed' due to this exploit being patched)",
"[1.5509]Glitches from 1.5508 patched, campaign load will only load a max of 6 vehicles in play to avoid memory issues causing crash in load routine",
"[1.5509]More HUD improvements",
"[1.5509]Toolbar for blocks is visible in the inventory"




            };
        }

        /// <summary>
        /// Loads the alpha V1.56 notes. All 19 entries carry only a category tag ([Bug fix],
        /// [Feature] or [Improvement]) and none carries a version number, so this group has no
        /// sub-patch items.
        /// </summary>
        public void PAv1p56()
        {
            // Like every sibling method, this sets the date unconditionally, so calling this
            // method after another one fully replaces the earlier date.
            date = "14th December 2014";
            // This heading string is the only text here that names the version.
            headingString = "alpha V1.56"; 

            // The category tags mix within the list rather than being grouped, so entry order here
            // follows no tag sort.
            releaseStrings = new string[]
            {
"[Bug fix] Fleets reorgansie so forces dont spawn ontop of one another",
"[Bug fix] Fragmentation from missiles during heavy combat will not overwrite cannon shells",
"[Feature] Laser warner and Smoke dispenser AI components for defeating laser based weapons",
"[Bug fix] Laser multi block penetration damage fixed so should now be bug free",
"[Feature] Missile harpoon components and winch components added for those who like to do things a bit differently!",
"[Bug fix] All built in vehicles have speed calculated for them and altitude calculated for them. No more enemy planes in the water in campaign",
"[Improvement] All sliders now respond to mouse wheels and have a number input box",
"[Improvement] ACB can now be controlled by custom controller",
"[Improvement] Drag no longer limited to five. Some components now produce no drag cross section (wings etc). Air drag reduced",
"[Improvement] no more 'fall from map' and camera modes generally are reset after a special use",
"[Improvement] Distant forces now join battles from far beyond the blockade distance",
"[Improvement] Blueprint spawner has an option to release after blueprint is built to a certain fraction",
"[Improvement] Barrel move speed depends on barrel mass and motor driven barrels",
"[Bug fix] Map pathfinding bugs fixed",
"[Bug fix] Local weapon controller max fire rate now affects lasers",
"[Improvement] SubObjects can be deleted and the save name is pre-populated for you when overwriting them",
"[Improvement] New save file system used, with folders. Browser has cut and paste, new folder, and delete options",
"[Improvement] Three new faction blueprints added (carnage, predatorX, razormaul)",
"[Bug fix] Subvehicle spawner spawns things in at the correct angles."
            };
        }
        /// <summary>
        /// Loads the alpha V1.561 notes. The first five entries are [Bug fix] items with no version
        /// tag. They are followed by items tagged [1.562] through [1.565], several of which add a
        /// [Bug fix] or [Feature] tag after the version.
        /// </summary>
        public void PAv1p561()
        {
            // The date is set alone, with no link to the version tags, so updating one does not
            // update the other.
            date = "22nd December 2014";
            // The heading names 1.561, although the entries below run on to 1.565.
            headingString = "alpha V1.561"; 

            // The comma after the final entry is allowed by C# array initializers and adds no
            // empty element, so this array has 24 entries, not 25.
            releaseStrings = new string[]
            {
"[Bug fix] Harpoon cable drum adds 400 metres, not 200.",
"[Bug fix] Window is now resizeable when not in full screen",
"[Bug fix] Story mission GUI bug fixed",
"[Bug fix] You can no longer retreat a structure",
"[Bug fix] Cannon with no barrel will  no longer draw ammo when requested to fire",
"[1.562] Linux loading bug fix",
"[1.562] Missile GUI sliders are like the other sliders (mouse wheel controlled, text input box)",
"[1.562][Bug fix] You can no longer cut and paste or make folder in 'built in blueprints'",
"[1.562]Load and save file browsers share a common folder / selection system",
"[1.563][Bug fix] Overlap checks for forces fleets and constructable spawns has had some bugs fixed in it",
"[1.563][Bug fix] Saving of jet control prefs for vehicle is now fixed",
"[1.563][Bug fix] Issues with accidentally overwriting other blueprints fixed",
"[1.563][Bug fix] Issue with exposing large enclosed spaces to the outside world causing crashes have been fixed",
"[1.563][Feature] Slopes and corner blocks reduce drag",
"[1.563][Bug fix] Costs and weights of inverse corner blocks fixed (was 0.25, should be 0.75)",
"[1.563][Bug fix] Buoyancy volume of slopes and corners reduced",
"[1.563][Feature] Text regarding drag cross section added to 'text' HUD",
"[1.564][Bug fix] Issue with physics going haywire fixed",
"[1.564]Drag now allied in 3 dimensions",
"[1.564][Bug fix] AI control of cannons improved",
"[1.564][Bug fix] Bug fixed with display of resource costs",
"[1.565] Water mode with jets... jet thrusters now work too",
"[1.565] Inventory arrangements tidied up",
"[1.565] Drag adjusted once again",

            };
        }
        /// <summary>
        /// Loads the alpha V1.566 notes. The first eight entries have no version tag, and one of
        /// them is marked [Bug fix]. The remaining nine are tagged [1.567], [1.568] or [1.569],
        /// giving 17 entries in all.
        /// </summary>
        public void PAv1p566()
        {
            // Every method replaces the date field in full, so it never holds parts of two
            // versions' values.
            date = "29th December 2014";
            // The heading matches the first entries, which carry no tag, while the tagged entries
            // belong to later patches under the same heading.
            headingString = "alpha V1.566"; 

            // The two blank lines before the closing brace add no elements, and the last entry has
            // no trailing comma.
            releaseStrings = new string[]
            {
"Vehicle length affects drag via 'skin friction'",
"Default options changed (text hud enabled by default)(build marker rotation locked is now the default option)",
"Tutorials updated to reflect changes",
"Custom jet build guide added",
"Text hud shows colored filling bars where appropriate",
"[Bug fix] Rudders are no longer more efficient when reversing",
"Eyrie added for Onxy watch",
"More meshes displayed in build mode (not just slopes and corners now)",
"[1.567] Sails and sailing AI were supposed to be locked by DWG mission 2, not mission 1. Fixed",
"[1.567] Rudders made more powerful",
"[1.567] Tractor beam bug fixed (problems with new drag mechanic)",
"[1.568] Launch pad ejector component added for missiles to speed up launch",
"[1.568] Floating point precision issues fixed so jitter is gone",
"[1.568] AP increases for cannons start at AP 3, as intended",
"[1.568] Option to load vehicles out of play (campaign) to avoid any loading crashes",
"[1.569] Missile winch timed release bug fixed",
"[1.569] Campaign resource load bug fixed (was in 1.568)"


            };
        } 
        /// <summary>
        /// Loads the alpha V1.57 notes. Several entries are written as continuations, such as "Same
        /// for..." and "So is...", and make sense only after the entry before them. Reordering or
        /// removing single items can therefore leave a line without its subject.
        /// </summary>
        public void PAv1p57()
        {
            // The date is assigned as plain text, the same way as in every other method, so the
            // format used here does not affect any code shown.
            date = "4th January 2015";
            // Heading for the V1.57 group, which also holds the [1.571] and [1.572] items below.
            headingString = "alpha V1.57"; 

            // Entries at indexes 0 to 15 are untagged and the [1.571] and [1.572] items follow, 27
            // strings in total. The five blank lines inside the braces add nothing.
            releaseStrings = new string[]
            {
"Local weapon controller setting synced between host and clients",
"Same for Aerial AI card",
"Same for Naval AI card",
"Same for air pump",
"Same for Automatic Control Block",
"Same for Local Weapon Controller",
"Same for laser warner and smoke deployer",
"More physics calculations done on the client as well as the host",
"Propulsion and steering systems done on the client as well as the host",
"Consumables (ammo,fuel,spares) distributed amoung all containers and synced to clients",
"Electric charge, cannon ammo box ammo and engine own fuel levels are synced to clients",
"Projectiles more efficiently syncronised",
"AI mainframe direct connection to smoke/warners/and some others is now fixed",
"Fixed bug when returning to lobby from AI fight mode",
"Ammo & oil processor, scrap producer and generator on off state is syncronised",
"Bug fix with inventory and repair tentacle fixed",
"[1.571] Repair bots no longer use much bandwidth in multiplayer",
"[1.571] Repair tentacles show repairing on client",
"[1.571] Missiles only syncronised for a period of time after launch (depends on volume of missile spam)",
"[1.571] Target Prioritisation Card synced between client and host",
"[1.571] So is sign post",
"[1.571] So is hydrofoil",
"[1.571] So are misisle winch and missile staggered firing unit and missile blocks and missile component parameters",
"[1.572] Build modes (simple and complex) improved somewhat",
"[1.572] Issues with strategic patrol GUI cleared up",
"[1.572] Loading Issues with 1.571 fixed",
"[1.572] Link to complex controller manual page from inventory"





            };
        }
        /// <summary>
        /// Loads the alpha V1.58 notes. Thirteen untagged entries come first, followed by tagged
        /// items from [1.581] up to [1.586]. From [1.582] on, each tag has only one or two entries.
        /// </summary>
        public void PAv1p58()
        {
            // Overwrites the date from any earlier call, and nothing here keeps the previous
            // value.
            date = "22nd January 2015";
            // The heading covers the base release, while the patch numbers live in the tags of the
            // entries below.
            headingString = "alpha V1.58"; 

            // Items sharing a tag sit next to each other, so the [1.581] block of eight entries
            // stays in one run between the untagged items and [1.582].
            releaseStrings = new string[]
            {
"Angular drag depends on distance of the surface area from the centre of mass",
"Angular drag information displayed in ConstructableInfoGUI(press V to access this)",
"Qualification mode added for testing the combat performance of vehicles",
"Many new vehicles added to the game",
"Blueprint spawners can spawn 'built-in' designs via a toggle button",
"Added a new autoloader for cannons which is completely controllable in placement orientation",
"Increased the weight of engine components",
"Wing lift calculated and applied far more efficiently",
"Seeking missiles won't loose target once they overshoot the 'origin' of the vehicle",
"Fixed the electric engine bugs from the last minor patches",
"Supply pumps now work at long range",
"Resource gathering changed so that you don't simply depleat the resource zone",
"In play AI Fleet movement mode updated to use the waypoint & pathfinding system",
"[1.581] Engineer attribute added",
"[1.581] Missile warners and LAMS work in qual mode,",
"[1.581] Hole in qualification mode sea bed fixed",
"[1.581] Test units missiles only aim at their designated targets",
"[1.581] Spawner auto spawning options saved correctly and used correctly",
"[1.581] Spawning in the qualification mode now works correctly with the spawned unit being targeted by the test units",
"[1.581] Fixed issues with lines (GUI,harpoon etc) stopping being drawn on screen",
"[1.581] Helicopters shown in spawn GUI in vehicle designer",
"[1.582] Camera issues fixed",
"[1.582] Real time update when engineering skill added",
"[1.583] Bugs fixed and more vehicles added updated",
"[1.583] Turret and spinner weight is applied at the position of the turret and spinner (bug fix)",
"[1.584] Turrets and spinners contribute to centre of mass of vehicle, and have buoyancy calculated",
"[1.585] Issues with fortress power consuption fixed",
"[1.586] Physics made more stable during damage"





            };
        }
        /// <summary>
        /// Loads the alpha V1.59 notes: three untagged entries, then items tagged [1.591] through
        /// [1.596]. No entry is tagged [1.593], so the tag numbers within a group need not be
        /// contiguous.
        /// </summary>
        public void PAv1p59()
        {
            // Unlike the other methods, the month here is abbreviated. Because the field is plain
            // text, the value is assigned as written with no normalisation.
            date = "1st Feb 2015";
            // The heading is set after the date, but either order gives the same final field
            // values.
            headingString = "alpha V1.59"; 

            // Ten blank lines follow the last entry inside the initializer. Like the blank lines
            // in the other methods, they add no elements, leaving 23 strings.
            releaseStrings = new string[]
            {
"New 'Tactical' level for the map.",
"New designs and lore",
"Multiplayer vehicle spawning bug fixed",
"[1.591] Resource regeneration fixed in resource zones",
"[1.591] Missile rendering after launch pad destruction fixed",
"[1.591] Resource cost calculation in qual GUI the same as elsewhere",
"[1.591] Camera control in multiplayer fixed",
"[1.591] Fixed the prefab capture size",
"[1.591] Remote camera fixed",
"[1.591] AI Thruster balancing card added",
"[1.591] Manual thruster balance button added to V menu",
"[1.591] Jets, heat decoys and engines have a temperature that increases when in use and IR seekers will go for roughly the hottest object",
"[1.591] Constructable health is now an input to the automatic control block",
"[1.591] More vehicles for the campaign added",
"[1.592] Thrust controller component added to game (looks the same as complex controller for now!)",
"[1.592] Thrust balancing algorithm fixes for various bugs",
"[1.592] Strategic antennas now used to combat the new fog of war added in this release",
"[1.592] Bug fixes and more campaign vehicles and fleet changes",
"[1.594] Fog of war fixes and a 'maximum view range' set",
"[1.594] Camera problems sorted when clients respawn in multiplayer",
"[1.595] Davey Jones output fixed and map made more efficient",
"[1.596] New AI block models added",
"[1.596] Jets on spinners and turrets now work again"










            };
        }
        /// <summary>
        /// Loads the alpha V1.60 notes. Eleven untagged entries describe the base release, followed
        /// by items tagged [1.607] through [1.611].
        /// </summary>
        public void PAv1p60()
        {
            // The date stays plain text, so nothing here checks it against the heading or the
            // tags.
            date = "4th May 2015";
            // The heading shows V1.60, and the later patch numbers up to 1.611 appear only in the
            // entries' tags.
            headingString = "alpha V1.60"; 

            // One entry writes \\ in the source, and C# reads that escape as a single backslash,
            // so the stored text shows one backslash where the key is named. Another entry quotes
            // a method call, but it is only a string and nothing here runs it.
            releaseStrings = new string[]
            {
"Custom planet creation added. Change biomes, heightmaps, areas, weather, day night cycle, garrison locations, and the factions that inhabit the planet.",
"Custom campaign creation added. Specify resource zones, faction ownership, starting fleets, fortresses etc",
"Custom story mission creation added. Create your own story missions for the factions of the planets",
"Custom designer worlds added. Create your own designer worlds.",
"Heart stone mechanics re-enabled",
"Character Health system simplified and health shown in a bar and visually on the screen",
"Aerial AI takes into account terrain height",
"Terrain generation made faster and put into secondary threads",
"Game start up and scene change procedure changed to make transitions smoother and faster",
"Factions of Neter updated with lots of new vehicles",
"GUI System overhauled to make it more dynamic",
"[1.607] New options of ACBs (many more!)",
"[1.607] Bar showing the fleet strengths in battle, and how much is in reserver",
"[1.607] Bug fixed where factions would put too many forces into play in battle, then have to take some out, and repeat",
"[1.607] Bug fixed on the map editor victory conditions screen where a group condition name would not update in the drop down menu",
"[1.607] Sending fleet / force orders uses the old height of the force order as the new order altitude if you don't change the altitude intentionally (rather than defaulting to 0)",
"[1.607] You can now mirror the placemnt of sub objects in build mode",
"[1.607] Launching guides from the inventory no longer glitches, and link to laser guide added.",
"[1.607] Leaving the new Q interactive overlay puts you back into your last camera configuration",
"[1.607] Console display added to overlay pop out on RHS of the main menu (move mouse to extreme right edge to activate). Use Console.WriteToConsole(string myString) to write here. Ignore this message if you aren't interested in modding.",
"[1.608] Add a new item for viewing the paths that your repair bugs are trying to take- called the Path Viewer.",
"[1.608] Light fitting now supports all colors and intensities of light",
"[1.608] Press \\ in build mode to show all forces affecting a vehicle!",
"[1.609] Upgraded to Unity 5- shaders, line renderers, Steam integration and turret physics are the main components affected",
"[1.609] Waves now affect buoyancy again (broken in 1.6)",
"[1.609] Explosion skill GUI working again",
"[1.609] Frame rate displayed in slide out main menu overlay",
"[1.610] Line drawing flicker glitches addressed",
"[1.610] Story mission overlay circles drawn at the wrong angle- fixed",
"[1.610] Player in chair issues fixed",
"[1.610] Reverted to Unity 4.6",
"[1.610] Added deep water effects, and customisation through the map editor",
"[1.611] Automatic Control Blocks can affect shields now",
"[1.611] You can set a flag URL in the Character Sheet, which will override your faction's flag if the instance allows it.",
"[1.611] Bug fixed whereby French and German players would be getting place holder translations for main menu buttons displayed to them.",
"[1.611] Player gravity does not get messed up when leaving a chair",
"[1.611] Glitches causing saves to not load correctly should be fixed now"




            };
        }
        /// <summary>
        /// Loads the alpha V1.62 notes, 67 entries grouped by version tag from [1.62] through
        /// [1.623]. Entries with the same tag sit together, so the array reads in patch order.
        /// </summary>
        public void PAv1p62()
        {
            // Assigning the date replaces any earlier value, whichever sibling method set it.
            date = "24th May 2015";
            // The heading names 1.62, while the entries continue through 1.621, 1.622 and 1.623.
            headingString = "alpha V1.62"; 

            // The tag is not a separate field. In one entry the characters [ and ] after the tag
            // are ordinary text describing keys, so brackets inside an entry carry no meaning
            // here.
            releaseStrings = new string[]
            {
"[1.62] Tailplane and aileron will work on spin blocks and turrets now",
"[1.62] The automatic pulling of forces out of play when the block limit is exceeded is now turned off",
"[1.62] Mirror placing can no longer place a block on top of a spin block or turret.",
"[1.62] Automatic Control Block altitude inputs go over a much more full range of values.",
"[1.62] Armour piercing rounds give a boost to kinetic damage",
"[1.62] Aerial AI minimum and cruising altitude is settable via the Automatic Control Block",
"[1.62] Spin blocks can be set to draw power- to give a huge boost to helicopter blades",
"[1.62] Missiles can have their warhead arming time adjusted",
"[1.62] Electric engine output is configurable via the Automatic Control Block",
"[1.62] Pathfinding for naval AI very much improved- should be able to travel large distances avoiding land.",
"[1.62] Added a missile test range vehicle designer map",
"[1.62] Added a bench marker (press F4 to activate and deactivate) for reporting frame rate and game speed",
"[1.62] Added a bench marking vehicle designer map",
"[1.62] Added a 'degraded mode' such that when frame rate drops below 30 Hz it will reduce non essential effects until frame rate increases above 35Hz",
"[1.62] Trails, Particles, Shadows, Explosions, Effects are all handled in degraded mode",
"[1.62] Chunk rendering engine updated to allow far more agile updates and redraws",
"[1.62] Dedicated rotor blade spinner added so that you can build nearly lag free helicopter blades- as well as placing spinning rotor blades on spin blocks",
"[1.62] Cannon barrels rendered with new form of chunk mesh",
"[1.62] AI Failsafe code is more efficient",
"[1.62] Structures use origin block for placement if they have one",
"[1.62] Structures use minimum height above ground of all blocks if they lack an origin block",
"[1.62] Structures can be placed at any rotation",
"[1.62] These changes provide a significant performance improvement",
"[1.621] Pathfinding bugs from 1.62 fixed",
"[1.621] Projectile collision bugs from 1.62 fixed",
"[1.621] Rendering bugs from 1.62 fixed",
"[1.621] Campaign bugs fixed [loading/map/saving]",
"[1.621] You can teleport in battle (it was a bug stopping that) ",
"[1.621] Degraded mode has a slider in the options menu to say at what frame rate it turns on",
"[1.622] Blueprint spawner shows correct resources cost",
"[1.622] Warhead arming time saved",
"[1.622] [ and ] zoom in and out on the map now",
"[1.622] Flare module added to missile modules- can stick to enemy vehicles and attract your missiles to specific points on the vehicle, as well as protecting from IR missiles",
"[1.622] Laser designated missiles will not seek to a laser that has hit a smoke cloud",
"[1.622] Laser beam riders will not work beyond a smoke cloud",
"[1.622] Heat viewer item available for characters",
"[1.622] Missiles select target based on total temperatures of target",
"[1.622] Laser warner can now trigger on missile lasers- toggle option in the Q GUI of the laser warner to activate this",
"[1.622] ACBs can be triggered by the input of 'missile below X range' ",
"[1.622] ACBs can now trigger weapons to fire",
"[1.622] Helispinners cannot be put into rotate and reverse rotate modes- which they do not suppport",
"[1.622] Player death is an option in the map editor",
"[1.622] You can control enemy AI in the vehicle designer",
"[1.622] You can delete enemy vehicles from the vehicle designer",
"[1.622] You can control propulsion blocks from the ACB and set their drive fraction (power scalar)",
"[1.622] Vertical mirroring works for sloped blocks now",
"[1.622] EMP missile warheads and EMP mechanics added to the game",
"[1.622] EMP susceptibility shown in the inventory now",
"[1.622] Damage display shown on the HUD",
"[1.622] Surge protector component added to protect against EMP warheads",
"[1.622] Many built in designs updated",
"{1.622] White Flayer faction overhauled",
"[1.623] Smoke partices capped for smoke deployers- to increase stability of game",
"[1.623] You can reduce trail length in the options menu for projectile trail effects",
"[1.623] A new shield coloring component has been added",
"[1.623] Fleets now save the altitude of their movement orders",
"[1.623] Missiles can be ejected at almost any angle now- options in the launch pad.",
"[1.623] Light fittings can be placed on turrets",
"[1.623] Resource refunded correctly when scrapping forces that have never been in play in your game session",
"[1.623] Lots of tweaks to campaign based code to help with multiplayer reintegration- bugs possible.",
"[1.623] Developer mode added to options menu so that you can save over built in blueprints and planets",
"[1.623] Tutorials improved",
"[1.623] Further attempts to stop load screen bugs",
"[1.623] Mouse based build mode bugs fixed (many bugs introduced in the last version)",
"[1.623] Sound clicking reduced",
"[1.623] Pathfinding of enemy fleets on map fixed (broken since 1.6)",
"[1.623] EMP resistence of stone, rubber, glass added"

            };
        }
        /// <summary>
        /// Loads the alpha V1.63 notes, 42 entries tagged from [1.63] up to [1.635]. Some entries
        /// add a lower-case [bug fix] tag after the version, which differs in letter case from the
        /// [Bug fix] tags used elsewhere. Tags are plain text and nothing here compares them.
        /// </summary>
        public void PAv1p63()
        {
            // The date is set as text alongside the heading and array. A caller that reads only
            // some of the three fields still sees values from this method after it runs.
            date = "13th June 2015";
            // The heading marks the V1.63 group, and the patch tags inside the entries reach
            // 1.635.
            headingString = "alpha V1.63"; 

            // The last entry ends with a comma and is followed by six blank lines. C# ignores
            // both, so the array has 42 elements and no empty one at the end.
            releaseStrings = new string[]
            {
"[1.63] Profile creation comes with a control scheme selection menu",
"[1.63] New tutorial videos for mouse and keyboard building",
"[1.63] 4 meter sloped beams added for wood, alloy and metal",
"[1.63] Faction fleet color selection in character sheet fixed.",
"[1.63] Desired accuracy can be set to much larger values to allow vertical launch missiles",
"[1.63] Work progressed to stop laser and cannons shooting at land- but this functionality is not activated yet",
"[1.63] Error checking performed on scene change to help diagnose mac issues for the next release",
"[1.63] 'No ammo' clicking sound added",
"[1.63] Status messages regarding reasons for not being able to fire and reasons why control inputs aren't functioning have been added",
"[1.63] left, right and up slopes have been removed from inventory as they are duplicates of the down slope",
"[1.63] Sound disabled when watching tutorial videos from the knowledge base",
"[1.63] A 'poster holder' block has been added that will display an image from a website URL",
"[1.63] Teaching tools have been improved greatly",
"[1.63] Components are sorted into categories depending on complexity and usefulness- to help new players",
"[1.63] Bug fixed with degraded mode FPS being saved into desired minimum FPS",
"[1.631] Weapon bugs fixed from last version",
"[1.631] ACB Spawner control now uses the range check function to only activate nearby spawners",
"[1.632] Weapon status returns fixed",
"[1.632] Warhead arming time copied with 'copy to all same length missiles' button",
"[1.632] Story mission GUI tidied up",
"[1.633] Flares and ACB enemy within range code was causing crashes under the hood and slowing FPS",
"[1.633] Friendly missiles should no longer target flares",
"[1.634] Issues with laser designators retargetting all the time fixed",
"[1.634] R also changes block rotation as well as type selection",
"[1.634] Augmented nav missiles and one turns play ball with each other",
"[1.634] Fixes for mac users who are experiencing infinite loading screens- hope it works.",
"[1.634] Control for firing vehicle weapons (CTRL and middle mouse) more widely advertised",
"[1.635] Prompt on screen when you are overriding AI control of weapons",
"[1.635] ACB has new inputs where it can respond to turn left and turn right commands to the vehicle",
"[1.635] Button in options to disable slow motion explosions",
"[1.635] ACB can activate a drone's mothership's docking station",
"[1.635] ACB inputs added for fuel and battery charge",
"[1.635] Dedicated heli spinner has a 'world vertical' fraction setting for adding stability",
"[1.635][bug fix] Guide construct is never accidentally destroyed on the main menu but the Auto Battling process.",
"[1.635] Multiplayer added back in to FtD with lots of new features.",
"[1.635] Guide interface tidied up a bit",
"[1.635] [bug fix] Water no longer visible inside boats (it was casting shadows even when transparent",
"[1.635] Save vehicle GUI logic changed so you no longer need to deselect the current selection to enable renaming",
"[1.635] Prefabs save and place the settings of the blocks now",
"[1.635] Damaged enemy vehicles are culled in the vanilla designer",
"[1.635] Complexity prefererence is saved",
"[1.635] Missile seeking parts and one turns fixed a bit- note that one turns and APNG don't work well together due to the guidance algorithm of APNG.",






            };
        }
        /// <summary>
        /// Loads the alpha V1.64 notes, 27 entries tagged [1.64] through [1.643]. The first six
        /// combine a version tag with a separate [Bug fix] tag, separated by a space.
        /// </summary>
        public void PAv1p64()
        {
            // Like the other methods, this overwrites the date with no check against what was
            // there before.
            date = "26th June 2015";
            // The heading names 1.64, and the entries carry the later 1.641 to 1.643 patch numbers
            // themselves.
            headingString = "alpha V1.64"; 

            // The trailing comma after the final [1.643] entry and the blank lines below it add no
            // elements, so the array length stays 27.
            releaseStrings = new string[]
            {
"[1.64] [Bug fix] Chat GUI no longer disappears for host in the lobby after a match",
"[1.64] [Bug fix] AI mainframes are placed on the correct team in MP. They use the team of the vehicle they are placed on to.",
"[1.64] [Bug fix] Multiplayer map fixed",
"[1.64] [Bug fix] Clients can see what map is selected and read the summaries",
"[1.64] [Bug fix] Initiation order of players fixed which reduces odd bugs and glitches",
"[1.64] [Bug fix] Switch block should work in multiplayer",
"[1.64] Buttons added to disable the NAT Facilitator in multiplayer joining and hosting",
"[1.64] Vehicle spawn order adjusted so that clients and server are spawning simultaneously",
"[1.64] 'AI Waiting for control of...' messages are now only displayed for the appropriate players",
"[1.641] Nat issues fixed (was a bug in the code- should work in most cases now- especially when host ports are forwarded",
"[1.641] New game mode- attrition added",
"[1.642] Blueprint Spawner (block) and Blueprint Respawner And Scrapper (block) disabled in multiplayer",
"[1.642] Tractor beam correctly synced over network",
"[1.642] When a game is started all player teams spend all remaining RP on raw materials (hopefully my maths is correct!)",
"[1.643] Blueprint transfers show the correct originating player",
"[1.643] Helicopter tutorial fixed (broken in last 1.642)",
"[1.643] Autoloaders no longer accidentally connect into cannon connectors",
"[1.643] Resource zone growth of resources have been stabilised",
"[1.643] Less likely to target a random dead block- more likely to choose an alive one",
"[1.643] World map deactivated on deaths",
"[1.643] Scrapping commands can be sent from the E menu",
"[1.643] Problem with placing dedicated heli spinners on precision turrets fixed",
"[1.643] new map 'Tournament of Kings' added to multiplayer",
"[1.643] Shield projector GUI shows power usage on client side now",
"[1.643] Serious bug fixed in multiplayer coms that could derail the entire hosting session",
"[1.643] New map added and new way of specifying minimum RP cost for a force in a fleet.",
"[1.643] Clients can now move fleets in the strategy screen (it was bugged before)",






            };
        }
        /// <summary>
        /// Loads the alpha V1.65 notes, 24 entries. Their tags include four-digit forms such as
        /// [1.6531] and [1.6541] between the three-digit ones, so tag length varies and only the
        /// written order keeps them in sequence.
        /// </summary>
        public void PAv1p65()
        {
            // Assigning the date here, like in every other method, leaves the field holding this
            // version's text until another method replaces it.
            date = "8th July 2015";
            // The heading names 1.65, while the entries run on to the [1.656] tag.
            headingString = "alpha V1.65"; 

            // The last entry has no trailing comma, and the five blank lines after it add no
            // elements. One entry contains [input] in its text, which is ordinary content rather
            // than a tag.
            releaseStrings = new string[]
            {
"[1.65] Laser Colorer block added for changing laser beam color and width for laser weapons.",
"[1.65] Map editor allows setting of faction designs to different difficulty levels",
"[1.65] Co-op campaign now available (still pretty rough around the edges I think)",
"[1.65] Faction updates (DWG, TG and GT especially)",
"[1.65] Basic design merging options added to map editor for merging two .faction files together",
"[1.652] Another default spawn point added for the campaign in the event that the fortress is scrapped- so that new players don't spawn in the middle of the map",
"[1.652] Bug fixed with clients rejoining the lobby of a map they were just in",
"[1.652] Other misc. bug fixes to multiplayer",
"[1.653] Static fleets (structures) now have a different map marker (tactical view)",
"[1.653] Fortreses have a different map marker (tactical view)",
"[1.653] Loads of the map GUI enhancements",
"[1.653] Vanilla designer has a resource zone by default now",
"[1.653] DWG faction update",
"[1.653] Credits GUI (access from main menu) updated with community 'keepers of the lore'",
"[1.6531] Added ACB option for 'enemy range > [input] or no enemy",
"[1.6531] Add quick buttons from campaign to designer and designer to load game",
"[1.6531] Fixed a bug for story missions where the player team was not correctly assigned",
"[1.654] Steam workshop for planets added, workshop for vehicles upgraded with bug fixes",
"[1.6541] Steamworks version updated- crashes should be avoided now",
"[1.6541] Huge amounts of smoke no longer crash game",
"[1.655] Memory usage reduced by about 500mb. Should help to avoid crashes",
"[1.655] Prefab block parameter saving fixed- so prefabs captured after this point should be placed with correct parameters",
"[1.656] Markers added to mission editor, and objectives can link in to them.",
"[1.656] Random number generator for terrain replaced with a thread-safe one- terrain will be slightly different now (sorry)"





            };
        }
    }
}
