/*
 * Supplies the change entries for one release as literal data. Version and ReleaseDate identify
 * the release. Six overridden methods (Red, Green, Pink, Magenta, Cyan, Yellow) each pass one or
 * more string arrays to the inherited Add, and each array is tagged with a ChangeType. Every array
 * is laid out as pairs: an even index holds a short category label and the odd index after it
 * holds the description for that label. The class declares no fields, its getters build fresh
 * values on every read, and its methods only forward literals, so what is done with the entries,
 * and when these methods run, is decided outside this class.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// Derives from Adder and overrides Version, ReleaseDate and the six methods below. It has no
	/// constructor or members of its own, so creating it costs nothing until those methods are
	/// called.
	/// </summary>
	public class v2p6p0 : Adder
	{
		/// <summary>
		/// Built from three integers in the order shown. In each release class here they match the
		/// digits in the class name, so keep them in step if a class is renamed or copied for a new
		/// release.
		/// </summary>
		public override V Version
		{
			get
			{
				// A new value is constructed on every read and nothing is cached, so the getter
				// has no shared state that could fall out of step with the class.
				return new V(2, 6, 0);
			}
		}

		/// <summary>
		/// Built from year, month and day only, so the DateTime has a midnight time of day and
		/// DateTimeKind.Unspecified. The DateTime constructor throws ArgumentOutOfRangeException
		/// for an impossible day or month, and that would surface on the first read of this
		/// property, not when the class is created.
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				// A fresh DateTime is returned on each read; since DateTime is a value type,
				// callers cannot change the stored release date through the result.
				return new DateTime(2020, 1, 20);
			}
		}

		/// <summary>
		/// Forwards a single AddNewFeature batch. Its entries touch AI, APS, resources, water,
		/// deco, UI and missiles. The same label can appear in several pairs, one after another,
		/// and each pair stays its own entry rather than being merged under that label.
		/// </summary>
		public override void Red()
		{
			// The pairs must stay aligned. Inserting or removing one string without its partner
			// would move every later label into a description slot and every later description
			// into a label slot, with no compile error. The text is passed exactly as written,
			// including the doubled space inside the Deco description.
			Add(ChangeType.AddNewFeature, new string[]
			{
				"AI",
				"LWC, AMCC and PIDs can now connect AI signals through themselves.",
				"APS",
				"See through and solid ammo clips now have adjusted values that scale with size and are identical for both sets.",
				"APS",
				"Muzzle brakes can now be stacked for aesthetics, only 1 muzzle brake penalty/bonus will apply.",
				"APS",
				"There is now a 4 block ammo customiser.",
				"Resources",
				"Ammo boxes now mirror correctly.",
				"Water",
				"Helium pumps now show the correct buoyancy values when underwater.",
				"Water",
				"Helium pumps now show the correct buoyancy values when underwater.",
				"Deco",
				"Text screens and video screens now all cost the same RP.  Alloy port holes now match alloy block stats.",
				"UI",
				"Build menu now has a different layout.",
				"UI",
				"Backend tooltip system is now standardised.",
                "Missiles",
                "Saved missiles now also contain, guidance activation delay, warhead arming delay and thrust before locking values. Kim was here"
            });
		}

		/// <summary>
		/// Sends three batches in turn: new ACB actions and conditions plus one block option, then
		/// a single altered connection rule, then a long list of fixes. Each Add call gets its own
		/// array, so moving a pair from one batch to another changes only the ChangeType it is
		/// filed under.
		/// </summary>
		public override void Green()
		{
			// Most pairs here use the ACB label and the last one uses Block. Each description
			// names one action or condition, so a new one means appending a label string and then
			// its description.
			Add(ChangeType.AddNewFeature, new string[]
			{
				"ACB",
				"ACB idle azimuth and elevation actions",
				"ACB",
				"Sensor scramblers set power action",
				"ACB",
				"Release vehicle currently held by a Spawner action",
				"ACB",
				"Quantities (in addition to the percent) for fuel, ammo, battery and power conditions",
				"ACB",
				"Material quantity and percent conditions",
				"ACB",
				"Health of the closest subconstruct condition",
				"ACB",
				"RPM of the closest gearbox condition",
				"ACB",
				"Highest gearbox RPM condition",
				"ACB",
				"Enemy volume and targeted enemy volume conditions",
				"ACB",
				"Open/Close doors actions",
				"ACB",
				"Set Shield Rings drive / power scale actions",
				"ACB",
				"'On load or built' condition",
				"Block",
				"Large rudder block can now be configured to apply the force where it is, or at the CoM level (locally to the main-construct)"
			});
			// A one-pair array. Even a single entry needs both strings, a label and then a
			// description, to keep the pair layout.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Blocks",
				"Connections rules for multi-blocks system has been modified, there are more forbidden configurations now"
			});
			// Bracketed tags inside the descriptions are plain text; nothing here parses them.
			// Some tags repeat across entries, and the labels (Block, ACB, APS, Missiles, Exhausts
			// and others) come in no sorted order, so new pairs can go anywhere in the array as
			// long as label and description stay together.
			Add(ChangeType.FixBugs, new string[]
			{
				"Blueprints",
				"Corrupted blueprints (the ones full of 'null' characters) shouldn't happen anymore, and if they happen, they will not replace the original blueprint or backup anymore [SUP-94]",
				"Simple weapons",
				"The preview now displays the barrels correctly aligned [BUGS-1381]",
				"Block",
				"A prefabbed video block attached to a camera which was on a removed spinBlock/turret/piston will not corrupt the blueprint anymore [BUGS-1797]",
				"Block",
				"The mesh for the ammo customizer single module is now the correct one [BUGS-1381]",
				"Block",
				"Steam jets 'Copy to neighbors' feature now working fine [BUGS-1730]",
				"Block",
				"Airpumps problem with opened doors when loading a blueprint [BUGS-1658]",
				"Block",
				"Helium pumps will now start completely flooded if there's a leak (meaning with no helium pump in the room) [BUGS-1644]",
				"ACB",
				"The 'roll' condition now has a [-180 ; +180] range instead of a [-90 ; +90] one [BUGS-1580]",
				"AI",
				"The AI will not be automatically enabled when adding or removing an AI block [BUGS-1569]",
				"Block",
				"Steam jet visual now in the correct direction [BUGS-1623]",
				"Physics",
				"Fixed the fact that in some cases, vehicles didn't collide [BUGS-15]",
				"Avatar",
				"Fixed the reload time reset to 0 when changing weapon and coming back to the grenade launcher [BUGS-1575]",
				"Block",
				"Power consumption of the active decoys is now loaded properly [BUGS-1500]",
				"Block",
				"Light blocks will not be hit by projectiles or lasers anymore [BUGS-281]",
				"Block",
				"Simple weapons pasting using the UI will now paste correctly the selected ammo controllers [BUGS-1627]",
				"ACB",
				"Fixed some rare cases where an ACB wasn't able to detect properly the blocks to control [BUGS-1563]",
				"Physics",
				"Light blocks won't block anymore the avatar when it goes up stairs (or ladders) [BUGS-349]",
				"Audio",
				"The CJE sounds are now using the noise reducer [BUGS-364]",
				"Block",
				"The flag is now using correctly the wind direction [BUGS-1812]",
				"Aimpoint",
				"Any block can now be targeted, including the blocks on SubConstructs [BUGS-1713]",
				"Block",
				"The subObject associated to blocks (the metal part of the reinforced wood for example) will now be hidden when the block they are associated to is hidden (structural only for example) [BUGS-1180]",
				"Missiles",
				"Missiles container will now always accept missiles which are just the right volume [BUGS-1740]",
				"Block",
				"Spinblocks rotation speed unit is now correct in the ACB (it was displayed deg/s instead of rad/s) [BUGS-1756]",
				"APS",
				"Autoloaders connection bug fixed [BUGS-1913]",
				"APS",
				"Belt-feed autoloaders now require at least one clip to work [FTD-397] [BUGS-1956]",
				"Steam",
				"Freezing when using 'God mode' and a gearbox's steam engine is taking damage due to rotating to fast [BUGS-1894]",
				"Power",
				"Power not available in some situations when 2 large laser multipurpose are connected [BUGS-1940]",
				"Weapons",
				"Weapons slots are now correctly loaded for old blueprints [BUGS-1908]",
				"Block",
				"Video screen 'inverted screen' property is now loaded correctly, and will not affect other video modes anymore [BUGS-1229]",
				"Block",
				"Display panel now load correctly its configuration (it will also use the correct boundaries for the slider) [BUGS-1942]",
				"Block",
				"No more 'splash' sound when the wireless camera goes under water while you're using the Control Terminal [BUGS-1939]",
				"Missiles",
				"Missiles will now fire even if their powered range is too short to hit the target (fuel-less missiles will be fired) [BUGS-1936]",
				"Block",
				"Large rudder physics now working a lot better (note that it also produce less force) [BUGS-1979]",
				"Missiles",
				"Missiles will not explode behind a wall anymore [BUGS-1836]",
				"Block",
				"The orientation marker of the SpinBlock, and the arrows of the spawners are now only visible in build mode [BUGS-400]",
				"Block",
				"The failsafe UI now displays correctly the radius between the rays [BUGS-2041]",
				"Exhausts",
				"Fixed fuel engine exhaust smoke at the wrong place for 2m, 3m and 4m pipes [BUGS-1996]",
				"Exhausts",
				"Fixed fuel engine exhaust wrongly detecting external/internal in some situation [BUGS-1996]",
				"Exhausts",
				"Fixed fuel engine not detecting an exhaust exit when the block blocking it is manually removed (note that when the block is destroyed, it will not create an exit, for performance reasons) [BUGS-1996]"
			});
		}

		/// <summary>
		/// Sends four batches in this order: removals, fixes, additions and alterations. Red starts
		/// with AddNewFeature while this method starts with RemoveFeature, so the order of Add
		/// calls is set per method and not by a fixed sequence in this class.
		/// </summary>
		public override void Pink()
		{
			// Removal entries for campaign, game and avatar. The Game pair describes a recorded
			// value that is now cut to 95% rather than wiped; that figure is text and nothing in
			// this class computes it.
			Add(ChangeType.RemoveFeature, new string[]
			{
				"Campaign",
				"Centralised material mode has been removed from the game. The AI factions now properly use localised materials and so must the player.",
				"Campaign",
				"Materials are now used for the AI's building- no such thing as battle points / fleet points any more",
				"Game",
				"Placing/removing a block no longer wipes the recorded speed and altitude of the vehicle- it reduces it to 95%. This has been changed to reduce the likelihood of out of play speed and altitude errors.",
				"Avatar",
				"Removed Miner skill efficiency multiplier for material gathering as it breaks the new economy system"
			});
			// Here the bracketed tag opens the description, where Green puts it at the end.
			// Because the strings pass through unchanged, both placements stay as written. A pair
			// with no tag, such as the Fleets entry, is still valid: the layout needs only label
			// then description.
			Add(ChangeType.FixBugs, new string[]
			{
				"APS",
				"[BUGS-103] Fixed issue with elevation movement of all mantlets. Elevation range was not increasing (as it should) as gauge decreased.",
				"Game",
				"[BUGS-245] Subobject and prefab migration now catches any corrupt blueprints and will not migrate them",
				"Graphics",
				"[BUGS-85] dead blocks and blocks rendered elsewhere (barrels, dediblades) no longer cast shadows that they should not",
				"Graphics",
				"[BUGS-144] removed the flare effect from the sun as it shows through vehicles",
				"Blocks",
				"[BUGS-145] wings did not interconnect when vehicle loaded, now they do",
				"CRAM",
				"[BUGS-149] motor driven barrels can no longer increase the recoil more than 500%",
				"Lua",
				"[BUGS-158] Normalized the aim direction passed to AimWeaponInDirection to avoid nasty bug",
				"Graphics",
				"[BUGS-220] improved the setting of the reflection plane altitude for GPU planar reflection mode.",
				"Blocks",
				"[BUGS-272] custom jet engine output is now scaled by the amount of it's exhaust pipe submerged in waves, rather than cutting out entirely when below 0 altitude.",
				"APS",
				"[BUGS-1420] APS flares actually reduce accuracy, rather than improve it (since APS overhaul, I think). Now fixed.",
				"Wheels",
				"[BUGS-312] wheels (and tracks) can now move across other vehicles",
				"CRAM",
				"[BUGS-1750] CRAM mortar has been made more accurate by discounting velocity estimation errors coming from imperfect detection",
				"CRAM",
				"[BUGS-1750] Fixed an aiming issue that caused (mostly) CRAMS to fire off at seemingly random directions from time to time",
				"CRAM",
				"[BUGS-1865] CRAM barrels render again after CRAM firing piece destroyed and repaired",
				"Fleets",
				"Fleet movement loops and fleets ordered to follow other fleets had a lot of issues- this is now all fixed",
				"Detection",
				"[BUGS-1612] smoke now only stops visual band trackers (including laser tracker) from tracking a target. It used to stop IR/sonar and radar as well.",
				"Missiles",
				"[BUGS-448] Removed a detonation clause on missile interceptors that made them quite ineffective in certain launch directions",
				"Breadboard",
				"[BUGS-1651] The breadboard can now save more components (990), and you can no longer place so many that it crashes when trying to save.",
				"Blocks",
				"[BUGS-1064] drive wheel drive controller reset forward and main axes to 1 after load- fixed now",
				"Game",
				"[BUGS-1725] projectiles now correctly shift frame with the rest of the objects in FTD",
				"UI",
				"[BUGS-1867] Tooltips for the different supply groups has been fixed",
				"Blocks",
				"[BUGS-1895] oil drill now has the same inability to work at more than a 30 degree angle that the resource gatherer block has",
				"Game",
				"[BUGS-1935] retrofitting a mothership with drones will now only update the mothership, unless all drones have been removed from the existing mothership in which case new drones will be placed. If you want to update one or two of the drones on the mothership just retrofit them individually.",
				"Game",
				"[BUGS-2075] The header file used for saves has been updated and saving should now be more robust- with 'common' corruption problems identified and displayed to the user."
			});
			// New campaign, map editor, game, APS, wheel and block features, each as its own label
			// and description pair.
			Add(ChangeType.AddNewFeature, new string[]
			{
				"Campaign",
				"The AI is better add adding reinforcing fleets into the combat",
				"Campaign",
				"The AI positions its units prior to the start of a fight",
				"Map editor",
				"There is a 'desired engagement range' value in the map editor for faction designs to control the distance they put themselves at before the start of a fight",
				"Game",
				"Clicking an enemy fleet or resource zone will bring up an information panel that contains lots of data, explanations and options",
				"Campaign",
				"Campaigns (can) now have a material cap / material replenishment system to encourage combat, and reduce 'snowballing' or 'turtling'.",
				"APS",
				"Added a four module ammo customizer",
				"Wheels",
				"Added a new track texture and a selector for which track texture you want",
				"Blocks",
				"Added a new wing material and using it for wings, ailerons and other control surfaces",
				"Campaign",
				"AI uses fuel and ammo (as well as materials) for building vehicles"
			});
			// Two pairs that alter how the fuel processor and the steam jet behave; the speed
			// limit given is descriptive text only.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Fuel processor",
				"The simple fuel processor no longer requires power use to operate",
				"Steam jet",
				"Steam jet max velocity limited to 150m/s- same as Jet"
			});
		}

		/// <summary>
		/// Sends four batches: removals, additions, alterations and fixes, each as its own Add call
		/// in that order.
		/// </summary>
		public override void Magenta()
		{
			// The blank line before the closing brace adds no element. The array still holds
			// exactly two pairs, four strings in all.
			Add(ChangeType.RemoveFeature, new string[]
			{
				"Build mode",
				"Build mode checklist is replaced by the block search tool",
				"Missiles",
				"Removed missile proximity fuse"

			});
			// Where a request tag is present it opens the description. Several Build mode pairs
			// follow one another, and each stays a separate entry with its own copy of the label.
			Add(ChangeType.AddNewFeature, new string[]
			{
				"Controls",
				"[REQ-135] Option for camera boost speed.",
				"UI",
				"New button on save vehicle UI for manually incrementing version.",
				"Build mode",
				"Block search tool in build mode inventory.",
				"Build mode",
				"[REQ-35] Area Erase in prefab mode. Remove all blocks inside the prefab capture box.",
				"Build mode",
				"[REQ-35] Block Group Erase activated with Shift-Del. Remove all blocks in the selected connected block group.",
				"Build mode",
				"[REQ-1112] Added option to disable pumps when vehicle is frozen (caps lock).",
				"Build mode",
				"[REQ-1237] Added special mimic view. Press Shift-P in build mode to cycle between special views",
				"Mimic",
				"Added button to flip mimicked object in mimic UI",
				"Power priority",
				"[REQ-14] Priority for power creators and users.",
				"Blocks",
				"[REQ-1150] Roll option for Tractor Beam.",
				"Blocks",
				"AMCC altitude brackets",
				"Blocks",
				"[REQ-1231] AMCC diameter brackets",
				"Blocks",
				"[REQ-176] A new chair that doesn't raise the height of the character."
			});
			// Alterations across localization, build mode, controls, weapons, UI, AI, steam
			// engine, blocks, breadboard, modding and game. A description may hold two sentences
			// in one string; it is still a single entry.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Localization",
				"Unicode BMP support in blocks that store text",
				"Build mode",
				"Instant fill and prefab placement in singleplayer",
				"Build mode",
				"When mirror mode is enabled, prefabs are placed on both sides of the mirror now",
				"Controls",
				"Faster camera rotation speed when time scale is low",
				"Controls",
				"The key mapper opens a dedicated popup to capture key presses now",
				"Weapons",
				"[REQ-918] It is now possible to assign multiple slots to a weapon",
				"Weapons",
				"'Firing arc restriction relative to parent' option now works correctly for simple weapons mounted on a turret",
				"UI",
				"UI font looks sharper and should work with almost all languages",
				"AI",
				"AI Naval behaviour now checks left/right firepower instead of number of weapons to determine broadside",
				"Steam engine",
				"[BUGS-459] Huge steam boiler can connect to multiple pipes now",
				"Steam engine",
				"1m steam propellers now require 1m diameter clearance instead of 3m",
				"Blocks",
				"Ducts, wings, rudders, etc. no longer block propulsion",
				"Breadboard",
				"Propulsion Main, Secondary and Tertiary now reads from Drives instead of Inputs",
				"Modding",
				"Drag clearance now uses a list. There were only two slots for that which is not enough.",
				"Game",
				"Out-of-play retrofits now works in the same way as in-play retrofits. Only unchanged blocks are kept now.",
				"Game",
				"Retrofits now keeps processed resources. It used to convert all resources to material."
			});
			// Fix entries, most with a leading tag. A few, such as the Sign Post, docked vehicle
			// and tracking UI entries, have none, which the pair layout allows.
			Add(ChangeType.FixBugs, new string[]
			{
				"Graphics",
				"Sign Post text is no longer blurry",
				"PAC",
				"[BUGS-116] PAC input port now checks returning connection correctly",
				"Laser",
				"[BUGS-162] Pulse lasers now have glow effect",
				"Laser",
				"[BUGS-1829] Fixed bug which cause connection between diagonally placed laser transceivers on nested spinblocks",
				"Laser",
				"[BUGS-1853] Simple Laser and Short Range Laser now correctly uses the color settings",
				"Laser",
				"[BUGS-1887] Fixed Short Range Lasers effect position offset",
				"Blocks",
				"[BUGS-239] Blueprint Spawner can no longer spawn tilted fortresses and floating structures.",
				"Blocks",
				"[BUGS-297] Spin block applied torque in the wrong direction. Corrected now.",
				"Blocks",
				"[BUGS-365] Permanent disconnections should no longer produce 'ghost' dead blocks which cannot be repaired",
				"Blocks",
				"[BUGS-1699] It's now possible to spread sticky foot responder options",
				"Blocks",
				"[REQ-1151] Fixed Slope Plate side drag",
				"Blocks",
				"[BUGS-2027] Fixed bug that broke connection of block groups with more than ~2500 blocks",
				"Blocks",
				"Docked vehicles can no longer use tractor beams",
				"Blocks",
				"[BUGS-2010] Simple Oil Processor no longer makes free fuel",
				"LUA",
				"[BUGS-1838] Fixed infinite thrust bug with SetFloatLogic",
				"UI",
				"Fixed tracking UI bugs",
				"UI",
				"[BUGS-2034] NaN and Infinity are no longer allowed in text boxes",
				"APS",
				"[BUGS-534] Horizontally placed AA mantlets can now aim over 45 degrees",
				"APS",
				"[BUGS-1937] It is no longer possible to fit in a clip more shells than it's capacity",
				"Missiles",
				"[BUGS-1787] Fixed missile hatch problems when launchpads with and without hatch are mixed on the same controller",
				"Missiles",
				"[BUGS-1351] Large 2x2 Hatch is now correctly aligned and animated",
				"Missiles",
				"[BUGS-2036] Missiles explosions no longer incorrectly spawn at (0, 0, 0)",
				"Build mode",
				"[BUGS-324] Changed replace command behaviour so the mirrored block is correctly removed when the new block cannot be placed",
				"Build mode",
				"[BUGS-1822] Added icon for Elevation only turret. It shows up in the middle mouse menu now",
				"Modding",
				"[BUGS-493] It is now possible to paste things copied from a different mod",
				"AI",
				"[BUGS-1794] AI Naval behaviour used to have inverted broadside. Now fixed.",
				"AI",
				"[BUGS-1851] Fixed bug which made disconnected AI cards impossible to delete",
				"Steam engine",
				"[BUGS-1929] Steam propellers work on all orientations now.",
				"Game",
				"[BUGS-466] Underwater length friction is now correctly calculated",
				"Game",
				"[BUGS-819] Fixed bug which prevents repair for some block placements",
				"Game",
				"[BUGS-1827] Retrofits no longer creates extra material"
			});
		}

		/// <summary>
		/// Holds the most batches of any method here. Every one is AlterExisting except the closing
		/// FixBugs batch. Each call gathers one subject: APS durability, APS, missiles, mixed
		/// projectile and laser entries, fuel engines, cooling, exhaust, costs, custom jets, jet
		/// durability and resources. Keeping subjects in separate calls keeps each array short.
		/// </summary>
		public override void Cyan()
		{
			// Every label here is APS durability. The descriptions give old and new health, armor
			// or cost figures as plain text.
			Add(ChangeType.AlterExisting, new string[]
			{
				"APS durability",
				"Normal barrel health from 350/m to 700/m",
				"APS durability",
				"Normal barrel armor from 15 to 25",
				"APS durability",
				"Heavy barrel armor from 25 to 40",
				"APS durability",
				"Mantlets cost 40 materials/cell occupied",
				"APS durability",
				"Armor of all mantlets increased to 40",
				"APS durability",
				"1x1 omni and elevation mantlet health up from 500 to 600",
				"APS durability",
				"AA mantlet health from 750 to 2000",
				"APS durability",
				"3m elevation mantlet health from 1500 to 3000",
				"APS durability",
				"3x3 omni mantlet health from 5000 to 9000",
				"APS durability",
				"Laser targeter and fall of shot predictor health up from 150 to 350",
				"APS durability",
				"Laser targeter and fall of shot predictor armor up from 5 to 25",
				"APS durability",
				"Railgun barrel magnet and attaching fixture health up from 300 to 600",
				"APS durability",
				"Railgun barrel magnet and attaching fixture armor up to 30"
			});
			// Mostly APS pairs plus one Projectiles pair at the end; percentages and multipliers
			// in the text are not used anywhere in this class.
			Add(ChangeType.AlterExisting, new string[]
			{
				"APS",
				"CIWS now won't try to target missiles within the minimum range",
				"APS",
				"CIWS current target gets a 100% priority bonus",
				"APS",
				"CIWS all targets get a distance-based priority bonus, goes from 0% at minimum range to 100% at 2x minimum range and above",
				"APS",
				"CIWS damage multiplier against missiles from 5x to 8x",
				"APS",
				"Flak radius multiplier up from 3x to 3.5x",
				"APS",
				"With a muzzle break absorbed recoil exerts no physical force on the firing vehicle (without it force is 25% of unmitigated recoil)",
				"APS",
				"Ejector cost from 20 to 10, durability from 150 health/7 armor to 600 health/25 armor",
				"APS",
				"Autoloader cost up by 20%",
				"APS",
				"Autoloader durability up from 80 health/block with 7 armor to 300 health/block and 20 armor",
				"APS",
				"Projectiles with a weak component(<= 0.5 health modifier) in the nose position will explode instead of ricocheting from armor",
				"Projectiles",
				"APS and CRAM projectiles now use the same detection range scaling as missiles without thrust (CRAM got a flat 4x reduction for now)"
			});
			// Missile and countermeasure balance changes. Ratios such as damage multipliers and
			// power use are text for readers, not values this class applies.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Missiles",
				"All MIRV components cost 1/5 the ammo of a normal component",
				"Missiles",
				"All MIRV components have high health, 50% of a reinforced body",
				"Missiles",
				"Missile health and interceptor damage down by 20%",
				"Missiles",
				"Interceptors now do 1.5x damage against L missiles, instead of 2x",
				"Missiles",
				"Remote guidance needs half the processing power, and costs 2x as much ammo as a standard component",
				"Missiles",
				"Harpoon winch power use down to 50% (force/power is doubled)",
				"Countermeasures",
				"Heat, radar and sonar decoy block power use down to 20%",
				"Countermeasures",
				"Sensor minimum effectiveness after scrambling is 25% at 20000 range-adjusted ECM power, instead of 10%"
			});
			// Mixed labels in one call (Projectiles, Laser and Misc), so one batch need not share
			// a single label.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Projectiles",
				"APS and CRAM projectiles now use the same detection range scaling as missiles without thrust (CRAM got a flat 4x reduction for now)",
				"Laser",
				"Laser pump power use and energy/s up from 25 to 30, cost from 50 to 60 per block",
				"Misc",
				"Alloy base health increased from 260 to 300",
				"Misc",
				"Small propeller power use from 5 to 7.5, thrust from 150 to 300"
			});
			// Formulas such as the turbocharger bonus are written inside the strings in capitals.
			// They are documentation and are not evaluated anywhere in this code, so editing them
			// changes only what is shown, not game behaviour.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Fuel engines",
				"Cylinders use 3 fuel/sec for every carburettor connection, 9 for every injector",
				"Fuel engines",
				"Every fuel burned generates 50 base power",
				"Fuel engines",
				"Every fuel burned generates 1 gas pressure",
				"Fuel engines",
				"Every fuel burned generates 2°C heat",
				"Fuel engines",
				"Each supercharger connection increases cylinder base power/fuel by 20-0 between 0-100% RPM",
				"Fuel engines",
				"Each turbocharger connection increases base PPF by 0-15 between 0-4.5 gas pressure on the turbo. BONUS = 15 * (GAS_PRESSURE / 4.5) ^ 0.4",
				"Fuel engines",
				"Heat reduces cylinder power output, from 100% at 0°C to 50% at 100°C. Cylinders still overheat at 95 and now cool down at 20 instead of 10",
				"Fuel engines",
				"Ramp mechanics removed",
				"Fuel engines",
				"UI reworked"
			});
			// Cooling rules, one pair each under a shared label. The final pair holds a formula
			// string that is text only.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Fuel engine cooling",
				"Cylinders have a natural cooling of 0.1°C/s",
				"Fuel engine cooling",
				"Every exhaust opening adds 4°C/s base cooling to the cylinder",
				"Fuel engine cooling",
				"Cylinder doesn't get cooling from exhausts that can't reach an exit",
				"Fuel engine cooling",
				"Cylinder only gets 50% cooling from exhausts that aren't externally vented",
				"Fuel engine cooling",
				"Every radiator block adds 3°C/s base cooling to the engine, split equally between all cylinders",
				"Fuel engine cooling",
				"Radiators do not reduce power/fuel now",
				"Fuel engine cooling",
				"Cooling gets stronger as temperature goes up: FINAL_COOLING = BASE_COOLING * 8 * (100 / TEMPERATURE) ^ 2"
			});
			// Exhaust rules. The last pair's label differs from the others, which shows that
			// labels within one call may vary freely.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Fuel engine exhaust",
				"Instead of the shortest path gases now go for the paths with the lowest amount of sequential turbos on them",
				"Fuel engine exhaust",
				"Gases are split evenly between branches with the same amount of turbos before the exit",
				"Fuel engine exhaust",
				"Turbochargers now use up the gas pressure to generate their PPF bonus. Extra pressure above 4.5 passes through them",
				"Fuel engine cooling",
				"Exhaust temperature: 100 + 10 * GAS_AMOUNT_LEAVING ^ 0.4"
			});
			// Cost changes written as before and after values per block or per part.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Fuel engine cost",
				"Radiator cost from 10/block to 50/block",
				"Fuel engine cost",
				"Exhaust costs from 0.25/block to 5/block",
				"Fuel engine cost",
				"Non-inline turbo cost from 5 to 10",
				"Fuel engine cost",
				"Supercharger cost from 5 to 30",
				"Fuel engine cost",
				"Engine block cost from 50 to 20",
				"Fuel engine cost",
				"Injector cost from 20 to 10"
			});
			// Custom jet rules. Several pairs hold formulas or percentages as text, and the UI
			// rework note closes the array as an ordinary pair.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Custom jets",
				"Base thrust depends on combuster count: 12000 for 12 fuel/s for a large combuster, 2000 for 2.5 fuel/s for a small one",
				"Custom jets",
				"A combuster addon is equal to 0.1 large combuster or 0.2 small one",
				"Custom jets",
				"An injector addon is equal to 0.2 large combuster or 0.4 small one",
				"Custom jets",
				"Compressors increase thrust/fuel burned: FINAL_THRUST = BASE_THRUST * COMPRESSION / (COMPRESSION + 1.5 * COMBUSTION)",
				"Custom jets",
				"A compressor addon is equal to 0.1 large compressor or 0.2 small one",
				"Custom jets",
				"Exhausts increase thrust/fuel burned by 10%",
				"Custom jets",
				"Custom jets without intakes only have 70% base efficiency. Intakes need 8 block clearance to get the full 100% base efficiency",
				"Custom jets",
				"Each air intake addon increases thrust/fuel by 2.5%. These are additive with each other, 4 addons are a 10% increase",
				"Custom jets",
				"Intake addons need 8m clearance, without that the efficiency bonus is reduced proportionally",
				"Custom jets",
				"The front face of intakes and intake addons only has 1/5 the drag",
				"Custom jets",
				"Custom jet max exhaust temperature: 200 + THRUST_OUTPUT ^ 0.67",
				"Custom jets",
				"All efficiency multipliers are multiplicative with each other",
				"Custom jets",
				"UI reworked"
			});
			// Each cost is written as two slash-separated figures before and after. The strings
			// are not split or parsed here, so the slash format is only a convention for readers.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Custom jet cost",
				"Compressor cost from 5/15 to 40/200",
				"Custom jet cost",
				"Intake cost from 5/15 to 20/100",
				"Custom jet cost",
				"Exhaust cost from 5/15 to 20/100",
				"Custom jet cost",
				"Controller cost from 5/15 to 20/100",
				"Custom jet cost",
				"Combuster cost from 5/15 to 120/800",
				"Custom jet cost",
				"Intake addon cost from 3/5 to 20/100",
				"Custom jet cost",
				"Compressor addon cost from 3/5 to 15/40",
				"Custom jet cost",
				"Combuster addon cost from 3/5 to 45/150",
				"Custom jet cost",
				"Injector addon cost from 3/5 to 100/400"
			});
			// Armor and health changes for jet parts, each a separate pair under the same label.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Jet durability",
				"Armor of all jet, ion and custom jet parts up from 5 to 25",
				"Jet durability",
				"3x3 custom jet part health up from 900 to 3500",
				"Jet durability",
				"1x1 custom jet main part health up from 100 to 400",
				"Jet durability",
				"Health for all custom jet addons up from 100 to 300"
			});
			// Resource capacity, cost and output changes, one pair per change.
			Add(ChangeType.AlterExisting, new string[]
			{
				"Resources",
				"Ammo crate capacity up from 1000/block to 1500/block",
				"Resources",
				"Battery capacity up from 10000/block to 15000/block",
				"Resources",
				"Battery cost up from 40/block to 60/block",
				"Resources",
				"Electric engine max output/block is 90",
				"Resources",
				"Catalytic cracker material use and fuel output doubled"
			});
			// The closing batch of Cyan files fixes for lasers, APS, missiles and number display.
			// Only some descriptions carry a leading tag.
			Add(ChangeType.FixBugs, new string[]
			{
				"Laser",
				"[BUGS-1494] Energy charge is now properly distributed on lasers with multiple cavity lines/coupler",
				"APS",
				"[BUGS-1480][BUGS-1501][BUGS-1553] APS shells now properly fit loaders if the customizer UI says so",
				"APS",
				"Cannons with target RPM set to a very high number still below 2400 now work at their full potential",
				"APS",
				"Smoke strength of shells is linear with smoke warhead count",
				"Missiles",
				"[BUGS-1453] Missile interceptors now filter targets based on altitude, not propulsion components",
				"Missiles",
				"[BUGS-1610] Large rail launcher ejector connection spot fixed",
				"Misc",
				"High fuel and battery capacities are not displayed in scientific notation now"
			});
		}

		/// <summary>
		/// Sends fixes first and then one added feature, in two Add calls.
		/// </summary>
		public override void Yellow()
		{
			// Lua and Breadboard fixes; each description is one string even when it covers two
			// related changes.
			Add(ChangeType.FixBugs, new string[]
			{
				"Lua",
				"[BUGS-1664] I:RequestControl and I:RequestThrustControl now check for invalid parameters",
				"Breadboard",
				"Fixed a bug that made it impossible to edit AI breadboards that didn't have an AI connection",
				"Breadboard",
				"[BUGS-842] You behaviour and maneouvre components no longer need an input to be able to read the current behaviour or maneouvre",
				"Breadboard",
				"[BUGS-875] Game no longer breaks if you remove an input from a drive module. Also made it impossible to remove an input from a drive module",
				"Breadboard",
				"[BUGS-899] Breadboard no longer breaks if you add components while the game is paused",
				"Breadboard",
				"[BUGS-1654] The breadboard drive module now correctly handles infinity and NaN inputs",
				"Breadboard",
				"[BUGS-2001] Fixed AI breadboards breaking everything in some cases when not connected to a mainframe"
			});
			// A single PID pair, again a label followed by its description.
			Add(ChangeType.AddNewFeature, new string[]
			{
				"PID",
				"Added primary drive, secondary drive and tertiary drive outputs to the general purpose PID"
			});
		}
	}
}
