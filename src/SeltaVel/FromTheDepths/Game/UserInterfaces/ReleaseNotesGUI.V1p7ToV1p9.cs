/*
 * Fills a release notes screen with the patch notes for alpha builds 1.7 through 1.9, one public
 * method per build series. Each method writes the same three fields: a display date, a heading,
 * and a new array of note strings. Whatever an earlier call left in those fields is replaced, not
 * merged. The methods share only those fields, keep no other state and never call one another, so
 * the screen holds the notes of whichever method ran last. The strings are literal text, and
 * nothing here parses the version tags, dates or separator entries inside them.
 */
using System;
using System.Linq;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public partial class ReleaseNotesGUI : ThrowAwayGui
    {
        /// <summary>
        /// Loads the notes for alpha 1.7 and its point releases up to 1.752 into the shared fields.
        /// It takes no parameters and returns nothing, and its whole effect is the three
        /// assignments below. Calling it twice leaves the same state as calling it once. Calling
        /// any sibling method afterwards overwrites everything it set, so the order of calls
        /// decides what the screen shows.
        /// </summary>
        public void PAv1p7()
        {
            // The date is free-form display text, not a DateTime value. Its layout (ordinal day,
            // month name, year) is a convention the other methods follow by hand. Nothing in this
            // file reads it back or parses it, so a different wording here changes only what is
            // displayed.
            date = "28th July 2015";

            // The heading names the base version 1.7, yet the entries below run through several
            // later point releases. The bracketed prefix on each entry, such as [1.741] or
            // [1.752], is what tells those releases apart. The heading stays the same for all of
            // them.
            headingString = "alpha V1.7";
            // A new array is created on every call and assigned to the field, so the previous
            // array object is replaced rather than edited in place. Code still holding a reference
            // to the old array keeps seeing the old notes. Entries keep the order written, grouped
            // by point release; the blank lines between groups exist only in source and add no
            // elements. The trailing comma after the last string is legal in a C# array
            // initializer and adds no empty entry.
            releaseStrings = new string[]
            {
            "[1.7] Markers added to mission editor, and objectives can link in to them.", 
            "[1.7] Random number generator for terrain replaced with a thread-safe one- terrain will be slightly different now (sorry)",
            "[1.7] (bug fix) problem with victory condition GUI removing force references when editing multiple different missions now fixed.", 
            "[1.7] (bug fix) Missile turrets will fire further than the previous max range of approximately 1.5km.", 
            "[1.7] (bug fix) EMP damage calculation maths was wrong",
            "[1.7] (bug fix) fixed an issue with possible faction colors not rendering as paint jobs",
            "[1.7] (bug fix) Fixed an issue with prefabbed mainframes being placed",
            "[1.7] Repair bug code release code made more efficient",
            

            "[1.7] New battle system for single player and multiplayer campaign",
            "[1.7] Out of play repairs added for campaign",
            "[1.7] Dead blueprint state added for campaign to allow damaged ships to be taken home for repairs",
            "[1.7] In campaign forces can be duplicated to dead blueprints- which can then be repaired",
            "[1.7] Fleet control and strategic interfaces made top down (revert to old view by toggling with TAB)",
            "[1.7] User interfaces cleaned up",

            "[1.71] Battles can be started from a force selection, as well as a fleet selection (relevant to E menu and zoomed in map)",
            "[1.71] Dead blueprint marker style change",
            "[1.71] Water and jet control preferences (settings of vehicle constructs) are synced over the network when changed",
            "[1.71] Fixed issue with GUI bugging out after AI starts a battle on you",
            "[1.71] Kill blueprint button shown next to recycle blueprint option in campaign",
            "[1.71] Storm sound effects no longer go funny when camera is moving fast",
            "[1.71] Endless zoom from E and N GUIs to Map and back (scroll wheel)",
            "[1.71] You can use [ and ] in the E and N GUIs to zoom in and out (like on the map)",
            "[1.71] Warning added to HUD when Heartstone power less than 50%",
            "[1.71] Respawn pods fall much faster",
            
            "[1.72] Global mods (based on character level) not being applied- now fixed.",
            "[1.72] Little map opening bug fixed.",
            "[1.72] Problem with out of play repairs post saving the game fixed",
            "[1.72] Game speed problem after slowing game and opening main menu fixed",
            
            "[1.73] Confirmation asked for on rotate vehicle button in load vehicle interface",
            "[1.73] New unrepaired spawns are announced in multiplayer and the damage outline is more visible for a period of 1 minute.",
            "[1.73] Repair mode state and battle spawn order saved",
            "[1.73] Made a battle spawn order magic wand for quickly setting the spawn order",
            "[1.73] Sail force lines invisible when not in build mode",
            "[1.73] Server checks to see if block can be placed before placing it- avoids overlapping duplicates (and the bugs they cause)",
            "[1.73] (bug fix) loosing a battle means your blockaded fleets are destroyed",

            "[1.731] A bunch of bug fixes with the new battle system",
            "[1.732] Planet workshop upload now won't replace blueprints with '404 designs' on second upload",
            "[1.732] Scroll speed sped up in E and N GUIs (WASD scroll) (use shift to multiply speed by x4)",
            "[1.732] Client stats sent to server properly (they were sent incorrectly before)",
            "[1.732] Board section strength synced over network",
            "[1.732] Warps on the map move the camera to it's last state",
            "[1.732] Moving and deleting of markers in map editor is fixed/added",
            "[1.732] Moving of forces in multiplayer strategy screen is fixed (AI fight had a problem- perhaps more)",

            "[1.74] Multiplayer maps for custom campaigns should now launch correctly",
            "[1.74] Enemy AI dead blueprint fleets will be wiped",
            "[1.74] Fortress mass change calculations were applied twice- fixed",
            "[1.74] AI won't target 'dead blueprint fleets'",

            "[1.741] Wireless receiver to 5 way AI connector connection fixed",
            "[1.741] Fixed an issue with resource gathering out of play on the starter fortress",
            "[1.741] Damage multiplier difficulty scale added",
            "[1.741] Design difficulty difficulty scale added (not yet fully used by planet Neter)",
            "[1.741] Static structures added for DWG in campaign (new campaign needed to see them)",
            "[1.741] Rebinding of [ and ] also applies to map and E,N menu scrolls, and subconstructable swapping in build mode.",
            "[1.741] ACB can control ammo processors",
            "[1.741] Huge ion thruster added",
            "[1.741] Missile drag reduced for longer missiles- each component adds less drag than the last (front to back)",
            "[1.741] new missile component added- simple (fast) IR seeker",
            "[1.741] Missile ballast tanks updated for neutral buoyancy",
            "[1.741] explosive warheads on missiles do more damage",
            
            "[1.742] drag shown in missile GUI",
            "[1.742] missile gravity application fixed",
            "[1.742] balloons no longer hitable after being detached",

            "[1.743] Issue from 1.742 with heartstones fixed",

            "[1.744] Missile to missile interceptor component added",
            "[1.744] Map overlay glitches fixed",

            "[1.75] Force speed synced over network when a force is pulled from play",
            "[1.75] 'ghost fleets' on client in co-op campaign fixed",
            "[1.75] Missile block lasers (for beam riders and designators) are once again affected by smoke",
            "[1.75] A simple designer mode for hosting tournaments and building without 'autoscrapping' has been added",
            "[1.75] Ring markers can be placed at angles (i.e. vertical or horizontal or 45 degrees)",
            "[1.75] Missiles rendered as reloaded on client",

            "[1.75] 4meter long 1block down slope added for metal",
            "[1.75] Misile block laser range increased from 2km to 5km",

            "[1.751] Missile sonar component performance improved. With a ballast tank it'll work well vs submarines and ships now.",
            "[1.751] Missile designator receiver (missile component) and missile block laser can now be configured for remote designation of laser designated missiles.",
            "[1.751] Issue with reinforcements in campaign causing bug with territory strength",

            "[1.752] Cannon fire sounds added in multiplayer clients",
            "[1.752] Local Weapon Controller Aiming Module predicts trajectories lasting up to 100 seconds, not just 10 seconds, now",
            "[1.752] Battle start and blockade start prompts when blockaded and when AI starts battle preparations against you in campaign",
            "[1.752] Commands for build mode, mirroring and inventory are remapable in launcher. Rotation commands also remappable.",
            };
        }
        /// <summary>
        /// Loads the notes for alpha 1.76 through 1.781. Most of this series concerns the Lua
        /// scripting block. Like the other loaders it sets all three fields unconditionally, so it
        /// can run at any time without the screen's state being cleared first. For example, running
        /// it after PAv1p7 leaves none of the 1.7 entries behind.
        /// </summary>
        public void PAv1p76()
        {
            // Display date for this series. It is assigned before the heading and the list, but
            // the three assignments are independent of one another, so reordering them would not
            // change the resulting state.
            date = "7th August 2015";

            // The heading names 1.76 while the list also covers 1.761 up to 1.781, so the prefixes
            // inside the strings, not this heading, identify the later releases. Some prefixes
            // carry four digits after the point, such as [1.7711] and [1.7712]. These are labels
            // to read, not decimal numbers. Sorted numerically, [1.7711] would land after [1.771]
            // but before [1.78], which matches their listed order only by coincidence of the
            // digits.
            headingString = "alpha V1.76";
            // Entries are mixed in form. Most start with a bracketed version, and many add a
            // subject marker after it, written variously as LUA:, Lua:, Mission: or NavalAI:.
            // Since these are plain strings, code that filters or groups by subject would have to
            // match each spelling separately. This method only stores them.
            releaseStrings = new string[]
 	        {
                
            "[1.76] LUA scripting added via a new block called the LUA Box.",
            "[1.76] Corrupted blueprints in your consturctables folder will lo longer cause problems- and a pop up will alert you that they are corrupt.",
            "[1.76] Heartstones are no longer permanently removed when destroyed- but in some game modes they cannot be repaired",
            
            "[1.76] Some new 4m metal blocks added",
            "[1.761] Confirm buton added for restarting vehicle designer",
            "[1.761] Default LUA code written in LUABox",
            "[1.761] Poster board and LUABox sync text over network,",
            "[1.761] Tab is remappable",
            "[1.761] Unlocks (story missions) removed",
            "[1.762] LUA: WeaponInfo.PlayerCurrentlyControllingIt added",
            "[1.762] LUA: F8 saves and runs your code",
            "[1.762] LUA: Missile Warning interface functions added",
            "[1.762] LUA: Missile Guidance interface functions added (and a missile block to facilitate)",
            "[1.762] LUA: Construct orientation interface functions added",
            "[1.762] LUA: Thrust control functions added to interface",
            "[1.763] Variable thrust thruster added for missiles",
            "[1.763] LUA: GetTargetPositionInfoForPosition fixed",
            "[1.763] LUA: ClearLogs() function added",
            "[1.763] LUA: TargetInfo getting code won't crash if target has died",
            "[1.763] LUA: TimeSinceLaunch added to MissileWarningInfo structure",
            "[1.763] Bug fix for Multiplayer so that changes to force selection in lobby is forwarded to new players when they join the server",
            "[1.763] LUA: Hydrofoils added to adjustable component list",
            "[1.763] LUA: Some more functions added for getting info about the construct, and terrain height",
            "[1.763] LUA: LUA box didn't save properly- you'll see an error message but your LUA code will be copied to your clip board so you can put it back in and press SAVE.",
            "[1.764] Thumper warhead for missiles added (kinetic kill)",

            "[1.765] Some more LUA fixes and some fixes to missiles and the thumper warhead",
            "[1.765] LUA: Complex controller style interface added for 'pressing' TGYHUJIKOLUpDownLeftRight",

            "[1.766] NavalAI: Reversing ships should reverse properly now",
            "[1.766] LUA: LUA library swapped for more powerful /faster replacement. Create function Update(I) end  .",
            "[1.766] Added missile guidance delay slider in Missile Setup GUI",
            "[1.77] slua LUA library now supports linux, Vector3, Quaternion and Mathf libraries added to LUA by default.",
            "[1.77] A number of minor bug fixes",
            "[1.77] Line numbers added to Lua Editor. Roughly correct to error messages.",
            "[1.771] LUA:MissileWarningInfo and TargetInfo have Id field added (unique for each missile, target)",
            "[1.771] Seagulls follow the player, not the camera",
            "[1.771] LUA: Added shield projector to component interface",
            "[1.771] LUA: BlockInfo structures retrievable through component interface",
            "[1.771] LUA: BlockInfo structure enhanced with position relative to Center of mass, and local and global rotation quaternions",
            "[1.771] LUA: Spin block interface added",
            "[1.771] LUA: Sandboxing completed",
            "[1.771] Fixed a double counting error regarding scores in qualification mode",
            "[1.771] Fixed an issue with the auto sloping of wood",
            "[1.771] New missions added and factions updated",
            "[1.771] Bug fixed with the upload of planets to the workshop from folders containing more than one planet",
            
            "[1.7711] LUA: math.randomseed added onto white list",
            "[1.7711] LUA: .so file replaced with working one",

            "[1.7712] LUA: getn added to table whitelist",

            "[1.7712] Flayed soul vehicle improved for it's use in story mission",
            "[1.7713] More story missions added and newly added story missions tweaked",

            "[1.772] Out of play repairs can be conducted by in play vehicles (in play can repair out of play-> not the other way around)",
            "[1.772] Some more mission updates",
            "[1.773] Locks for blocks accidentally added again- removed now",
            "[1.773] More alloy shapes added",
            "[1.773] Bug with autodestroy count down timer continuing forever fixed",
        
            "[1.78] [bug fix] Missile speed now independent of game time",
            "[1.78] enemy AI can be controlled in MP designer",
            "[1.78] Missile launch pad settings syncronised over network",
            "[1.78] Poster block size synced over network",
            "[1.78] Fixed a bug with cannon barrels not rendering after being repaired",

            "[1.78] Lua box crash potentially averted (checks for Update before trying to call it)",
            "[1.78] Air pump bugs with respect to beams and large blocks should now be fixed",
            "[1.78] Respawn process failures (bug) fixed in multi and single player.",
            "[1.78] Turret and spinner block health increased from 150 to 500 to help with 'turret pop'",

            "[1.78] New missions and vehicle updates added",

            "[1.78] Server crash when player disconnected / kicked should be fixed",
            "[1.78] Fixed a bug with players being spawned in upside down if they saved when in an upside down chair that they did not then spawn into.",

            "[1.781] Build mode automatically stopped when viewing blockade or enemy battle start info- loss of control bug avoided",
            "[1.781] Lua: interface added for setting target of interceptor missiles",

            "[1.781] Mission: surplus objectives removed from steel striders mission 1, and auto win after 15 minutes added.",
            "[1.781] Character sheet GUI flag setup screen now has added clarity on options",
            "[1.781] Local Weapon controller will target vehicles above 2000m altitude if 'no limit' is set",
            "[1.781] AI will only start battles with player fleets if they are at war with them",
            "[1.781] Hopefully rare issues with save button not appearing should be fixed",
            "[1.781] Problems with prefabbing objects with saved text and their IDs being replicated are fixed",

            };
        }
        /// <summary>
        /// Loads the notes for alpha 1.79 through 1.795. Unlike the 1.7 and 1.76 lists, this array
        /// ends without a trailing comma after its last string. Both forms compile to the same
        /// array, so either style can be used when entries are added at the end.
        /// </summary>
        public void PAv1p79()
        {
           // Display date for the 1.79 series. It is plain text like every other date here and is
           // overwritten as soon as another loader runs.
           date = "3rd September 2015";

           // Heading for this series. The entries' prefixes run from [1.79] to [1.795], including
           // a one-line [1.791] entry that only refers back to 1.79 and stands on its own as a
           // list element.
           headingString = "alpha V1.79";
           // The new array holds this series only. Notes from 1.7 or 1.76 are not carried over, so
           // right after this method runs the screen's list contains nothing from earlier builds.
           // Entries are kept in the order written, and the blank source lines between version
           // groups produce no empty strings.
           releaseStrings = new string[]
 	       {
                            "[1.79] A more efficient replacement for raycasting is implemented- reducing the use of the physics engine and improving FPS performance by up to 50%.",
                            "[1.79] Laser Anti Missile Systems only damage missiles now",
                            "[1.79] Weaponised lasers don't hit missiles at the moment",
                            "[1.79] Projectile ricochets of terrain removed",
                            "[1.79] Issues with inability to save should be resolved",
                            "[1.79] Missiles should not be able to phase through objects and armour at high velocities anymore",
                            "[1.79] Instances can be marked as hidden in the map editor- this works currently only for story missions",
                            "[1.79] Repair bots move with the vehicle and have simplified physics",
                            "[1.79] Distant engines, cannons, lasers, AI and other generally interior objects are not rendered beyonf 500m range",
                            "[1.79] All turrets replaced with just two types- the one axis and two axis precision (two axis precision is new)",
                            
                            "[1.791] Fixes for 1.79",

                            "[1.792] Saving format changed for campaign which makes it approximately 60 times faster for complicated campaigns (the first save in this new format will take a while)",
                            "[1.792] large (>5k block) ship water drag bug fixed making large ships faster",           
                            "[1.792] barrels increase kinetic damage as they should (broken since 1.79)",
                            "[1.792] Crew (NPC Spawner) updated significantly",
                            "[1.792] Melee damage detection for spin blocks and turrets fixed",
                            "[1.792] Simple weapon category missile launcher and torpedo launcher not placeable or supported anymore",

                            "[1.793] Some fixes to the grid casting- specifically for mouse based building",
                            "[1.793] Fixed some graphical artefacts with projectiles",
                            "[1.793] You can now remove designs from a force in the map editor to leave a force blank (for MP map design)",
                            
                            "[1.794] Fixed multiplayer co-op campaign loading and saving to work with the new format.",
                            "[1.794] Chairs in multiplayer fixed (broken in last patch)",

                            "[1.795] Players being thrown out of chairs fixed",
                            "[1.795] turret firing arc constraints fixed and turrets will take the long way around if it avoids going through the locked part of the firing arc."
            };
        }
        /// <summary>
        /// Loads the notes for alpha 1.80 through 1.84. Many entries carry a second bracketed tag
        /// after the version, such as [bug fix] or [Lua], so a single string can hold both a
        /// version label and a category. Any code that wants one of them has to split the text
        /// itself; this method does not separate them.
        /// </summary>
        public void PAv1p80()
        {
            // Display date for the 1.80 series, assigned like the others as plain text with no
            // validation.
            date = "28th September 2015";

            // Heading for this series. It names 1.80 while the list runs to [1.84], following the
            // same pattern as the earlier loaders, where the heading marks the first release of
            // the group.
            headingString = "alpha V1.80";
            // The array is rebuilt on each call, so calling this method twice in a row allocates
            // two arrays with equal contents, and the field ends up referencing the second. Some
            // strings end with a trailing space inside the quotes. That space is part of the
            // stored text.
            releaseStrings = new string[]
 	        {
                "[1.80] Turrets will not be repaired unless the hull below them is repaired",
                "[1.80] Capturing and repairing works on vehicles with multiple mainframes",
                "[1.80] Turret and spinner collision detection fixed",
                "[1.80] Various other fixes",
                "[1.80] Ammendments to built in vehicles, campaigns and missions",
                "[1.80] Lua box code not executed on multiplayer clients- just the host machine",

                "[1.81] [bug fix] Lua crash fixed when getting target info for a construct with no repaired blocks",
                "[1.81] [bug fix] Laser Missile Defence will now forget missiles once they go underwater or have not been spotted for a while",
                "[1.81] [bug fix] Sonar targetting stabilised",
                "[1.81] [bug fix] Proximity fuse visualisation fixed",
                "[1.81] [bug fix] Fixed a bug with scrapping out of play constructs in campaign.",
                "[1.81] [bug fix] nose-cone missile components will be removed from missiles if placed at non-nose-positions",

                "[1.82] [bug fix] player control area for weapons and vehicle controllers fixed (broken in 1.80)",
                "[1.82] [bug fix] jump and down (space and alt) are remappable",
                "[1.82] [bug fix] projected area recalculation (for drag) broken in a previous patch",
                "[1.82] [bug fix] Issue with custom jet being able to run with a negative value and cause bugs/glitches",
                "[1.82] [bug fix] Smokes block Laser Missile Defence as intended (broken in a recent patch) ",
                "[1.82] [bug fix] Naval AI pathfinding crashes fixed",
                "[1.82] If permissions to read/write to the FtD folder are lost you will be alerted on the main menu",
                "[1.82] [bug fix] Player no longer starts at war with the Grey Talons",

                "[1.83] [Lua] IsDocked() function added, and GetHealthFraction() added to SelfAwareness API ",
                "[1.83] [Lua] Friendlies info API added for finding friendly construct information",
                "[1.83] [Lua] Lua stabilitiy improvements",
                "[1.83] [bug fix] broke weapon control in 1.82 ( tied it to camera not character body) ",

                "[1.84] [bug fix] When you select 'none' for a vehicle in MP strategy screen it will now wipe RP cost to 0.",
                "[1.84] New wood textures and models added",
                "[1.84] Fix for upside down sails in previous update should now work as intended"
            };
        }
        /// <summary>
        /// Loads the notes for alpha 1.85 through 1.861, mostly about the advanced cannon
        /// components and their shell modules. The indentation of the entries shifts partway down
        /// the initializer. That affects only the source layout, not the array, which keeps every
        /// string in written order.
        /// </summary>
        public void PAv1p85()
        {
            // Display date for the 1.85 series, set first as in every loader.
            date = "18th October 2015";

            // Heading for this series. The entries skip from [1.851] to [1.853], and that gap
            // exists only in the labels. The array has no placeholder for it, so no empty or
            // missing slot appears in the list.
            headingString = "alpha V1.85";
            // One new array replaces the field's previous contents. It is long and runs from
            // [1.85] to [1.861], with blank source lines grouping each point release. The last
            // entry is again followed by a trailing comma, which adds no element. Because every
            // entry is a separate string, a note that spans two ideas, such as a fix plus its
            // cause, stays a single list item.
            releaseStrings = new string[]
 	        {
                "[1.85] First dev test release of the advanced cannon system components",
                "[1.85] New wood textures",
                "[1.851] Ammo clips don't explode when removed anymore",
                "[1.851] Collisions with newly placed blocks",
                "[1.851] Ammo controler UI fixed when no customisers attached",
                "[1.851] Partial help page added and some inventory missnamed blocks fixed",
                "[1.853] Railguns rebalanced to add rather than multiply speed",
                "[1.853] An 'optimal barrel length for full propellant burn' added",
                "[1.853] you can load directly into an autoloader without a clip",
                "[1.853] kinetic, AP and speed rebalanced for different shell types",
                "[1.853] propellant provides more speed",
                "[1.853] rail gun charging requires more power",
                "[1.853] intakes are not disconnected from outputs on damage state",
                "[1.853] use of ammo routers required for transport from hull to turret",
                "[1.853] penetration depth fuse parameters can be set (not tested fully yet)",
                "[1.853] bugs with infinite accuracy and infinitely low recoil fixed",
            "[1.853] coolers provide a bit less cooling",
            "[1.853] Rendering issues with shells fixed (nachos)",

            "[1.854] Heat and hesh fragments should be fixed now",
            "[1.854] Fast shell phasing should be fixed now",
            "[1.854] Parameter setting on penetration depth fuse should be fixed now",
            "[1.854] No longer possible to put larger shells into smaller autoloaders directly",
            "[1.854] No longer possible to connect longer shell racks onto shorter autoloaders",
            "[1.854] Gauge can be manually decreased as a firing piece option.",
            "[1.854] The AA mantlet is now 2m tall",
            "[1.854] The hydraulics 4m and 2m are now actually 4m and 2m long. You may run into trouble with blueprints that overlapped these blocks due to the previous exploit.",
            "[1.854] Bore evacuator added to reduce cool time slightly",
            "[1.854] Hydraulics modelled and textured properly",
            "[1.854] Hydraulics connections to gauge increasers sorted",

            "[1.855] AI will aim shells on ballistic arc even if they go faster than 1000 m/s (previous cap for aiming)",
            "[1.855] Only one mantlet allowed and it must be directly in front of the firing piece",
            "[1.855] Stabilising fins now work to reduce inaccuracy",
            "[1.855] Sabot components set explosive and frag stats to 25% of usual.",
            "[1.855] Speed from propellant rebalanced to favour designs of more than one component",
            "[1.855] An autoloader now takes 1.5 times as long to load a shell if it came straight from an ammo input (not a clip)",
            "[1.855] Autoloaders load faster if they have clips in multiple directions with shells in them",
            "[1.855] Shell output blocks have been rotated to a more logical orientation. They now only connect from the back. Sorry for inconvienience caused.",
            "[1.855] inputs stay connected to outputs when blueprints are loaded in unrepaired state and then repaired.",
            "[1.855] Ammo cost in ammo parts has increased",
            "[1.855] Mantlets will always rotate to match the firing piece orientation.",
            "[1.855] Railguns rebalanced to provide a more even speed across different gauges.",

            "[1.856] Belt feed autoloader [1m] added",
            
            "[1.857] Firing speed bug fixed",
            "[1.857] Railgun charger charge speed and power consumption increased",
            "[1.857] Emp warhead and hollow point head added",
            "[1.857] Some improvements to how melee (impact) damage is calculated",
            "[1.857] Railgun speed buff",

            "[1.858] Penetration fuse no longer works with squash or shaped heads (HEAT / HESH)",
            "[1.858] Base bleed module added for adv projectile system",
            "[1.858] Wood texture updated",
            "[1.858] Autoloaders load when vehicle if there is a clip ready to load from",
            "[1.858] Inertial fuse module added for adv projectile system",

            "[1.859] [bug fix] When a propulsion unit is placed on a spinner or turret only 'main' mode can be selected from the GUI now",
            "[1.859] [bug fix] air pumps will recalculate buoyant volume even when turned off to stop them getting out of date",
            "[1.859] [bug fix] dedicated hel spinners use their 'drive fraction' variable now",
            "[1.859] [bug fix] Desired gauge now reflects actual shell diameter for multibarrel systems- not the single barrel equivalent",
            "[1.859] Cool down based on volume of propellant",
            "[1.859] Recoil based on volume of propellant and rail gun draw being used",

            "[1.86] Scaling of cool down and recoil modified slightly to be less prominent on small calibers and SLIGHTLY more prominent on large calibers",
            "[1.86] Some shell module stats tweaked",
            "[1.86] An overdrive for railgun chargers has been added",
            "[1.86] You can modify a belt feed autoloader's time before reload value",

            "[1.861] Autoloader ROF improvement has not been softcapped using a 'mechanical complexity' factor that affects the time each autoloader takes to chamber its shell.",
            "[1.861] [bug fix] hydrofoil force calculation was incorrect (using degrees as input to a function requiring radians)",
            };
        }
        /// <summary>
        /// Loads the notes for alpha 1.862 through 1.864 and a following run of entries with no
        /// version prefix at all. Several of those untagged lines reappear, reworded with category
        /// tags, in PAv1p88. The two methods keep independent copies of that text, so editing a
        /// line in one does not change the other.
        /// </summary>
        public void PAv1p862()
        {
            // Display date for this series. It is a single value for the whole list, even though
            // the list holds both tagged 1.86x entries and a long untagged tail.
            date = "27th October 2015";

            // The heading names 1.862, matching only the first entry's prefix. Everything after
            // the [1.864] group is unlabelled, and a reader cannot tell from the strings which
            // point release each of those belongs to.
            headingString = "alpha V1.862";
            // Duplicate text is kept as separate elements. For example, "More bug fixes" appears
            // twice and produces two identical list items, because an array initializer does no
            // de-duplication. Removing one of them changes the list's length by one and shifts
            // every later entry down one index.
            releaseStrings = new string[]
 	        {
                "[1.862] Fuel containers added to the game for storing processed fuel.",

                "[1.863] Storage containers for all resources plus a generic container have been added",
                "[1.863] Emp warheads now cook off",
                "[1.863] bug fixed with the redistribution of fuel after fuel tanks added / removed",

                "[1.864] [shell module] Supercavitation module added for shooting through water",
                "[1.864] [shell module] Gravity compensator added for artillary",
                "[1.864] [shell module] Tracer added for accurate shooting",
                "[1.864] [shell module] Flak warhead added for AA",
                "[1.864] [shell module] Smoke added for laying down a smoke screen",
                "[1.864] max fire rate slider added to advanced cannons",
                "[1.864] optimal barrel length for accuracy dropped to 4x shell length",
                "[1.864] 8m autoloaders and shell clips added",

                "Engine fuel tanks now hold fuel for the vehicle, not for the engine itself",
                "Jet engines are now use more power than propellers",
                "air and water drives now go from -1 to 1, not -5 to 5.",
                "code re-written to support modding in future",
                "Resource gatherer gathering made visually less complex",
                "Aim point selection is less deterministic in it's selection of block.",
                "8m autoloaders now actually hold 8m shells.",
                "Maximum strength attribute added to the planet editor for setting maximum garrison sizes",
                "Fixed a glitch that was causing many vehicles under AI control to drive slowly",
                "Custom jet engines now need clearance behind the exhaust / compressor to be able to work.",
                "Supply pump no longer needed but still in game for now",
                "Fuel tanks cost oil to place and return resource equivalent to their fullness.",
                "Same logic applied for ammo barrels and spares crates (metal and natural respectively)",
                "Multiplayer turned off for now until changes have been flowed in",
                "Toggling repairs is now F7",
                "Map editor allows localised resource switch on / off",
                "Bug fixes to various systems",
                "Multiplayer reenabled",
                "Progress made on interfaction diplomacy, and can be seen in the F1 GUI in the campaign",
                "New engines pieces released for initial testing",
                "Added a new system for electric engines and electric energy (plus electric energy supplying)",
                "Added radiators and exhaust piping to the new engines",
                "Lots of bug fixes",
                "Lots of new content updates",
                "old fuel processor component no longer placeable",
                "permanently locked unlock and faction design visibility options added to world editor",
                "More bug fixes",
                "Radiator orientation changed (Sorry!)",
                "New engine mechanics tweaked",
                "More bug fixes",
                "A new way of managing localised resources by setting up transit fleets has been added",
                "out of play repairs now increases ammo, fuel, spare parts, energy, and the raw resource storage capacities- as it should",
                "PID controlller added for AI stability",
                "Tweaks to AI naval pathfinding to stop ships choosing reverse gear for large distances",
                "ERA armour added for protection from HEAT and frag warheads",
                "Huge content update for built in vehicles",
                "Failsafe updated to be more accurate"
            };
        }
        /// <summary>
        /// Loads the notes for alpha 1.88. Here the entries switch from version prefixes to
        /// category prefixes such as [Improvement], [Balance], [Change], [Fix] and [Removal]. The
        /// last two entries return to a version prefix, [1.881]. The spelling of these category
        /// tags varies between entries, so the tags are text for display only and match nothing
        /// here.
        /// </summary>
        public void PAv1p88()
        {
            // Display date for the 1.88 series. As elsewhere, it is plain text that no code in
            // this file inspects.
            date = "19th Dec 2015";

                // Heading for this series. The extra indentation on this statement and the next
                // has no effect on behaviour; both are ordinary assignments in the method body,
                // run after the date.
                headingString = "alpha V1.88";
                // The new array groups entries by category and not by point release, with
                // improvements first, then balance, change, fix and removal items, then the
                // [1.881] notes. That grouping exists only in the order written. Nothing sorts the
                // array, so moving a line moves where it is shown.
                releaseStrings = new string[]
                {
                "[Improvement] Code re-written to support modding in future",
                "[Improvement] Aim point selection is less deterministic in it's selection of block.",
                "[Improvement] Maximum strength attribute added to the planet editor for setting maximum garrison sizes",
                "[Improvement] Special and Generic fleets now have difficulty levels assignable in the map editor",
                "[Improvement] permanently locked unlock and faction design visibility options added to world editor",
                "[Improvment]  A new engine system called the Fuel Engine has been created to replace the current engine",
                "[Improvement] Added a new system for electric engines and electric energy (plus electric energy supplying)",
                "[Improvement] Lots of new content updates",
                "[Improvement] Localised Resource Mechanic Addded, as well as supply groups and transit fleets for sharing both Raw Resource (in Localised Resource Mode) and Processed Resource (in all modes).",
                "[Improvement] HEAT and HESH mechanics changed (manual pages added for both so you can learn more.",
                "[Improvement] AI PID controllers and General Purpose PID controllers added for controlling loads of systems accurately",
                "[Improvement] Explosive Reactive Armour added",
                "[Improvement] Reworked electric engine system to be far more useful, and made electric energy the '4th processed resource'",
                "[Improvement] Added Laser Absorb shield that uses electric energy from batteries to absorb laser damage",
                "[Improvement] Added ACB options for changing shield type (to laser absorb) and changing excess drive factor",
                "[Improvement] If excess drive factor set below 1 the shield turns off",
                "[Improvement] ACB inputs added for responding to roll, pitch and forwards requests from AI",
                "[Improvement] ACB inputs added for vehicle roll, and fractional engine power remaining",
                "[Improvement] ACB outputs added for controlling Fuel Engines",
                "[Improvement] ACB output added for setting spinners in Continuous and Continuous Reverse modes to spin at a certain speed (not disrupting those in other modes)",
                "[Improvement] ACB output added for controlling PID set points",
                "[Improvement] Advanced Projectile System ammo feeding system simplified. Ammo Ouputs gone completely and shell part boxes no longer needed. APS takes ammo directly from vehicle reserves",
                "[Balance] Jet engines are now use more power than propellers",
                "[Balance] Custom jet engines now need clearance behind the exhaust / compressor to be able to work.",
                "[Balance] Fuel tanks cost oil to place and return resource equivalent to their fullness.",
                "[Balance] Ammo barrels cost metal to place and return resource equivalent to their fullness.",
                "[Balance] Spares crate cost metal to place and return resource equivalent to their fullness.",
                "[Balance] Smoke deployment now costs ammo and fuel",
                "[Change]Air and water drives now go from -1 to 1, not -5 to 5.",
                "[Change] Resource gatherer gathering made visually less complex (no debris floats up from sea bed)",
                "[Change] Resource View toggle button is R",
                "[Change] Toggling repairs is now F7",
                "[Change] Naval AI is now less likely to select reverse gear for long journeys",
                "[Change] Failsafe upgraded to be more accurate when radius set non-zero",
                "[Fix] 8m autoloaders now actually hold 8m shells.",
                "[Fix] many vehicles under Naval AI control driving slowly",
                "[Removal] Supply pump, Electric Engine Charger, Electric Engine Generator and Oil Processor blocks removed.",
                "[1.881] Fix with Marauder (actually an NPC spawner bug fix)",
                "[1.881] Summary video of patch 1.88 added to Important Changes bar"
                };
        }
        /// <summary>
        /// Loads the notes for alpha 1.89. The list contains separator entries written as "---" and
        /// "[---]". These are ordinary array elements that take a slot like any other note, and
        /// this method gives them no special handling. An entry such as "[Out of play ammo creation
        /// added]" is wholly enclosed in brackets and is likewise just one more string.
        /// </summary>
        public void PAv1p89()
        {
            // Display date for the 1.89 series, assigned first and independent of the list
            // contents.
            date = "4th Jan 2016";

            // Heading for this series. No entry in this list carries a version number, so the
            // heading is the only place the build label appears for these notes.
            headingString = "alpha V1.89";
            // The array keeps the separator strings at the positions written, between groups of
            // category-tagged notes. For example, the first "---" sits after the jet model entry
            // and before the inline turbo entries, so anything that shows the list in order shows
            // it between those two. Removing a separator shifts all later indices by one, as with
            // any other entry.
            releaseStrings = new string[]
            {
                "[Improvement] Missile laser retains aim direction more effectively",
                "[Improvement] Shield projector has complex controller input for excess drive factor",
                "[Improvement] Turrets are now back to being smoothly rotating like they used to be",
                "[Improvement] Firing constraints for turrets have a bug fixed that was affecting azimuth when using elevation only constraints",
                "[Improvement] turret traverse speed is now based on turret mass",
                "[Imrovement] Explosions now limited in their ability to turn corners and get past armour",
                "[Improvement] APS barrel traverse speed is slower for larger barrels",
                "[Fix] Loading a shell directly into the firing piece now works as intended",
                "[Fix] battery power will not be used to run generators to charge batteries- in the absense of any fuel",
                "[Fix] Aerial AI less likely to lose altitude whilst moving to waypoint",
                "[Change] Jet model replaced with a new one- and jet engine drag factor set to 0.05",
                "---",
                "[Improvement] Inline turbo provides cooling to cylinder if exiting directly from it",
                "[Improvement] Standard turbo can be placed inline if you wish",
                "[Improvement] Exhaust outputs are a source of heat for the attraction of IR missiles",
                "[Improvement] Inline turbos which have a lot of exhaust passing through them are equivalent to a turbo that is run at a higher engine RPM",
                "[Improvement] The turbo efficiency improvement curve now goes up to a value of 5- which results in 50% fuel usage. You can achieve this efficiency by running an engine at 100% with an inline turbo with 5 exhausts flowing through it",
                "[Fix] Jets are now counted as hot objects again",
                "[Fix] Qualification mode now counts advanced projectile system projectile damage correctly",
                "[Fix] Fix with APS explosions managing to pass through a single layer of armour",
                "[Fix] Bribing in localised resource mode fixed",
                "[Fix] A fuel refinery when destroyed and repaired will still work now",
                "[Improvement] hot object list added to the Constructable Info GUI (V)",
                "[Improvement] Required accuracy before fire has a minimum of 0.5 instead of 2 now",
                "[Fix] Out of play resource gathering now uses fuel- and needs fuel to run",
                "[Fix] issues fixed when fuel engines run out of fuel",
                "---",
                "[Improvement] railguns reworked to use vehicle battery energy storage and be more configurable. New rail gun propellant component added as a shell module",
                "---",
                "[Improvement] Experience is given to all players in multiplayer",
                "[Improvement] Intel images can be taken for all vehicles. Screenshots now properly encoded as jpeg",
                "[Fix] Fixes to naval AI that broken when the PIDs we introduced and fix to submarine fleet move",
                "[---]",
                "[Out of play ammo creation added]",
                "[Improvement] Vehicles and structures can share a fleet now",
                "[Improvement] More fuel refinery info given, and GUI added for it",
                "[Improvement] Skimmer tip added to APS system for 100% chance of shell sea skimming",
                "[Improvement] Screenshot (F12) rebindable now"
            };
        }
        /// <summary>
        /// Loads the notes for alpha 1.9, the last series in this file. It follows the same
        /// pattern: date, heading, then a new array that replaces the previous one. Calling it
        /// after any other loader leaves only the 1.9 notes in the fields.
        /// </summary>
        public void PAv1p9()
        {
            // Display date for the 1.9 series. It is plain text and is replaced by whichever
            // loader runs next.
            date = "18th Jan 2016";

            // Heading for this series. Like the 1.89 list, the entries below carry category tags
            // rather than version numbers, so this heading alone names the build.
            headingString = "alpha V1.9";
            // The array lists category-tagged notes in written order, followed by a "[---]"
            // separator element and one final fix entry. The separator is a normal string and
            // counts as a list item. There is no trailing comma after the last entry, which makes
            // no difference to the resulting array.
            releaseStrings = new string[]
            {
                "[Improvement] Profile moved to a new, more robust system that stores more preferences",
                "[Improvement] A favourite design building hot bar has been added",
                "[Improvement] Out of play vehicles can be retrofitted",
                "[Improvement] A 'Quick Retrofit Wizard' has been added for upgrading automatically to the latest version of a blueprint during campaign play",
                "[Improvement] Battle setup GUI simplified",
                "[Improvement] Game speed can be controlled from the E GUI now as well as the map",
                "[Improvement] Graviton ram APS shell base added",
                "[Improvement] Text applied to the out of play force markers to add clarity",
                "[Fix] Out of play repairs now provides ammo and fuel and spares when repairing the respective components",
                "[Improvement] you can now target a fleet as the target of a fleet move order",
                "[Improvement] you can hold shift and click on a previous waypoint to create a loop back to that waypoint for fleets",
                "[Improvement] a 'force feed' option for dumping all spare resource into the target of the transit fleet",
                "[Improvement] Aerial Pitch PID has an 'altitude error to elevation request factor' slider for helping tune the aircraft's altitude control",
                "[Improvement] Armour class of armour is increased when in multiple layers- for both exp damage and kinetic damage",
                "[Improvement] Explosive damage equations changed so that high armour materials absorb a reasonably large amount of the explosive power",
                "[Improvement] Aerial AI collision avoidance added to standard Aerial AI. Only works with altitude at the moment (one goes high, one goes low)",
                "[Improvement] Drag is applied at the center of drag- you may need to rebalance your vehicles with this change",
                "[Improvement] blocks have their drag reduction potential defined in all 6 directions- not just one value. Slopes are therefore only useful when placed in certain orientations",
                "[Improvement] Slopes and corners all specify two positions that need to be free of blocks for them to work- this is to avoid exploits",
                "[Improvement] APS EMP, HESH THUMP, HEAT frag and HESH frag damage have all been increased by a factor of 2",
                "[Improveemnt] CRAM cannon replaces Custom Cannon",
                "[Improvement] Event system added to the map editor",
                "[Fix] Fix with in play retrofitting providing unlimited resources",
                "[Improvement] Increase and Decrease game speed now rebindable",
                "[Improvement] Lots of new Map Editing options for facilitating gameplay types and fine tuning how designs spawn",
                "[Improvement] Resource zones can be specified to have a finite reserve amount of any or all resources",
                "[Improvement] HQs can be specified to only build certain types of design or designs of certain corporations",
                "[---]",
                "[Fix] Multiplayer co-op campaigns loadable again"
            };
        }
    }
}
