/*
 * Loads one set of release notes at a time into three instance fields shared by every method here:
 * a date label, a heading and an array of note lines. Each public method assigns fresh values to
 * all three and reads none of them first. The methods are independent of one another and can be
 * called in any order; whichever ran last decides what the fields hold. Every call builds a new
 * string array from a literal instead of editing the previous one. Each note is a plain string,
 * and its category, where it has one, is a bracketed prefix inside the text.
 */
using System;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public partial class ReleaseNotesGUI : ThrowAwayGui
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is overwriting date,
		/// headingString and releaseStrings. If two loaders are called in a row, only the second
		/// one's values remain. The heading comes from the literal below and is not derived from
		/// the method's name.
		/// </summary>
		public void PAv1p93()
		{
			// The date is display text (day with an ordinal suffix, month name, year) assigned as
			// a plain string. No parsing or culture formatting happens here, so the field holds
			// exactly what is written.
			this.date = "1st April 2016";
			// Replaces the previous heading outright, with no comparison against it. The
			// lower-case first word is kept exactly as written; the first three loaders in this
			// file use this form.
			this.headingString = "alpha V1.947";
			// A new array is allocated on every call. Anything still holding the array from an
			// earlier call keeps that call's lines. Index 0 is the first entry in the literal, so
			// the written order is the array order. In the avatar entry, "\\" is a C# escape that
			// produces a single backslash character, the key that note refers to.
			this.releaseStrings = new string[]
			{
				"[Improvement] Wheels controllable by piggybacking onto water mode or air mode propulsion",
				"[Improvement] Resource zone resource growth rate is now constant again- rather than increasing when the zone is empty",
				"[Improvement] new control options added to the Automatic Control Block",
				"[Improvement] Mod support added to the game",
				"[Change] Ammo router no longer required for the Advanced Projectile System",
				"[Improvement] Stairs block added",
				"[Improvement] Rambot avatar can now cling to his vehicle (which is the default movement mode). Press \\ to change mode. Double tap space to release from vehicle",
				"[Change] Scuttlebot avatar removed from the game",
				"[Improvement] replace block now works in multiplayer",
				"[Improvement] Prefabs now work in multiplayer",
				"[Improvement] Sub object save and load now works in multiplayer",
				"[Improvement] Weapon control is better in multiplayer",
				"[Improvement] Client movement is controlled client-side in multiplayer so is lag free",
				"[Improvement] New hand holding tutorial system added to lead you through the tutorial resources available",
				"[Improvement] New sound manager system added which has nice effects and models speed of sound",
				"[Improvement] support added for land units and all terrain vehicles as forces and fleets",
				"[Improvement] Bomb Chute barrel for Cram cannon added",
				"[Improvement] Significantly increased the FPS when on the map",
				"[Bug fix] land should no longer disappear from beneath the player or vehicles",
				"[Change] the way sails are placed has changed a bit- some may well now be broken- sorry about that",
				"[Improvement] Prefabs and sub objects now stored in individual files",
				"[Change] Missile drag decreases from 100% at altitude 0m to 50% at altitude 300m and then 0% at altitude 500m. Ability to turn using fins decreases from 100% at 300m to 10% at 500m",
				"[Improvement] Projectile follow camera is now an orbital view of the projectile / missile",
				"[Change] Lasers can damage out to 10km now- not just 3km",
				"[Change] Raw resource storage containers now store 2k resource per meter cubed- not 10k",
				"[Improvement] game config sliders for resource storage and overall damage scaling",
				"[Improvement] You can pause the game at any time by pressing F11- you can still move the camera and look about",
				"[Change] vehice drag is reduced from 100% at 300m altitude to 10% at 500m altitude (where air density reaches 0)",
				"[Improvement] event outcome likelihood is now customisable in the map editor",
				"[Improvement] Resource dump levels are now controlled by the server and syncronised to the players",
				"[Improvement] Retrofitting is enabled in multiplayer games",
				"[Improvement] Resource supply distance based on the force's resource storage capacity",
				"[Improvement] There is now the option in the V menu to disable the removal of water effects due to air pumps",
				"[change] APS Autoloaders now have a bonus to reload speed for the larger variants, roughly 40% of the previous size",
				"[Improvement] Several new player skills/buffs have been added, structure inplace for more in future. Current new skills that work are Gunnery, Sea Captain, Gun smiths, Salvo Batterries, Naval engineering, Aerial engineering and Astro enginerring",
				"[Improvement] tooltips enabled for enemy vehicles in the fleet control UI.",
				"[Improvement] Close In Weapon Support (CIWS) AI weapon controller added for firing turreted APS at missiles",
				"[Improvement] Control block can now force all weapon types to fire",
				"[Improvement] LCW shots per second limit is now 40 instead of 2. Not sure why it was ever 2",
				"[Improvement] Vehicle on vehicle collision bugs ironed out",
				"[Improvement] when you give orders to your vehicles they will sort of speak back to you. There are four personalities associated with the four modes: water, air, land, all terrain.",
				"[Bug fix] bug fix regarding fog of war view distance for dead blueprints",
				"[Improvement] build bar / favourites list works in multiplayer now",
				"[Change] Missile explosive warhead damage doubled from 200 to 400 per warhead",
				"[Change] You no longer need a patrol AI card to give orders to the AI- so the card is now obsolete",
				"[Change] User interface for fleets and forces simplified and unified quite a bit",
				"[Change] you can now longer have a fleet without a flagship- one will always be assigned",
				"[Bug fix] Fleet rotation speeds now properly calculated and applied",
				"[Change] Volume used instead of block count in a number of places throughout the game now",
				"[Improvement] AI, Fleet, and Resource Zone bindings added to Lua.",
				"[Bug fix] Lua editor will now select all code when CTRL+A is pressed."
			};
		}

		/// <summary>
		/// Same three-field overwrite as every other loader. Nothing from a previous call carries
		/// over, because all three fields are assigned before the method returns and none is read
		/// first.
		/// </summary>
		public void PAv1p951()
		{
			// Free-text date, assigned verbatim like the others; nothing checks that it is later
			// than the previous loader's.
			this.date = "11th May 2016";
			// The version-like text in this heading and the digits in the method name are
			// independent literals; changing one does not change the other.
			this.headingString = "alpha V1.951";
			// The bracketed prefixes are part of each string, not a separate field. Their wording
			// and case vary from entry to entry, so they do not form a fixed set of categories.
			// Code that groups notes by exact prefix text would treat the variants as different
			// categories.
			this.releaseStrings = new string[]
			{
				"[Improvement] Nanites and Scientist fleet buffs implimented. Non-implimented buffs/skills have been marked in the Character sheet",
				"[Improvement] AI aiming prediction more precise by an order of magnitude. CIWS and long range combat should see a marked improvement",
				"[Change] Laser systems now provide double the damage at double the power cost",
				"[Improvement] Autoloaders now show multiplier for larger variants in overlay",
				"[Improvement] Several new tutorials",
				"[Improvement] Iron Cover ship test facility added to help give new players some basics of ship building",
				"[Change] Custom Jet intake add-on is now 1x1x1m instead of 3x1x1m",
				"[Improvement] New Particle Cannon weapon now added for testing purposes",
				"[Improvement] Texture upgrade (and some models) for Laser Components, Custom Jets, Drills, Strategic Antenna, Surge Protector, Scrap Smelter and Crystal Farm",
				"[Improvement] APS mantlets can be placed at any orientation and work as expected",
				"[Bug fix] EMP damage bug fix- it was chosing bad paths occasionally.",
				"[Improvment] Ships will not spawn in land garisons and land vehicles will not spawn in sea garrisons",
				"[Change] Enemys of 2 or more difficulty levels above or below the player's selected design difficulty level will no longer ever spawn.",
				"[Bug fix] Fuel is spent for out of play movement with custom Jets",
				"[Improvement] New game mode (adventure mode!) added",
				"[Improvement] Radioisotope Thermoelectric Generator added for charging batteries",
				"[Improvement] Docking on off button added to the generic force control button panel",
				"[Improvement] Wireless cameras can now aim and shoot turrets",
				"[Bug fix] Cross platform multiplayer bugs introduced in the mod support release are fixed",
				"[Chance] Oil drills no longer work underwater",
				"[Improvement] Oil drills and resource gatherers turn off when there is no storage for raw materials",
				"[Bug fix] No engine icon does not display when there is an electric engine with battery power available",
				"[Bug fix] Issues with scrolling and group selection on the map due to mouse over map icons now fixed",
				"[Change] Shortcuts to the planets added to the top of the main menu",
				"[Bug fix] Bug with sailing AI card turning into an endless 'off state' after loading fixed",
				"[Improvement] Particle Cannon tube lenses can now fire in all directions",
				"[Bug fix] Balloons more stable and will not warp you miles under glitchy circumstances",
				"[Improvement] Laser anti missile defence now has adjustable range and firing angle",
				"[Change] Lasers and bullets fired from the Cannon Anti Missile Controller can physically connect with and destroy missiles",
				"[Bug fix] Sail winch settings are syncronised in multiplayer",
				"[Bug fix] The sailing AI card roll avoidance mechanism is now working as expected",
				"[Bug fix] Sailing AI now controlling sails more sensibly"
			};
		}

		/// <summary>
		/// Assigns the fields in the order date, heading, notes. Until the last assignment runs,
		/// the fields hold this call's date and heading next to whatever notes were loaded before.
		/// </summary>
		public void PAv1p952()
		{
			// Display-only date string; the method uses no date arithmetic or formatting.
			this.date = "13th May 2016";
			// Heading literal, still with the lower-case first word used by the two loaders above.
			this.headingString = "alpha V1.952";
			// Single quotes inside a double-quoted C# literal need no escaping, so entries such as
			// the one naming the 'standard' and 'strong' gauge equations are stored exactly as
			// typed. The entry about large shells reaching higher DPS ends with a trailing space,
			// which stays part of that string and counts toward its length.
			this.releaseStrings = new string[]
			{
				"[Improvement] DWG tutorial story missions updated",
				"[Improvement] New laser cavities added which have more energy storage",
				"[Improvement] Fixes to Adventure mode spawning difficulties",
				"[Improvement] 3 new RTG parts for generating constant power for a high initial cost without the requirement for fuel",
				"[Improvement] New planet Icons in main menu for switching between planets",
				"[Improvement] Faction flags added for Glao planet",
				"[Improvement] Brawler player buff added, very useful for adventure mode",
				"[Bug fix] 2x2x2 resource containers now mirror correctly",
				"[Improvement] Fuel refineries now have several warnings when being damaged from gas build up",
				"[Improvement] Leader boards for the first 5 DWG missions which feed scores into a 'Player Score' metric... which will be used in future updates to unlock goodies.",
				"[Bug fix] Fix to the damage from particle cannon pipes that are correctly terminated",
				"[Improvement] Steel Striders Mission 1 now has a score board",
				"[Bug fix] fix regarding update to mission loadout cost between vehicle edits",
				"[Bug fix] more support for spawning land vehicles in land designers (used to spawn under the terrain level and pop up!)",
				"[Change] You cannot order a fleet into allied territory, and lose relationship when you trespass there",
				"[Improvement] RTG Generators now charge batteries out of play",
				"[Bug fix] Fixed a bug regarding the selling of raw resource containers and placing of containers as prefabs",
				"[Bug fix] LUA error reporting fixed (has been broken for a few weeks, sorry!)",
				"[Improvement] Diplomacy UI revamped a bit",
				"[Improvement] Unavailable single player game modes no longer visible",
				"[Improvement] Tactical Nuke component added for Kamikaze runs",
				"[Improvement] Engineering captain skill works on fuel engines to increase efficiency and keep heat down",
				"[Improvement] Armour smithing faction skill increases resitance to all damage types except EMP which it adds a susceptability to",
				"[Improvement] Fleet supply faction skill implemented to increase supply range of forces",
				"[Improvement] no skills adjust gravity or air density any more",
				"[Improvement] Leadership ability increases fleet speed on the map and radar view distance",
				"[Improvement] Luck can make a x4 accurate LAM shot",
				"[Improvement] Fleet move AI pathfinding for naval vessels is now better",
				"[Bug fix] rendering of big chunks of debris now fixed",
				"[Bug fix] identification of when blocks should be permanently removed is now better (no more permanent battle damage during build mode)",
				"[Improvement] Skills have been rebalanced substantially",
				"[Bug fix] engine display is now correct when using an electric engine as well",
				"[Improvement] Laser range now correctly calculated and displayed",
				"[Bug fix] APS penetration depth fuse fixed",
				"[Improvement] APS required barrel lengths for propellant burn and accuracy have been reduced and have a roll-off for high shell lengths.",
				"[Change] APS rebalanced so that cooldown scales using the 'standard' gauge equation and damage scales using the 'strong' gauge equation. Large shells should now achieve higher DPS than before and be more competative. ",
				"[Change] Effective range added for APS shells",
				"[Change] Particle cannon arms with lenses now fire 2 50% strength shots not one",
				"[Change] Jets and propellers have a 'top speed' and thrust falls off as they approach this speed",
				"[Improvement] Spares Processed added to keep your spare parts topped up",
				"[Improvement] APS shell modules have a maximum length, allowing you to use more fuses at higher gauge than previously",
				"[Improvement] Land AI card added",
				"[Improvement] you can now save your vehicle as an STL file for 3D printing. The option is in the Vehicle info UI (press V)",
				"[Improvement] Shield busting 'Disruptor Conduit' nose cone added for APS that channels EMP damage into the shield projector itself",
				"[Change] Inertial fuses now allow fragments to explode on the far side of the shield",
				"[Improvement] Low level of detail mode added for distant vehicles",
				"[Improvement] Optimisation of several slow areas of code",
				"[Change] LAMS can shoot down CRAM shells and APS shells",
				"[Change] Missile warners can detect large CRAM and APS shells",
				"[Change] Several APS blocks vertices count reduced signicantly (small fps boost)",
				"[Improvement] 3m and 6m Autoloader variants now available (with clips)",
				"[Change] A docked vehicle can no longer use repair tentacles to repair the vehicle it is docked to",
				"[Change] Munition Warners need to have a clear line of sight out of the vehicle to function",
				"[Change] Missiles have a detectable range base on the thrust their thrusters are putting out",
				"[Change] Munition warners are less effective if the vehicle is quickly rotating",
				"[Change] Code optimised for multiblock systems",
				"[Change] Warp drives added",
				"[Change] many blocks retextured",
				"[Change] Wavefront corrector component added for offensive lasers",
				"[Change] Thumper heads increase missile health by a factor of 2.5",
				"[Change] It's now the barrel not the gauge cooler that smokes in an APS system",
				"[Bug fix] CRAM shells now explode on impact with terrain",
				"[Change] SHIFT + P in build mode will show the density (mass/volume) of components",
				"[Change] Laser warner now needs a clear view out of the vehicle in order to operate- much like the munition warner does",
				"[Change] APS shell ejector added for avoiding ammo racking",
				"[Change] You can now factor shield strength rather than change it using an ACB",
				"[Change] Shield projectors cannot project through other shield projectors",
				"[Change] both reflect and disrupt shields ignore AP and instead have effectiveness proportional to shell indicent velocity",
				"[Improvement] Heavy Armour added",
				"[Change] Exhausts need a clear line of sight out of the vehicle or they lose cooling potential",
				"[Change] if a shell with no fuses ricochets it will not explode",
				"[Change] HE Missiles expoding underwater (i.e. torpedos) do significantly more damage and have larger radii",
				"[Change] Centre of mass, buoyancy and drag clearly showin in build mode",
				"[Change] vehicle temperature is now far more important for the use of IR missiles",
				"[Change] Shields and light fittings now radiate heat, as does the firing of cannon shells and missiles"
			};
		}

		/// <summary>
		/// The digits in this method's name do not match the version text in the heading it sets.
		/// Only the literal assigned below reaches headingString, so callers choose a loader by
		/// method name while users see the heading text.
		/// </summary>
		public void PAv19583()
		{
			// Verbatim date text; replaces the previous value even when a caller loads the same
			// notes twice.
			this.date = "7th August 2016";
			// From this loader to the end of the file, every heading starts with a capital letter,
			// unlike the first three.
			this.headingString = "Alpha V1.9587";
			// This list mixes the prefixes "[New Feature]", "[New feature]" and "[Addition]" with
			// the usual "[Change]" and "[Bug fix]". Under an exact, case-sensitive match these
			// count as separate categories. Entry order is kept exactly as written in the
			// initializer.
			this.releaseStrings = new string[]
			{
				"[Change] Detection equipment now available and neccessary",
				"[New Feature] Sonar Active / Passive added for detecting submarines and other ships",
				"[New Feature] Radar Active / Passive added for detecting above water targets",
				"[New Feature] Visible cameras and coincidence range finders added for detecting above water targets",
				"[New Feature] IR Cameras added for detecting above water targets",
				"[New Feature] Retroreflection sensors added for detecting targets with visible band optical systems",
				"[New Feature] Wireless snooper added for detecting systems with wireless transmission and reception",
				"[New Feature] Range finders added for tracking detected targets and delivering range estimates",
				"[Change] Natural, Metal, Oil, Scrap and Crystal have been replaced with a single Material",
				"[Change] A 'none' weapon slot has been added",
				"[Change] a simple two slot weapon system is now the default for new players- you can select which you prefer in the options menu",
				"[Bug fix] AI weapon control is no longer overrriden when you are using a UI",
				"[Change] you can begin building on a force when it is out of play by using a new button on the UI or by looking at it and pressing B",
				"[Change] You can begin building on a force or vehicle by looking at it from a distance of up to 1km, rather than 30 metres",
				"[Change] the fleet info tooltip has been revamped",
				"[Change] your player's position is clearly marked in the fleet control UI and the map UI",
				"[Addition] new exhaust pipe added",
				"[Addition] 2m and 3m beams/slopes added",
				"[New Feature] Player aiming of weapons is now far more accurate and allows pin point accuracy of all weapons under your control",
				"[New Feature] A checklist has been added to the inventory to help new players figure out what is needed",
				"[New Feature] Prefabs are now in the main inventory tabs to help players quickly assemble fuel engines (more to come)",
				"[New feature] Radar guided missiles added",
				"[Change] Passive sonar can detect sonar torpedos and LAMS can engage them",
				"[Change] Passive radar can detect radar guided missiles and LAMS can engage them",
				"[New Feature] Player item Heat Sensor now called Detection Viewer and shows all sorts of useful info",
				"[New Feature] Wedge structural blocks added",
				"[New Feature] Prefabs and SubObjects now show their individual items when placing",
				"[Change] Laser range finder tracker no longer works if the beam intersects smoke"
			};
		}

		/// <summary>
		/// Again the method name and the heading carry different version-like text; the heading
		/// shown is the one assigned below.
		/// </summary>
		public void PAv195888()
		{
			// Date literal, assigned without validation.
			this.date = "8th November 2016";
			// Heading literal; it shares no value with the method name.
			this.headingString = "Alpha V1.9596";
			// Several entries are long multi-sentence strings stored as single array elements, so
			// one element can hold several sentences. The entry about the helicopter tutorial
			// contains a non-ASCII dash. It survives only if the source file is saved and compiled
			// in an encoding that keeps that character.
			this.releaseStrings = new string[]
			{
				"[Change] Prefabs and Sub objects are all loaded in a second thread (removes the delay before accessing the inventory screen). Load is done when profile loaded. Permanent inventory prefabs also loaded in second thread.",
				"[Change] Textures are now loaded from resources to speed up game boot time. The textures the vanilla game uses are still available in the modding folders if you want to modify them and override them.",
				"[Improvement] All in all the game should now be back to booting up in about 30 seconds or less and will not pause when you access the prefab or sub object inventory tabs or when you click the multiplayer button.",
				"[Change] The naming convention for mod files has changed. They are no longer numbered (which led to a lot of annoying version control issues).",
				"[New feature] Steam cloud activated for your entire From the Depths folder. Let me know if it creates any issues.",
				"[Change] planetswapper buttons moved down 5 pixels to prevent bottom of text being cut off",
				"[Change] Tips of the day; spelling/grammar and general wording updated.",
				"[Change] 'Progress, Community and Contribute' button changed to 'Patch notes, Community and Bug reports'",
				"[Change] Whats changed bar in community section widened to cover the top evenly from left to right instead of starting in the middle and going right",
				"[Change] Options Tabs made more descriptive and rearanged to be more intuitive",
				"[Change] Qualification mode now has tooltip for what it does",
				"[Change] Vehicle select in qualification mode now has test vehicle height heading for altitude buttons",
				"[Change] New campaign options text updated",
				"[Addition] Easy, Medium, Hard, Very Hard difficulty preset buttons added.",
				"[Change] Notice that saved games are world specific on load game menu",
				"[Change] Story missions default to 'Player' tab if nothing selected (looks really odd if nothing selected)",
				"[Change] Story mission, mission select tab wider (prevent faction name text cut off)",
				"[Bug fix] Space designer platform now has required down thrusters",
				"[Change] Adventure mode spawn height 50 instead of 100 (less chance of falling into the ocean, less awkward green from no heatstone)",
				"[Change] Missile menu -left +right swapped to correct sides",
				"[Change] Simple Tutorial now has a seat bit so players dont fall out",
				"[Change] Tutorial vehicles now have seats for players to start on or spawn location lowered",
				"[Bug fix] Tutorials updated for changes in game, some derps like GP cards on card slots instead of connectors etc (heli tutorial doesnt end)",
				"[Bug fix] Heli tutorial never actually ended – fixed now",
				"[Bug fix] 1m omni mantlet texture fix",
				"[Addition] Copy/paste, copy to all Added to Missile winches, Belt Feb autoloaders, laser colorer",
				"[Change] Laser colorer secondary return updated to say if connected",
				"[Change] Laser wavefront secondary return updated",
				"[Change] Missile carry across all settings on assign. Ejection angle etc.",
				"[Change] Ammo processor sub meshes now carry with main block",
				"[Addition] new light and smoke emitter deco blocks",
				"[Change] APS trail set to diameter with a minimum of 150mm (the old default)",
				"[Change] APS ammo component spelling fixed",
				"[Improvement] APS trail shorter, wider and now scale with gauge from a minimum of 150mm (Easier to see, especially the light blue tracers)",
				"[Change] Missile trail slider in options now (this may default to zero, make sure to apply it)",
				"[Improvement] Particle effects redone for most emitter (missiles, jets,smoke etc) to not be so wasteful (and hopefully look better)",
				"[Improvement] Pulse lasers now have the full effect set and a nice fade",
				"[Change] Visible tracer color customise actually show colour in description",
				"[Change] Inventory layout for structural blocks moved around a bit slightly so blocks no longer over checklist",
				"[Change] Spawn block and Scrap/respawner block max range now 100 from 30",
				"[Improvement] Toon ramp and Outline standardised between all game materials (0.009 for components and 0.02 for structural blocks)",
				"[New feature] Steam engines added",
				"[New Feature] Active Radar Missiles are decoyed by Radar Buoys",
				"[New Feature] Active Sonar Torpedo Seekers are decoyed by Sonar Buoys",
				"[New Feature] Multithreading of many complex game calculations to improve frame rate"
			};
		}

		/// <summary>
		/// A short loader: a ten-entry array built the same way as the longer ones, overwriting the
		/// same three fields.
		/// </summary>
		public void PAv1962()
		{
			// Free-text date, stored as written.
			this.date = "18th November 2016";
			// Heading literal for this set.
			this.headingString = "Alpha V1.962";
			// The initializer alone sets the array's length (ten here). Adding or removing a note
			// is a change to the literal only, with no separate count to keep in step.
			this.releaseStrings = new string[]
			{
				"[Bug fix] Turrets rotating while game paused (key shortcut F11) fixed",
				"[Bug fix] Fixed a Multiplayer Issues that would mean all orders would go to the same AI mainframe, potentially.",
				"[Bug fix] Railgun magnet particle effect fixed",
				"[Bug fix] Steam Engine controller duplication bug fixed",
				"[Bug fix] Huge ion thruster mesh alignment fixed",
				"[Bug fix] Spelling typo fixed in local weapon controller failsafe popup",
				"[Bug fix] Laser wavefront Q menu fixed",
				"[Bug fix] Tracer turtorial repeatable for XP fixed",
				"[Improvement] Additional particle effects updated (laser hits, explosions)",
				"[Change] ERA armour if it disables a shell will stop many forms of special warheads from going off and massively reduce explosive potential."
			};
		}

		/// <summary>
		/// Same overwrite pattern. This loader's array has nine entries, and the first two have no
		/// bracketed prefix.
		/// </summary>
		public void PAv1968()
		{
			// Display-only date string.
			this.date = "24th April 2017";
			// Heading literal, assigned verbatim.
			this.headingString = "Alpha V1.968";
			// The first two lines are plain sentences with no bracketed prefix. Code that renders
			// or sorts releaseStrings cannot assume every entry starts with '['.
			this.releaseStrings = new string[]
			{
				"Content update to all multiple planets",
				"More to be released shortly- thank you for your patience",
				"[Bug fix] Multiplayer campaign time being reset on loading save fixed",
				"[Bug fix] Game paused on instance load after crash bug fixed",
				"[Bug fix] Missiles being offset occasionally on fast craft when using 'apply to all' bug fixed",
				"[Improvement] Wireless transmitter now controllable via ACB",
				"[Improvement] New models for turrets, rubber, Rams and simple weapons",
				"[Improvement] New simple laser fire sound (should help everyones eardrums)",
				"[Change] Simple weapons substantially improved. Stats for them will require testing and feedback"
			};
		}

		/// <summary>
		/// The last loader in this file. It still assigns all three fields, so after it runs the
		/// earlier loaders' notes are gone from releaseStrings.
		/// </summary>
		public void PAv197()
		{
			// Date literal, replacing whatever was loaded before.
			this.date = "3rd May 2017";
			// Heading literal, assigned as written.
			this.headingString = "Alpha V1.97";
			// The array holds exactly one entry, and that entry has no bracketed prefix.
			// releaseStrings is therefore neither null nor empty after this call, and a loop over
			// it runs once.
			this.releaseStrings = new string[]
			{
				"Changes pulled into v2.0 before general release"
			};
		}
	}
}
