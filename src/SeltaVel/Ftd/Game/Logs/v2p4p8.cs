/*
 * Declares the change-log entries for one release as data: a subclass of Adder that reports a V
 * built from 2, 4 and 8, a release DateTime, and four overridden methods named Green, Cyan, Yellow
 * and Pink. Each of those methods makes a run of base.Add calls, passing a ChangeType and a fresh
 * string array of label and description pairs. Nothing here reads the entries back. Whatever calls
 * these overrides decides when and in what order the entries reach Add.
 */
namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// Holds no fields or state of its own; everything it contributes goes through the inherited
	/// Add, one call per block of entries.
	/// </summary>
	public class v2p4p8 : SeltaVel.Core.ChangeControl.Adder
	{
		/// <summary>
		/// Builds a new V from the literals 2, 4 and 8 on every read instead of caching one, so two
		/// reads give equal arguments but separate instances.
		/// </summary>
		public override SeltaVel.Core.ChangeControl.V Version
		{
			get
			{
				return new SeltaVel.Core.ChangeControl.V(2, 4, 8);
			}
		}

		/// <summary>
		/// Builds the DateTime from year, month and day only, so the value is at midnight with
		/// DateTimeKind.Unspecified; a new value is made on each read.
		/// </summary>
		public override System.DateTime ReleaseDate
		{
			get
			{
				return new System.DateTime(2019, 8, 9);
			}
		}

		/// <summary>
		/// Makes twenty base.Add calls from top to bottom, switching among ChangeType.Green, Add
		/// and Change from block to block instead of grouping by type. Add receives the blocks in
		/// exactly the order they appear here, so moving a block changes where it lands in that
		/// sequence.
		/// </summary>
		public override void Green()
		{
			// The array is a flat list read as pairs: a short label at each even index (0, 2, 4,
			// ...) and its description at the next odd index. This one holds 13 pairs, 26 strings.
			// Inserting or removing a single string shifts every later label into a description
			// slot.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"VideoBlock",
				"The camera view shouldn't make the whole game to flicker [BUGS-1084]",
				"Propulsion",
				"Propulsion controlled by general purpose PIDs or (AI)breadboards now works correctly again [BUGS-1001], [BUGS-995]",
				"PAC",
				"Fixed PAC missing some blocks if there are more than 20 in a row [BUGS-925]",
				"Shells",
				"Fixed shells missing approximately one block out of 10",
				"Build",
				"The mirror plane marker isn't shrinked with the blocks anymore [BUGS-916]",
				"Blocks",
				"The 'Spread to' feature now copy all the data of the block, not only the data of current UI panel [BUGS-840]",
				"CRAM",
				"The automatic auto-loader can no longer have 4 connections, and it also visually auto-rotate in order to be correctly placed [BUGS-730]",
				"Shells",
				"Proximity fuse will not damage/destroy the shield projector anymore when hitting a shield [BUGS-461]",
				"ACB",
				"Arrows added to the complex control action [BUGS-857]",
				"Skills",
				"Debug explosion skill fixed (be careful, large explosions can hurt very badly)",
				"Boilers",
				"Pipes must now be correctly oriented to connect to a boiler [BUGS-883]",
				"Chairs",
				"Main chair feature now working [BUGS-1096]"
			});
			// Two pairs sharing the label "ACB"; repeated labels within one array are written out
			// in full rather than grouped.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"ACB",
				"Fortresses can now be controlled using ACBs",
				"ACB",
				"Missile hatches can now be forced open using ACBs"
			});
			// Another ChangeType.Green block after the Add block above, so entries of one type are
			// split across several calls in this method.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"VideoBlock",
				"No more problem when using an ACB to control it",
				"Holograms",
				"No more problem when setting the 'lock to image ratio' toggle with no image",
				"Holograms",
				"The holograms and texts will not disappear anymore when behind glass blocks [BUGS-95]"
			});
			// One pair, so the array has exactly two strings: the label at index 0 and the
			// description at index 1.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Holograms",
				"Color customization for holograms and texts"
			});
			// The first ChangeType.Change call in this method, with a single pair.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Holograms",
				"Switched to new UI"
			});
			// Three pairs, labelled "UI", "Shields" and "VideoBlocks".
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"UI",
				"The UIs are now displaying the correct number of digits [BUGS-1099]",
				"Shields",
				"The shield's alpha is now processed correctly [BUGS-991]",
				"VideoBlocks",
				"The Video Screens now have a name by default so the Video Controller list doesn't appear empty [BUGS-1120]"
			});
			// Five pairs. Bracketed tags inside descriptions are ordinary characters in the
			// string; nothing in this class parses or checks them.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"UI",
				"The UIs are now displaying the correct number of digits [BUGS-1099]",
				"Shields",
				"The shield's alpha is now processed correctly [BUGS-991]",
				"VideoBlocks",
				"The Video Screens now have a name by default so the Video Controller list doesn't appear empty [BUGS-1120]",
				"UI",
				"The red channel of the color with shininess pickup is now working well with the mouse-wheel [BUGS-601]",
				"UI",
				"The ACB Controller UI now works fine when modifying the name of a button which is not the first one [BUGS-1111]"
			});
			// A single-pair ChangeType.Add block between two Green blocks.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Missiles",
				"The the point that TPG or APN wants to aim for is now also displayed if the AI path view is enabled"
			});
			// A one-pair block; the label "Tooltips" is not used anywhere else in this class.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Tooltips",
				"Various laser tooltips updated"
			});
			// Four pairs, three of them labelled "ACB".
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"ACB",
				"Setting AI behaviours now works fine [BUGS-1131]",
				"Laser",
				"Lasers are now aiming better at very long distances [BUGS-1131]",
				"ACB",
				"Propulsion powerscale can now be negative [BUGS-867]",
				"ACB",
				"It is now possible to set the warp drives resting charge using an ACB [BUGS-1124]"
			});
			// Four pairs. The "Missiles" description is one long literal with embedded
			// parentheses; it stays a single array element however long it gets.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Propulsion",
				"Fixed a bug that caused propulsion requests to not be executed [BUGS-1001] [BUGS-995]",
				"APS",
				"APS recoil absorbers tooltip connection fixed [BUGS-1156]",
				"Missiles",
				"Required accuracy can now be enabled/disabled for missile controllers on the hull, the default status is disabled (when not on the hull, then it will always been activated) [BUGS-788]",
				"APS",
				"APS barrels now extends correctly after having fired [BUGS-1141]"
			});
			// The "Explosions" description contains forward slashes and angle-bracket placeholders
			// as plain text. Forward slashes need no escaping in a regular C# string.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Lua",
				"Fixed NullReferenceException when trying to get the fleet info while a ship in the fleet was being scrapped",
				"Airpumps",
				"Opening or closing a door will now update the airpumps correctly [BUGS-799]",
				"Explosions",
				"The default value for the air bleeding power is now fixed to '0.35', the '/Users/<Windows Username>/From The Depths/Player Profiles/<FtD Username>/profile/profile.ExplosionBalancing' file will be overwritten in order to reflect the correct default values (the automatic overwriting will be removed after a few weeks) [BUGS-1140]",
				"Pistons",
				"Color will now be applied correctly to pistons when placed or loaded [BUGS-1176]"
			});
			// One pair; the Add blocks at this point and just below each carry a single pair.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Holograms",
				"It is now possible to hide the hologram projector block"
			});
			// Single-pair ChangeType.Add block labelled "Weapons".
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Weapons",
				"Extended simple weapons are now implemented, they can have more animations and options than the basic simple weapons"
			});
			// The longest Green block in this method, with 12 pairs. Labels such as "Holograms"
			// and "Weapons" repeat inside it.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Weapons",
				"New simple weapons now correctly controlled by the AI [BUGS-1204]",
				"Audio",
				"Steam crank noises and Custom Jet noises now slow down with time [BUGS-1182]",
				"APS",
				"Ammo customizers parameters can now be saved with the value 0 even if their default value is not 0 [BUGS-1177]",
				"ACB",
				"ACB not always responding to AI propulsion commands [BUGS-1295]",
				"Power",
				"Power is not fluctuating erratically anymore [BUGS-1297]",
				"Holograms",
				"The text of the holograms can now change its color using RichText (note that mixing RichText color and the coloring option may lead to strange results) [BUGS-1280]",
				"Holograms",
				"No more crash when loading an hologram with locked ratio and an image coming from the Internet [BUGS-1220]",
				"Holograms",
				"The lighting effect on the images can now be set from 0% to 100% [BUGS-1296]",
				"Blocks",
				"Copy/Paste on some blocks (mainframes, breadboards, ACB controllers, etc.) could break the blueprint [BUGS-1278]",
				"Weapons",
				"Simple weapons can now be fired using ACB even if the player is not aiming in the correct direction",
				"Weapons",
				"Fixed potential crash in simple weapons"
			});
			// In the "Bugs" description each doubled backslash is a C# escape that stores one
			// backslash. Turning this into a verbatim @ string would need each pair halved to a
			// single backslash.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Weapons",
				"Extended simple weapons code can now use APS shells (new simple weapons will be added over time)",
				"Bugs",
				"When clicking on 'Report bug' in the 'Community' tab of the main menu, a zip file containing the relevant logs will be created in the '\\From The Depths\\Logs\\' directory, near the FtD profiles",
				"Weapons",
				"Extended simple weapons can now have custom idle azimuth and elevation [REQ-769]"
			});
			// The last call in Green, with three ChangeType.Change pairs.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Mimics",
				"Mimics can now be projected up to 10m",
				"Simple weapons",
				"The new simple weapons can now be controlled by an AMCC (without a turret) and hit missiles",
				"Detection",
				"The railings are no longer blocking detection (in the modding UI, any block can now be configured to let visible, IR, radar and/or sonar detection go through it) [REQ-656]"
			});
		}

		/// <summary>
		/// Makes eleven base.Add calls. Several descriptions hold formulas together with worked
		/// figures, so a figure that is edited has to stay consistent with its formula.
		/// </summary>
		public override void Cyan()
		{
			// Five "Laser" pairs describing new options and a new block.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Laser",
				"New targeting option for aimpoint selection card: prefer blocks above water",
				"Laser",
				"Armored focusing and steering optics added: 600 HP, 20 armor, 100 materials and 80 weight",
				"Laser",
				"Output regulator slider: reduces base energy discharge rate of cavities, between 0.1%-20%/second (mostly useful for big pulsed LAMS systems)",
				"Laser",
				"Output regulator slider: minimum shot energy, laser won't fire until the energy given to the next shot reaches this value",
				"Laser",
				"Output regulator slider: burst size, if energy of a shot gets below the minimum it won't shoot again until total cavity energy reaches this %"
			});
			// Eight "Laser" pairs of stat changes.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Laser",
				"Laser pump base energy/second is now 25, power cost 50",
				"Laser",
				"Laser cavity sizes are now 100/400/4000",
				"Laser",
				"Base laser cavity price is now 30",
				"Laser",
				"0Q laser damage/energy up from 0.5 to 0.75 (pulsed is 1)",
				"Laser",
				"0Q laser now has 150% AP, compared to pulsed(down from 200%)",
				"Laser",
				"Focusing optics have better damage falloff reduction (10 of them do ~85% damage at 1000m, up from ~78%)",
				"Laser",
				"Armor for focusing/steering optics increased from 8 to 10",
				"Laser",
				"Simple laser damage/second down from 1600 to 1000, AP down from 10 to 8"
			});
			// The examples in this block follow from the stated formula, AP kept = 300 / cube root
			// of smoke strength, in percent. One dispenser smoke has strength 1000, cube root 10,
			// giving 30%. Three smokes sum to 3000, cube root about 14.42, giving about 20.8%. A
			// strength-1 shield counts as 175, cube root about 5.59, giving about 53.6%. The
			// examples text ends with a trailing comma and space, which are kept as part of the
			// string.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Laser AP",
				"Smoke now reduces laser AP, instead of damage",
				"Laser AP",
				"Smoke clouds have a strength value: 1000 for dispenser, 100/600 for 200mm/500mm APS warhead",
				"Laser AP",
				"Smoke reduces laser AP to: 300 / (SMOKE_STRENGTH^1/3) % of the original (in other words reduction is proportional to density)",
				"Laser AP",
				"Multiple smoke layers use the sum of their strengths to determine their AP reduction",
				"Laser AP",
				"Laser shield is now the equivalent of a smoke with SHIELD_STRENGTH * 175 strength. Still only the strongest shield counts",
				"Laser AP",
				"AP modifier examples: 1 smoke 30%, 3 smokes 20.8%, STR 1 shield 53.6%, STR 10 shield 24.89%, ",
				"Laser AP",
				"Smokes with a combined strength over 400 block laser missiles guidance and visual/laser detection equipment",
				"Laser AP",
				"Frequency doubler cost up from 200 to 250",
				"Laser AP",
				"Wavefront coder removed",
				"Laser AP",
				"Pulsed shots use all doublers with the same Q switch count as the beam. If multiple Q switch configs fire in the same frame their pump and doubler counts are summed to determine AP."
			});
			// The last pair's figure comes from the smoke rule in the block above: one layer keeps
			// 30% AP, so inaccuracy = 3 × (1 / 0.3 − 1) = 3 × 2.33, which is about 7 m, as the
			// text states.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Missiles",
				"Turning rate increased by 50% across the board",
				"Missiles",
				"Fuel tanks hold 25% more fuel",
				"Missiles",
				"All damage cut to 75%",
				"Missiles",
				"Short range thruster now has the same efficiency as variable, 1 thrust for 1 fuel",
				"Missiles",
				"Single pixel IR seeker angle down from 35° to 30°, still can't use signal processor and has half the signal strength threshold",
				"Missiles",
				"Target priority modifier at an angle now scales with the the maximum angle of the guidance component.",
				"Missiles",
				"Smoke now adds and error to laser designator receiver missiles, instead of blocking completely. Missile lasers locked through smoke are yellow.",
				"Missiles",
				"Laser designator receiver inaccuracy: 3 x (1 / LASER_AP_REDUCTION - 1). That's 7m for a single layer of smoke."
			});
			// Five "Missile decoys" pairs, each giving percentage ranges inside the text.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Missile decoys",
				"Flare and sonar/radar target simulator signal strength up to 250%",
				"Missile decoys",
				"Radar/IR/torpedo guidance now tries to recognize missile decoys, randomly reducing their signal strength to 10-100% (rolled when fired)",
				"Missile decoys",
				"Signal processor component improves the decoy recognition of guidance, reducing remaining decoy signal strength to 25/20/15% (S/M/L)",
				"Missile decoys",
				"Single pixel IR seeker reduces decoy missile signal strength to 15-30%, instead of 10-100",
				"Missile decoys",
				"Remote guidance error added by signal jammer down to 75%"
			});
			// 16 pairs, all labelled "Simple AI", making 32 strings. The last five are short names
			// for cards and carry no further detail.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Simple AI",
				"Automatic propulsion setup: newly placed thrusters/control surfaces use all possible presets based on their position/orientation(from pusher, turner, pitcher, roller)",
				"Simple AI",
				"New configuration buttons on AI mainframe basic tab: Basic configuration, Add differential yaw, Remove hover control, Remove strafe control",
				"Simple AI",
				"New configuration buttons on AI mainframe basic tab: Remove pitch control, Remove roll control",
				"Simple AI",
				"Add differential yaw: sets 50% turn left-right preset on all forward/backwards propulsion blocks left-right of the CoM",
				"Simple AI",
				"New air block: Universal flight surface. Control surface that gets automatically configured. Old ones do not use the auto configuration",
				"Simple AI",
				"Point at and maintain distance behavior extended: left-right evasion, altitude absolute or relative to target, pitch limit",
				"Simple AI",
				"New behavior: circle at distance. Circles the enemy, can rolls to match its elevation, can use up-down evasion, set specific sides and max approach angle",
				"Simple AI",
				"New behavior: bombing run. Lines up attack runs and pitches to the target on the last leg",
				"Simple AI",
				"New manoeuvre: hover movement. Uses up-down thrusters to control altitude. Parks at waypoints out of combat",
				"Simple AI",
				"New manoeuvre: airplane movement. Can use pitch to control altitude and roll into turns. Reduces thrust and circles the waypoint when idle.",
				"Simple AI",
				"New simple AI cards that automatically configure a behavior and manoeuvre",
				"Simple AI",
				"Frontal hovercraft AI",
				"Simple AI",
				"Circling hovercraft AI",
				"Simple AI",
				"Bombing run hovercraft AI",
				"Simple AI",
				"Circling airplane AI",
				"Simple AI",
				"Bombing run airplane AI"
			});
			// Three Green pairs following the large Add block, all under the same "Simple AI"
			// label.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Simple AI",
				"Fixed propulsion on older craft being automatically migrated to the new default setup, making some of them unstable",
				"Simple AI",
				"Reverted change that caused PID on older craft having the new default values, making some of them unstable",
				"Simple AI",
				"Bombing run pitch not working in some cases fixed"
			});
			// Two "Simple AI" pairs of type Change.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Simple AI",
				"Airplane manoeuvre banking turns enabled",
				"Simple AI",
				"AI inventory page reorganized"
			});
			// Six "LAMS/Projectiles" pairs of balance changes.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"LAMS/Projectiles",
				"CIWS got a damage multiplier against missiles, 8x for all payloads",
				"LAMS/Projectiles",
				"Flak base damage is now 30% of HE",
				"LAMS/Projectiles",
				"Minimum detection range on missiles increased by 25%",
				"LAMS/Projectiles",
				"Missile body health modifier down from 200% to 150%, missile component base health up from 300 to 2000",
				"LAMS/Projectiles",
				"Missile S interceptor range from 15m to 30m",
				"LAMS/Projectiles",
				"Missile interceptor base is now 6250/12500/25000"
			});
			// The speed multiplier in the fourth pair checks out: at 140 m/s the speed over 20 is
			// 120, and 40 / (40 + 120) = 0.25, matching the 25% stated. The "gor" typo in the
			// third description is part of the stored string.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Smoke",
				"Smoke from dispensers now follows the dispenser, cost fuel to maintain every second it's active",
				"Smoke",
				"Smoke dispensers got a slider for fuel use. Possible values are in the 1-100 range, defaults to 2.5",
				"Smoke",
				"Smoke dispensers gor a slider for smoke duration/warning. Possible values are 10-100 sec, defaults to 40",
				"Smoke",
				"Smoke strength is reduced over 20 m/s. Multiplier is 40 / (40 + SPEED_OVER_20), that means 25% strength at 140 m/s",
				"Smoke",
				"1 fuel/sec gives 200 smoke strength"
			});
			// Two "Missiles" pairs describing new parameters.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Missiles",
				"One turn component now has a delay parameter",
				"Missiles",
				"Missiles now have a 'Thrust before lock' parameter, reduces thrust from everything but SR thruster to a given % before the first lock is achieved"
			});
			// Nine "APS firepower helper" pairs. The last one defines total firepower as sustained
			// firerate multiplied by shell relative power, both of which are described in the
			// pairs before it.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"APS firepower helper",
				"APS tooltips now show various useful stats if a shell is loaded (assumes all shells are the same, and that clips are always full)",
				"APS firepower helper",
				"Cooler RPM limit: maximum firerate supported by coolers",
				"APS firepower helper",
				"Intake RPM limit: maximum firerate supported by ammo intakes",
				"APS firepower helper",
				"Autoloader RPM limit: maximum firerate supported by autoloaders",
				"APS firepower helper",
				"Sustained firerate: final firerate that also checks intake count on each individual loader",
				"APS firepower helper",
				"Ammo cost/second",
				"APS firepower helper",
				"Rail charge/second, sustained rail energy/shot",
				"APS firepower helper",
				"Shell relative power: the shell is equivalent to roughly this many small missile warheads",
				"APS firepower helper",
				"Total firepower: sustained firerate * shell power, can be directly compared to the firepower displayed in missiles editor"
			});
		}

		/// <summary>
		/// Makes three base.Add calls of types Green, Green and Add.
		/// </summary>
		public override void Yellow()
		{
			// Two "Breadboard" pairs.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Breadboard",
				"Fixed the 'and', 'or' and '!' operators not working correctly",
				"Breadboard",
				"Fixed not being able to add more outputs to a component if it has many inputs"
			});
			// One pair whose description is two sentences in a single string element.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Projectiles",
				"Projectiles now correctly hit (or not hit) moving vehicles. Ricochets against moving vehicles now also take the velocity of the vehicles into account."
			});
			// One Add pair. Typos in the description are stored exactly as written.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Breadboard",
				"Added the 'output' function to the maths evaluator that gets last frames output. If you can't wait for proper memeory components, you use this to make your own in the meantime."
			});
		}

		/// <summary>
		/// Makes three base.Add calls, in the order Green, Change, Add.
		/// </summary>
		public override void Pink()
		{
			// Six pairs. Here the bracketed tags come at the start of some descriptions instead of
			// the end; they are plain text either way.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"UI",
				"It's no longer possible to accidentally interact with the main menu before the screen has fully faded in",
				"STL",
				"The STL exporter is now fixed. It exports 3D models of your vehicles which can be loaded into other modelling applications or 3D printed. It's accessible in the Construct Info UI (press V on a vehicle)",
				"TextBlock",
				"The text block allowed 512 characters but actually could only save 255. Two more 255 text slots have been added to the block to fix this issue.",
				"Map",
				"[BUGS-1135] fleet and force commands can now be ordered to locations shared by map area names and scrap symbols (again).",
				"Map Editor",
				"[BUGS-1114] Fixed an issue with the terrain editing brushes",
				"UI",
				"[BUGS-1136] Favourite design descriptions now save after you edit them"
			});
			// One "Community" pair of type Change.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Community",
				"We've added in a live feed of information / annoucements and bug alerts into the main menu"
			});
			// Four Add pairs. The "Avatar" description is a long single element that includes key
			// names.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Building",
				"The ability to mirror the placement of a prefab has been added. When a mirror is active only the mirrored prefab will be created. Remove the mirror to create the unmirrored version.",
				"Avatar",
				"A cinematic camera option has been added. Press SHIFT + CAPSLOCK by default to access this. It follows the shell / missile or vehicle you are looking at. Mouse wheel or [ ] brackets zoom in and out in this view. It only works when not in first person view, at the moment.",
				"APS",
				"Added more feedback from the ammo intakes to help diagnose why shells cannot load (low ammo, shell invalid, etc).",
				"UI",
				"[FTD-37] tidied up the AI mode selection options so that patrol and fleet move is not shown for AIs without a manoeuvre card."
			});
		}
	}
}
