/*
 * Supplies the text for a series of release notes, one build per public method. Each method
 * overwrites three instance fields of ReleaseNotesGUI with literals: a date string, a heading and
 * a newly allocated array of note lines. None of the methods reads those fields or calls another,
 * so they can run in any order, and the last one called decides what the fields hold. Nothing here
 * picks which method runs or displays the text. Because each call assigns a fresh array, an array
 * reference taken from an earlier call keeps its old contents.
 */
using System;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public partial class ReleaseNotesGUI : ThrowAwayGui
	{
		/// <summary>
		/// Fills the note fields for the heading Pre-alpha V1.25. The method name's suffix tracks
		/// the heading number, with p in the place of the decimal point. So 1p25 pairs with V1.25,
		/// and the next method, PAv1p26, pairs with V1.26.
		/// </summary>
		public void PAv1p25()
		{
			// The date is stored exactly as typed. Nothing in this class parses, validates or
			// sorts by it, so its wording is entirely up to this literal.
			this.date = "23rd March 2014";
			// The heading is independent of the method name. Renaming the method leaves
			// headingString unchanged, and editing this literal does not change which method sets
			// it.
			this.headingString = "Pre-alpha V1.25";
			// A new array replaces the field's previous reference on every call, so repeated calls
			// never add to the list. The order of the initializer is the order of the notes.
			// Inside a literal, the sequence \" gives a plain double quote, as in the entry that
			// quotes own them.
			this.releaseStrings = new string[]
			{
				"Buoyancy calc for large vehicles : not enough buoyancy and sinks at back left",
				"Repair tentacle reluctance to fix your vehicles unless you, or an AI mainframe \"own them\" by being near/ attached to them... now fixed",
				"Vehicles firing at one another when on the same team... now fixed",
				"Respawner doesnt recognise your vehicles unless you are close... now fixed",
				"Huge jet is now more powerful than jet",
				"Projectiles now encorporate the speed of the firing platform",
				"Centre of mass jump and physics messed up when blocks placed in quick succession",
				"AI local weapon controller now fires at vehicles moving at > 50 metres per second",
				"Missiles should now always explode on impact",
				"Target prioritisation card saves config",
				"360 turret added",
				"360 azimuth only turret added",
				"2 story missions added",
				"Single player campaign progressed (enemy fleets)",
				"Fortress AI added (simply moves to resource zone)",
				"Some blocks cost balanced"
			};
		}

		/// <summary>
		/// Like every method in this set, it overwrites all three fields instead of merging. After
		/// it runs, nothing from the V1.25 notes remains in date, headingString or releaseStrings.
		/// </summary>
		public void PAv1p26()
		{
			this.date = "29th March 2014";
			this.headingString = "Pre-alpha V1.26";
			// Parentheses, ellipses and exclamation marks in these entries are ordinary
			// characters. Only the backslash escape has a special meaning to the compiler inside a
			// C# string literal.
			this.releaseStrings = new string[]
			{
				"360 turret (both variants) will no longer crash when you try to open the detailed control GUI (hold Q)",
				"Spin blocks will be under much tighter control at high speed with high mass",
				"spin blocks and turrets will have much lower friction to the main vehicle (great for large turrets on the deck)",
				"Resource cost calculated including turrets/spin blocks throughout the game (not just in-game)",
				"Map has buttons to move from area to area without having to return to the area map (good for keeping an eye on those pesky fleets)",
				"Huge jet has the correct power consumption",
				"The noise for block removed has been added back in (dont know where it went in the first place!)",
				"It should no longer be possible during a lag spike on a huge vehicle to end up missing a block whilst holding down the mouse button in build mode.",
				"Repairing should now be bug free",
				"Spawner and respawner hold static for long periods of time",
				"More fixes to the determination of team (should fix repair bugs and most resource gathering bugs)",
				"Origin block functional again for loading constructables as damage"
			};
		}

		/// <summary>
		/// Sets the notes for V1.27, a fifteen-entry array. The initializer alone sets the array's
		/// length, so adding or removing a line needs no size change anywhere in the method.
		/// </summary>
		public void PAv1p27()
		{
			this.date = "9th April 2014";
			this.headingString = "Pre-alpha V1.27";
			// Commas separate the elements and the last one has none. C# does not join adjacent
			// string literals, so a missing comma between two lines fails to compile instead of
			// merging them into one note.
			this.releaseStrings = new string[]
			{
				"Enemy fortress moved to a new location within the board section",
				"You can select where you spawn your forces when attacking enemies",
				"You can select which vehicle you spawn into",
				"You can select altitudes",
				"Shield projector is operational with a limited number of modes",
				"Sign post load when saved dead bug has been fixed",
				"Duplicate heart stone placement in mirror mode stopped",
				"selection of the spin block or turret blocks of the parent constructable has been stopped (using R)",
				"Some invisible colliders were being left behind, all should now be removed",
				"Leaving a board section during a fight with a fleet can cause the loss of board sections and/or vehicles",
				"Spin blocks speed limit removed, torque problems should be reduced",
				"There is a marker on the HUD for friendly and enemy forces, as well as a compass",
				"You can now remove heart stones",
				"fixed drag calculation bug for smaller lightweight vehicles that float high",
				"Tutorials tidied up so that text is always present"
			};
		}

		/// <summary>
		/// Sets the notes for V1.28. Key names in the entries, such as LEFT ALT and TGYHUJIK, are
		/// plain text. This code does not read them from any input binding, so remapping keys
		/// elsewhere leaves these lines unchanged.
		/// </summary>
		public void PAv1p28()
		{
			this.date = "18th April 2014";
			this.headingString = "Pre-alpha V1.28";
			// C# also accepts a trailing comma after the final element. To append a note at the
			// end, add a comma after the current last literal, then the new one.
			this.releaseStrings = new string[]
			{
				"Missiles wont collide and damage the launcher before the warheads arm",
				"Turrets will face the correct directions when placed on front,back,left and right vertical walls.",
				"Player camera can be moved downwards using LEFT ALT",
				"Shield configuration can be \"copied and pasted\"",
				"Shield configuration is rounded to units of 0.2 (metres, usually)",
				"Option to invert mouse Y axis added",
				"Attach foot key (backslash) can be modified now",
				"All vehicle controls (TGYHUJIK) can be modified now",
				"Vehicle resource cost is correctly saved now (turrets were occasionally not counted)",
				"Lasers go through shields",
				"Player doesnt hover on top of shields",
				"in build mode interaction is governed by the selected block, not line of sight",
				"Weapon slot not changed when accessing \"long press interaction\" on weapons",
				"turrets can have their control forces changed (spring, damper, maximum force) to suit your control desires",
				"Strategic GUI can be used to set a priority target for AI",
				"Strategic GUI can be used to set move orders for planes",
				"Strategic GUI can be used to set move orders for ships",
				"Plane AI updated- should be more robust",
				"Small repair bug fixed when starting repairs on a newly spawned blueprint",
				"Grenade launcher has been added",
				"Naval AI improvements",
				"Collider placement efficiency improved when building",
				"When a skill is locked it is removed from the toolbar",
				"Tracker disables when not in use",
				"vehicle size accurately calculated",
				"Terrain segments are endlessly spawned as you move around- unless you go off the edge of the \"world map\" allowing pathfinding for AI",
				"Forces that depend on altitude do so using vehicle altitude, to avoid high altitude planes always pointing their nose up"
			};
		}

		/// <summary>
		/// Sets the notes for V1.29 with a four-entry array. A short list goes through the same
		/// assignment path as a long one; no count or minimum is checked.
		/// </summary>
		public void PAv1p29()
		{
			this.date = "19th April 2014";
			this.headingString = "Pre-alpha V1.29";
			// An empty initializer would still produce a zero-length array, not null. Anything
			// enumerating releaseStrings would then see no notes rather than fail.
			this.releaseStrings = new string[]
			{
				"Grenade launcher no longer makes fire noise when equipped",
				"Turrets save both their control options and their fire restrictions (bug introduced in 1.28)",
				"Simple Seeking missile launcher no longer targets own platform",
				"Light block added- an ethereal building block"
			};
		}

		/// <summary>
		/// Sets the notes for V1.30. The three assignments do not read one another, so reordering
		/// them inside the method leaves the final state unchanged.
		/// </summary>
		public void PAv1p30()
		{
			this.date = "20th April 2014";
			this.headingString = "Pre-alpha V1.30";
			// The entry that mentions v1p29 is only text. It has no link to the PAv1p29 method and
			// does not cause that method to run.
			this.releaseStrings = new string[]
			{
				"Proximity fuse wont explode on shield",
				"Grenade launcher cannot be fired before the reload has completed",
				"NotifySaved of damaged blocks is now possible (bug introduced in v1p29)",
				"View distance and water has been extended",
				"World flipped so travelling north in game moves you northwards on the map",
				"Resource gatherer computation sped up",
				"Terrain spawned around the camera"
			};
		}

		/// <summary>
		/// Sets the notes for V1.31. A caller that needs several builds' notes at once must copy
		/// each result out before calling the next method. Each call repoints all three fields, and
		/// the next call drops those references from the fields.
		/// </summary>
		public void PAv1p31()
		{
			this.date = "23rd April 2014";
			this.headingString = "Pre-alpha V1.31";
			// Each literal is one note, whatever its length or punctuation. Nothing splits an
			// entry further or trims it, so leading or trailing spaces inside the quotes would be
			// kept.
			this.releaseStrings = new string[]
			{
				"Customisable color schemes for vehicles introduced.",
				"Spray can for coloring (as well as coloring during building",
				"All weapons turrets can copy and paste their configuration to a \"clipboard\"",
				"Strategic mode the remote camera is now completely remote from the player",
				"Enemy fortresses can now be permanently defeated",
				"Damage is saved and loaded in campaign",
				"Turret control code tightened up",
				"\"N\" now toggles (on AND off) the strategic mode",
				"Barrel animated when firing"
			};
		}

		/// <summary>
		/// Sets the notes for V1.32. The heading still carries the Pre-alpha label used from V1.25
		/// on; the stage wording exists only in this string and is not derived from anything.
		/// </summary>
		public void PAv1p32()
		{
			this.date = "27rd April 2014";
			this.headingString = "Pre-alpha V1.32";
			// The quoted words required accuracy and F use the \" escape. Removing a backslash
			// would end the literal early and break compilation of the whole initializer.
			this.releaseStrings = new string[]
			{
				"Missiles on turrets wont launch until facing the correct way. They use the \"required accuracy\" attribute.",
				"All blocks can be placed upside-down by holding \"F\"",
				"Races can be activated in the vehicle deisnger",
				"Sloped blocks can be placed, as well as a variety of other types of building block",
				"The unused colors are set to null, rather than blue",
				"Mirror mode mirros the rotation as well as the position",
				"G can be pressed in build more to fix the placement rotation",
				"Air pump only updated when neccessary (less lag after block placing)",
				"Efficiency improvements and memory use reduction",
				"\"fast repairers\" can replace \"slow repairers\" on repair jobs",
				"Build mode HUD updated to display commands",
				"Repair status displayed- red is unrepairable, blue is repairable, green is assigned for repair"
			};
		}

		/// <summary>
		/// Sets the notes for V1.33 with fourteen entries. Like the others, it takes no parameters
		/// and returns nothing, so its only effect is the three field writes.
		/// </summary>
		public void PAv1p33()
		{
			this.date = "1st May 2014";
			this.headingString = "Pre-alpha V1.33";
			// The first entries quote mode and tab names with escaped quotes. These stay part of
			// the text and do not refer to any identifier in the code.
			this.releaseStrings = new string[]
			{
				"Bug with placement of long blocks over the top of other blocks in \"shift to replace mode\" has been fixed",
				"Bug with turret not updating colors of ship fixed",
				"Bug with inventory not displaying after selecting the color replace tool when on the \"variants\" tab fixed",
				"Color replace marker now moves after changing the color",
				"Mirroring left and right corners now works",
				"You can see space when you go high enough",
				"Terrains can form much larger islands",
				"Battle map size has been increased by a factor of 2",
				"You can go into space and gravity will be cancelled",
				"Bullets no longer use raycasts- more efficient but perhaps less accurate",
				"Teleport skill added for vehicle designer",
				"Ion thruster added for travel into and around space",
				"Drag for water reduced so boats can move faster",
				"Some things multi-threaded"
			};
		}

		/// <summary>
		/// Sets the notes for V1.34 with ten entries. Adding a build means writing another method
		/// in this same shape; no list or table registers the methods in this class.
		/// </summary>
		public void PAv1p34()
		{
			this.date = "6th May 2014";
			this.headingString = "Pre-alpha V1.34";
			// Units and figures in these lines, such as the distance in kilometres, are fixed
			// text. They are not read from any setting, so a change in the underlying value would
			// not show up here.
			this.releaseStrings = new string[]
			{
				"Water depth increased",
				"Mirroring left slope 1 meter metal block fixed",
				"Shield projectors on turrets no longer mess up turret physics when enabled/disabled",
				"missile laser range increased to 2 km",
				"Turrets placed on side walls now point the correct direction",
				"Mirror second placement type (between two blocks) fixed",
				"Movement of build marker when rotation is fixed has been updated",
				"Jet stabiliser code sped up",
				"Rendering of tailplanes, ailerons and jet stabilisers sped up",
				"Threads made slightly faster"
			};
		}

		/// <summary>
		/// Sets the notes for V1.35, one of the longer lists before sub-build prefixes appear. The
		/// list length only affects the size of the new array.
		/// </summary>
		public void PAv1p35()
		{
			this.date = "20th May 2014";
			this.headingString = "Pre-alpha V1.35";
			// The ampersand in one entry and the hyphenated Q-GUI are ordinary characters. These
			// are plain C# literals, not markup, so nothing here interprets them.
			this.releaseStrings = new string[]
			{
				"Fixed a bug with the weather system that caused internal errors",
				"Missiles now target a random block in the design if they dont have a particularly hot target",
				"Fixed a bug with the vehicle mounted repair tentacle block that caused internal errors",
				"Tapping \"Q\" when in a \"Q-GUI\" will (depending on the GUI) now close the GUI",
				"Helicopter blade physics fixed- force direction now depends on the placement direction of the blade",
				"An \"Unstabilised helicopter blade\" has been added that always applies the force in blade upwards direction",
				"A torqueless turret has been added that applies no force at all to the parent vehicle- useful for space",
				"A simple \"ships wheel\" controller has been added with more conventional controls",
				"A complex controller has been added that allows custom key mapping of different components",
				"Hydrofoils, rudders, jets, propellers, ailerons, tail fins & spin blocks added to the custom key mapping",
				"Controls changed to be more uniform across different vehicles",
				"Tutorials updated to reflect new key mappings",
				"Big fixed where all projectiles dont have their damage or AP values assigned (recent bug)",
				"Moth, Hawker, Icarus and Warhorse updated",
				"Two new \"drives modes\" added - \"roll\" and \"roll-reverse\". Accessible for upwards and downwards pointing thrusters",
				"Every jet and propeller can have its power scaled between 0 and 1 to build more stable planes and spacecraft",
				"A stationary repair tentacle component has been added that is more use in space",
				"Components with different variants now show up as green in the inventory",
				"Made proximity fuses far more computationally efficient",
				"Made AI aim correctly from a moving platform",
				"Made the map show the faction of the board section with a color- realised all the HQs are in the wrong places!"
			};
		}

		/// <summary>
		/// Sets the notes for V1.36 with three entries, the shortest array in this set.
		/// </summary>
		public void PAv1p36()
		{
			this.date = "22nd May 2014";
			this.headingString = "Pre-alpha V1.36";
			// The number of factions named in the first entry is part of the sentence. It is not
			// computed from any faction data.
			this.releaseStrings = new string[]
			{
				"The map has been updated to reflect realistic territories for the 8 factions- more campaign improvements to follow",
				"An alternative text based GUI has been added, accessible through the options menu. You can customise the displays",
				"Spin blocks can now have their speed regulated"
			};
		}

		/// <summary>
		/// Sets the notes for V1.37 with fifteen entries, following the same
		/// overwrite-all-three-fields pattern as the rest.
		/// </summary>
		public void PAv1p37()
		{
			this.date = "25th May 2014";
			this.headingString = "Pre-alpha V1.37";
			// The escaped quotes around Ships Wheel keep the name inside the literal; without the
			// backslashes the string would end before it.
			this.releaseStrings = new string[]
			{
				"Winch and vertical spin block (mast) control added back into the \"Ships Wheel\" block",
				"Square rig sail added",
				"Sail force increased and they can now sail a bit closer to the wind",
				"You can load and save turrets and spinners via the inventory",
				"Enemy NPC AI improved, they can shoot you with their SMGs, pathfind better, and individually crew and fire vehicle weapons",
				"large cannons improved",
				"explosion damage calculation made so that the damage decreases as it spreads outwards and is absorbed by blocks",
				"Removed all dangerous threads",
				"Added AI mainframes and weapons to the list of priority targets",
				"Air pumps updated to be more efficient and work in a more realistic way",
				"Air pumps made controllable through complex controller",
				"Balloon deployer made controllable through complex controller",
				"You can launch the vehicle designer straight from the story mode- with all of your selected vehicles pre-loaded",
				"Supply pumps improved, but still quite tricky to use correctly",
				"Repair tentacles made longer range and a few bugs fixed"
			};
		}

		/// <summary>
		/// Sets the notes for V1.38. Its entries mention keys like Q and N in quotes; as elsewhere,
		/// these are not tied to the actual key mapping.
		/// </summary>
		public void PAv1p38()
		{
			this.date = "29th May 2014";
			this.headingString = "Pre-alpha V1.38";
			// Long lines are fine: each element stays a single string no matter how long it is.
			// Any wrapping would have to happen wherever the text is shown, not here.
			this.releaseStrings = new string[]
			{
				"Vehicle respawner interface much improved",
				"Strategic GUI shows health of vehicles in selection menu",
				"Harpoon distance can be controlled via a GUI (hold \"Q\")",
				"When playing with a weapons azimuth and elevation limitations and orbit camera will be activated",
				"In the single player campaign a harpoon will try and remember what it was connected to, and reconnect to it",
				"The field of fire markers when changing a weaspons azimuth and elevation limitations can be changed in size",
				"In orbit camera mode you can zoom in and out with scroll wheel",
				"Added a water start card to configure how to get a plane out of the water!",
				"AI will now steer or fly towards and actively engage the highest priority target (bug fix)",
				"An \"AI build conduit\" block has been added that allows the player to build on any vehicle anywhere in the world using the strategic view menu (\"N\")",
				"GUI for air pump added",
				"GUI for balloon deployer added",
				"Doors no longer collide with shields",
				"Bug fixed trying to place a saved turret or spinner on a different vehicle",
				"You can now change the turret or spinner type before reloading it!",
				"Weapons no longer need a long press to bring up the GUI- and all interaction is done via the GUI",
				"Turrets are finally steady (and their forces (controllable via the GUI) are much reduced)",
				"Vehicles, once assigned to a tractor beam, can be docked and undocked in strategic gui view"
			};
		}

		/// <summary>
		/// Sets the notes for V1.39 with five entries. This list is short enough that a caller
		/// reading it right after the V1.38 method would see the field drop from many entries to
		/// five.
		/// </summary>
		public void PAv1p39()
		{
			this.date = "31st May 2014";
			this.headingString = "Pre-alpha V1.39";
			// The order here is the order written; nothing sorts by importance or subject.
			this.releaseStrings = new string[]
			{
				"Tractor beam added. Works as a docking station for other vehicles",
				"You can now rotate vehicles that have been built the wrong way from the load menu",
				"Orbit camerass no longer jerky when vehicle moving fast",
				"Automated control block controls tractor beams",
				"Tractor beams can be controlled from strategic GUI (once assigned)"
			};
		}

		/// <summary>
		/// Sets the notes for V1.40. The method is public, so any holder of a ReleaseNotesGUI
		/// instance can switch the fields to these notes at any time.
		/// </summary>
		public void PAv1p40()
		{
			this.date = "3rd June 2014";
			this.headingString = "Pre-alpha V1.40";
			// The quoted P key and the quoted feature names rely on the \" escape, as in the
			// earlier methods.
			this.releaseStrings = new string[]
			{
				"Tractor beams disabled when the vehicle is being tractor beamed by another vehicle",
				"An element of forward compatibility has been added where blocks that exist in future versions will be loaded as wood in this version",
				"A sub vehicle spawner block has been added which allows the assignment of smaller ships to the blueprint of a mothership",
				"AI control GUI has been updated",
				"Tractor beam GUI updated so that you can browse the different vehicles without selecting them",
				"Sailing AI card added",
				"You can press \"P\" in build mode to shrink all of the blocks in the vehicle- this gives you a great view of the design",
				"Rams made more efficient, processing-wise",
				"Teleporter pad added to the game"
			};
		}

		/// <summary>
		/// Sets the notes for V1.41. Calling it twice in a row gives the same field values but two
		/// separate arrays, because the initializer allocates on every call.
		/// </summary>
		public void PAv1p41()
		{
			this.date = "13t June 2014";
			this.headingString = "Pre-alpha V1.41";
			// Entries are assigned exactly as typed: no spell check, normalisation or casing
			// change happens, and first-letter case varies freely between lines.
			this.releaseStrings = new string[]
			{
				"Patcher added",
				"Multiplayer lobby system added",
				"You can no longer respawn at enemy spawn points",
				"It is no longer possible to run propulsion at greater than max output via multiple AIs or drive stimulii",
				"Custom cannons no longer need to find all of the ammo for their next shell in the same ammo box",
				"Character sheet (level, items, skills etc) is persistent across all game modes",
				"AI tutorial added",
				"Fog has been added, dependent on altitude and weather",
				"Fixed bugs in the horizon color for different weathers",
				"Fixed bugs in the sea colors for different weathers",
				"Launcher Input panel adjusted to be more obvious and show defaults clearly",
				"Experience now granted on block death or separation, not the death of the debris",
				"Missiles all rendered as one piece, not individiual components",
				"Missiles use ammo to appear again, not to actually fire",
				"Vehicles when loaded in designer change their name to the folder name",
				"underwater rendering changed when in a sealed compartment",
				"Air pump now saves force fraction",
				"The miniaturised build mode option (press P) now has all colored markers reduced in size"
			};
		}

		/// <summary>
		/// Sets the notes for V1.42 with five entries.
		/// </summary>
		public void PAv1p42()
		{
			this.date = "2nd July  2014";
			this.headingString = "Pre-alpha V1.42";
			// The entry naming C# is descriptive text only and has no effect on how this file
			// compiles.
			this.releaseStrings = new string[]
			{
				"Preview images added to steam workshop entries",
				"Code converted to C#",
				"Bug with transparency in sealed compartments fixed",
				"Underwater view distance and fog fixed",
				"Crash when large vehicle falls apart fixed"
			};
		}

		/// <summary>
		/// Sets the notes for V1.43, the first list here whose entries begin with bracketed
		/// numbers.
		/// </summary>
		public void PAv1p43()
		{
			this.date = "7th July  2014";
			this.headingString = "Pre-alpha V1.43";
			// The bracketed numbers are part of each string. Nothing parses, groups or sorts on
			// them, so the prefixed lines appear after the unprefixed ones only because they are
			// written in that order.
			this.releaseStrings = new string[]
			{
				"Main menu interfaces updated",
				"Code updated to be more efficient",
				"New built-in vehicles added",
				"Seeking missile launcher now requires ammo to fire",
				"[1.431] Pathfinding for naval ships upgraded",
				"[1.431] You can choose parameters of naval movement card",
				"[1.431] bugs in first tutorial fixed",
				"[1.432] fixed bug with equipping item on game start",
				"[1.432] Fixed glitch with colliders on large components",
				"[1.432] Fixed bug where lots of physics routines were not being run",
				"[1.433] Fixed more serious bugs with placement of colliders",
				"[1.433] optimised the game a bit",
				"[1.433] Fixed the spade, and the chat window",
				"[1.433] Activated a very basic multiplayer mode"
			};
		}

		/// <summary>
		/// Sets the notes for V1.44. It continues the bracketed prefixes, here from 1.441 through
		/// 1.443.
		/// </summary>
		public void PAv1p44()
		{
			this.date = "11th July  2014";
			this.headingString = "Pre-alpha V1.44";
			// Some prefixes are followed directly by text with no space. The spacing is exactly
			// what each literal contains, so any consistency in formatting has to be kept by hand.
			this.releaseStrings = new string[]
			{
				"You can no longer join a game in progress",
				"Unusable GUIs removed from multiplayer",
				"AI control GUI made active for clients and hosts",
				"Doors rendered more efficiently, as are particle effects and glass",
				"Error messages displayed on join menu after failed attempt",
				"[1.441]Fixed a bug where lots of stuff would crash if there was no Constructable blueprint folder",
				"[1.441]Added the option to choose a master server for multiplayer",
				"[1.442]Fixed more lobby issues (mainly error handling)",
				"[1.442]Fixed a bug that was stopping all NAT connectivity in both master server modes",
				"[1.442]Added faction colours and 4 fleet colors for player. Not yet finished with this change",
				"[1.442]Added a difficulty slider for single player campaign",
				"[1.442]Added a lot of info and test displays in the host menu, and allowing the selection of the port",
				"[1.443]Completed the fleet colour stuff",
				"[1.443]Fixed the cannon predictor",
				"[1.443]Added more network connection functionality",
				"[1.443]Fixed the return to lobby code, after a multiplayer game has been ended by host",
				"[1.443]Extrapolation of position added to multiplayer clients, should help when host connection is poor",
				"[1.443]Subvehicle spawners are now enabled in multiplayer (so you can load in a vehicle with drones for example",
				"[1.443]Control over docking station from FriendlyAIControlGUI is now enabled so you can undock your sub vehicles"
			};
		}

		/// <summary>
		/// Sets the notes for V1.45. Every entry is bare here, which shows that prefixes are
		/// optional and not expected by anything in this class.
		/// </summary>
		public void PAv1p45()
		{
			this.date = "20th July  2014";
			this.headingString = "Pre-alpha V1.45";
			// The single quotes around into need no escape inside a double-quoted C# literal; only
			// double quotes and backslashes do.
			this.releaseStrings = new string[]
			{
				"You can choose to spawn directly into a chair when loading a new vehicle in the designer",
				"In skirmishes you will now spawn into a chair when appropriate",
				"Fill in build mode made more consistent (look 'into' the are you want to fill)",
				"The mirror size has been fixed in build mode",
				"arrows to show the orientation of the building cursor at all times (the direction it will move when you click)",
				"Character made ready for multiplayer (expect bugs)",
				"New character type added (rambot)",
				"Character selection added",
				"Leaving camera orbit mode returns you to last camera mode",
				"Option to minimise the main menu to watch the action full screen",
				"Drills finished",
				"No more control over vehicle weapons in build mode",
				"New build control added- hold middle mouse to enter a continuous place/remove mode controlled by the keys",
				"Fixed bug allowing aerial AI to fly away from a following target forever",
				"Drills added",
				"Target position prediction missile guidance fixed",
				"Steam workshop bug with strange file names fixed",
				"Fixed a file corruption bug",
				"Update the save vehicle GUI",
				"Kinetic damage is now applied as well as explosive damage when both are available in a projectile",
				"Salvage attack can now be swapped by client in multiplayer"
			};
		}

		/// <summary>
		/// Sets the notes for V1.46, the longest array in this set. Its prefixes run from 1.461 to
		/// 1.464 after four unprefixed lines.
		/// </summary>
		public void PAv1p46()
		{
			this.date = "25th July  2014";
			this.headingString = "Pre-alpha V1.46";
			// Apostrophes such as the one in can't sit directly in the literal. Within each
			// sub-build group, order is simply the order written.
			this.releaseStrings = new string[]
			{
				"Various AI components can be placed on turrets and connector via wireless link to the mainframe",
				"Laser components added and Missile warning Ai component added",
				"Fixed bug with rambot control of nearby weapons and controllers",
				"Melee attack now possible without an item equipped",
				"[1.461] Fixed rotation of new fortresses and vehicles placed",
				"[1.461] Fixed miss-identification of some laser parts when looked at",
				"[1.461] AI sets to on when combat mode is not available",
				"[1.461] Fixed some issues with the rambot avatar getting stuck",
				"[1.461] New story mission added for deep water guard",
				"[1.461] Lasers now shoot through shields (both directions)",
				"[1.461] Inventory item buttons updated",
				"[1.461] Unlocks added to game",
				"[1.461] large block buoyancy corrected",
				"[1.461] drill extension sideways connects added",
				"[1.461] Fixed some bugs with the drills",
				"[1.462] Fixed bug with the unlocks from 1.461",
				"[1.462] drill now more effective and less likely to get stuck",
				"[1.462] The mechanic skill now affects gameplay!",
				"[1.462] Repair code tightened up for player's tentacles",
				"[1.462] Spares use enabled during repairs",
				"[1.462] Grenade launcher fixed",
				"[1.462] Spares crate added",
				"[1.463] Missiles no longer collide with each other and explode",
				"[1.463] Changing fleet colors on character sheet updates them in game",
				"[1.463] Character sheet button (Normally Z) is remappable for German / European players",
				"[1.463] Graphical glitch in save sub-constructable inventory tab GUI fixed",
				"[1.463] Fixed a glitch where it would create a new profile called \"story\"",
				"[1.464] Fixed chairs so you can't accidently jump out",
				"[1.464] Added alt to move downwards so you can control yourself in space better (both avatars)",
				"[1.464] Sky captain & Space captain attribute affects gameplay"
			};
		}

		/// <summary>
		/// Sets the notes for V1.47. Its prefixed lines all carry 1.471, grouped after the
		/// unprefixed ones.
		/// </summary>
		public void PAv1p47()
		{
			this.date = "2nd August 2014";
			this.headingString = "Pre-alpha V1.47";
			// Numbers inside the sentences, such as the experience level, are fixed text. They are
			// not read from any game setting.
			this.releaseStrings = new string[]
			{
				"Campaign locked until experience level 4",
				"Square rig sail is unlocked by winning a story mission, as is sailing AI card",
				"Tutorial video is linked in to tutorial menu",
				"Tutorial and skirmish missions updated to use new character avatars",
				"CurrentData component name now displayed on HUD... HUD tidied up a bit.",
				"AI will control your weapons when you are in build mode.",
				"players made weightless (almost) when in chairs",
				"[1.471] Miner attribute affects gameplay",
				"[1.471] Scrap smelter parts added for making scrap resource",
				"[1.471] Crystal farm added",
				"[1.471] Faction / player relationships added in campaign mode",
				"[1.471] A lot of new faction fleet activities added",
				"[1.471] New starting fortress in single player campaign",
				"[1.471] Capturing resource zones from enemy slows their advancement",
				"[1.471] Foot latch re-enabled for scuttlebot",
				"[1.471] Rotations of blocks in multiplayer always correcty now"
			};
		}

		/// <summary>
		/// Sets the notes for V1.48. From here on the heading says alpha instead of Pre-alpha,
		/// while the method names keep the same prefix. The stage label therefore comes only from
		/// headingString.
		/// </summary>
		public void PAv1p48()
		{
			this.date = "8th August 2014";
			// This literal alone decides the stage wording. Changing Pre-alpha or alpha means
			// editing each method's heading, since no shared constant is used.
			this.headingString = "alpha V1.48";
			this.releaseStrings = new string[]
			{
				"Key map updated (options-->controls)",
				"Inventory descriptions updated for many components",
				"Got the remote controller and control terminal working once again (works nicely now!)",
				"Updated the tractorbeam/docking station so that player doesn't glitch through held vehicles",
				"Batteries save and load their charge (and are emptied when appropriate)",
				"Same for fuel storage, engine fuel tank and ammo barrel",
				"Added friendly fire to campaign to affect relationships- so you can delcare war by shooting on allies.",
				"Two factions that are not at war in campaign will not fight each other",
				"Tidied up repair and attack decision making",
				"Laser defence block will no longer damage friendlies",
				"Fleets no longer get stuck trying to fortify a board section",
				"Repair bugs will repair blocks on turrets and spin blocks from long ranges",
				"Repair code tightened up",
				"Custom cannons now no longer benefit exponentially from being bigger",
				"Enemy fleet numbers increased in campaign mode",
				"[1.481] More depth to not being at war with teams in campaign",
				"[1.481] Fixed the ships wheel for spinning the masts- was doing it the wrong way",
				"[1.481] Added diplomacy menu to campaign menu sidebar- incase you forget the key (F1)",
				"[1.481] Fixed a number of small inventory based bugs",
				"[1.482] Mouse invert is now working",
				"[1.482] Radar antenna and dish components added, for campaign mode, but not yet functional",
				"[1.482] Tightened up the turrets a bit",
				"[1.482] Stoped the scuttbot camera moving by accident",
				"[1.482] AI cannon aiming against moving targets has been improved",
				"[1.482] Story mission added for the Onyx watch",
				"[1.483] Press CAPSLOCK in build mode to freeze the vehicle in designer mode",
				"[1.483] Shadows added to 'fantastic' and 'beautiful' render mode",
				"[1.483] Elevation only barrel added for AA guns and artillery",
				"[1.484] Fixed the Onyx watch story mission to make it winnable",
				"[1.484] Seeking missile launcher no longer takes ammo if cannot fire",
				"[1.485] Fixed bug with electric engines and spelling mistake"
			};
		}

		/// <summary>
		/// Sets the notes for V1.49. Prefixes 1.491 and 1.492 follow seven unprefixed lines.
		/// </summary>
		public void PAv1p49()
		{
			this.date = "11th August 2014";
			this.headingString = "alpha V1.49";
			// Ratios and percentages written in entries, such as 1:1 or 100%, are ordinary
			// characters. C# gives no special meaning to a colon or percent sign in a string
			// literal.
			this.releaseStrings = new string[]
			{
				"Default heat seeking missiles are built for you when you 3, 4 or 5 missile blocks on a launch pad. Add a laser block to make it laser designator missile.",
				"Button added to missile edit menu to flow a design to all same length missiles on the controller",
				"A copy / paste function has been added allowing the saving and loading of 'prefabs'. Check the prefabs section of the inventory",
				"Resource zones and your fleets displayed on the tactical map when you are returning to a location or engaging enemy territory",
				"A the WASD binding for the character (which is customisable) has been extended to build mode. So you can now customise build mode.",
				"Left and right click for using player items can be re-bound elsewhere- so can the vehicle fire buttons",
				"you can now change the 'desired minimum FPS' to allow it to run at normal 1:1 speed but with low FPS, or visa versa",
				"[1.491] Rams should now give experience, and drills should give experience 100% of the time",
				"[1.491] Special fleet DWG Shrike Bomber squad added to campaign",
				"[1.491] Missile component 'camera' added for selecting a range of targets for heat seekers",
				"[1.491] The copy paste for missiles on a missile controller now pastes the parameters as well",
				"[1.491] An \"AI Failsafe\" block has been added to attach to a local weapon controller to stop it shooting parts of your ship",
				"[1.491] Fixed a bug with the damage system that may have caused a few campaigns and blueprints to be come unsaveable",
				"[1.491] Added more sounds to the game",
				"[1.492] Blocks fall off in 'freeze vehicle mode'",
				"[1.492] Suppression barrel no longer removes all recoil",
				"[1.492] Sub objects, when placed, now charge resource (bug fix)",
				"[1.492] Info for low level players displayed on main menu",
				"[1.492] Bug fixed with engine exhaust"
			};
		}

		/// <summary>
		/// Sets the notes for V1.50. Prefixed lines all carry 1.501.
		/// </summary>
		public void PAv1p50()
		{
			this.date = "16th August 2014";
			this.headingString = "alpha V1.50";
			// Key names like F9 and F12 are text. Nothing here checks them against the controls in
			// use.
			this.releaseStrings = new string[]
			{
				"Player experience and level always saved now",
				"Builder guide for engines added",
				"Guide for cannons also added",
				"you can spray paint through shields now",
				"Tractor beamed vehicles don't get damaged by collisions",
				"Fixed bug with sonar and one turn component",
				"Splash noises added",
				"Game prompts you to save before quitting in campaign",
				"Input manager had a duplicate entry for rolling left and right, now fixed",
				"F9 is now for HUD toggle and F12 is for screenshots",
				"Made it a bit more obvious how to equip a skill in character sheet",
				"[1.501] Added building guides for all of the main component types",
				"[1.501] laser transceivers only connect to one other tranceiver. Same as before but they'll choose the closest",
				"[1.501] Camera splashes removed in build mode",
				"[1.501] Rain volume reduced",
				"[1.501] A prompt added telling you how to edit a turret- more functionality to be added later"
			};
		}

		/// <summary>
		/// Sets the notes for V1.51. Only the last three entries carry the 1.511 prefix.
		/// </summary>
		public void PAv1p51()
		{
			this.date = "25th August 2014";
			this.headingString = "alpha V1.51";
			// The unmatched closing parenthesis and quoted letters in some entries are still
			// ordinary characters, so no escape is needed.
			this.releaseStrings = new string[]
			{
				"Look based building controls added to game, similar to other voxel games for those that like that sort of thing",
				"Standard build mode now allows you to control orientation of block using TAB + WASDQE",
				"Fixed a bug regarding trying to paint after selecting a prefab",
				"Failsafe cylinder length and radius is now configurable via a GUI",
				"Proxy server options added for those with connection issues",
				"Laser destabiliser now connects properly",
				"Tutorial page turned into a full \"Knowledge base\".",
				"Missile warner no longer picks up torpedos or other missiles that are in the water",
				"Laser in pulse mode can destroy multiple blocks",
				"Laser cavities no longer connect sideways",
				"Prefabs are loaded with the color index they were saved with",
				"You can freeze the rotation of the orbit camera in GUIs by holding 'E'",
				"Missiles on turrets wont fire until they are within the missile controller's 'required accuracy before fire' value of the target",
				"You can no longer build on enemy turrets",
				"Maximum fire rate of AI set to be as fast as possible",
				"Fuel injected jet engines added quite possibly buggy at this stage!)",
				"Connectivity issues with the standard dedicated master server fixed",
				"Proxy based connection option added to increase connectivity yet again, at expense of latency",
				"[1.511] Spinners can have a variable rotation speed allowing for touch control of helicopters",
				"[1.511] Hold shift in free view mode to speed up camera x4",
				"[1.511] Some jet engine bug fixes"
			};
		}

		/// <summary>
		/// Sets the notes for V1.52. Its lines mix bracketed tags in several styles, including word
		/// tags and build numbers.
		/// </summary>
		public void PAv1p52()
		{
			this.date = "7th September 2014";
			this.headingString = "alpha V1.52";
			// Tags such as Bug fix appear in differing case and wording. They are plain text, so
			// nothing treats them as a category, and two spellings of the same tag are simply two
			// different strings.
			this.releaseStrings = new string[]
			{
				"[Bug fix] Laser transceiver connectivity bug fixed",
				"[Bug fix] Laser firing through terrain bug fixed",
				"Multiplayer hosting and joining settings are saved",
				"Auto login to last used player profile",
				"Multiplayer co-op vehicle designer mode added",
				"Drive maintained positive plus negative inputs together stop the drive",
				"Build mode double tap speeds up cursor in all directions (not just W)",
				"Simple build mode can now paint as well",
				"Story mission select GUI prompts player to buy some resource",
				"The 'attack salvage' option is now saved to the AI mainframe",
				"Naval AI idle approach distance (default 50 metres) is now configurable",
				"Suicide pill item added",
				"Engine art completely overhauled",
				"[bug fix] Shells from autocannon inherit platform velocity",
				"[bug fix- perhaps?] patrols to -1,-1 are now re-tasked",
				"[1.521] Respawning fixed a bit",
				"[1.521] Extrapolation only happens when host is responding",
				"[1.521] Proxy server options now displays games list correctly",
				"[1.521] Fixed a bug with the rendering of large engines",
				"[1.521] left right to up engine connector has correct material now",
				"[1.521] Proxy server taken down as it was messing up time stamps and causing huge bugs",
				"[1.522] Fixed a bug where other players are rendered as staying in chairs when they have left their chairs",
				"[1.522] Player skill level changes are propogated from client to server now",
				"[1.522] Shield projector settings syncronised over network",
				"[1.522] Teleportation syncronised over network",
				"[1.522] Weapons syncronised over network",
				"[1.522] You can now paint blocks over the network",
				"[1.522] Art style changed for alloy and metal blocks"
			};
		}

		/// <summary>
		/// Sets the notes for V1.53. Every entry here carries a numeric prefix, from 1.522 through
		/// 1.532.
		/// </summary>
		public void PAv1p53()
		{
			this.date = "15th September 2014";
			this.headingString = "alpha V1.53";
			// Some prefixes hold numbers below this heading's V1.53. Nothing ties a prefix to
			// headingString, so the array keeps whatever numbers are typed, in the written order.
			this.releaseStrings = new string[]
			{
				"[1.522] [bug fix] Resource no longer given for removing dead blocks",
				"[1.522] [bug fix] Hot air balloons now working again (broke in last release)",
				"[1.522] [bug fix]Crash fixed when deleting turret/spinner whilst building on it in simple build mode",
				"[1.522] [bug fix] enemies spawned in from vehicle load GUI as enemy AI will still be treated as salvage",
				"[1.522] [bug fix] connecting transceivers into turrets bug fixed",
				"[1.522] [bug fix] single player respawn bug fix from last version",
				"[1.522] [bug fix] wood pieces that the resource gatherer digs up are now low poly",
				"[1.522] seamless alloy and metal pieces",
				"[1.522] new corner blocks added for alloy, metal and wood",
				"[1.522] [bug fix] Campaign diplomatic relations reset after new game start",
				"[1.522] [bug fix] Campaign time reset after starting a new game. No more shrike bombers as first attack on a second play through",
				"[1.53] scuttle bot usable in multiplayer co-op",
				"[1.53] prefab placing now shows the blocks you are going to place",
				"[1.53] prefab selection marker now more clearly shows the extent of the prefab to be selected",
				"[1.53] multiplayer interpolation code bug fix",
				"[1.53] you can fill with larger blocks",
				"[1.53] radar does not give the appearance of working when it is disconnected",
				"[1.531] structures and fortresses now work in multiplayer",
				"[1.531] Password guess box is added when server is password protected",
				"[1.531] laser (simple) description updated to reflect that it uses ammo",
				"[1.531] capslock vehicle designer vehicle hold no longer slows down game for big vehicles",
				"[1.531] respawn beacon added to starting fortress, as well as some spare part crates",
				"[1.531] You can now select the team when spawning a vehicle in the designer",
				"[1.532] NotifySaved vehicles in multiplayer no longer makes them 'enemy spawn' when loaded again.",
				"[1.532] Precision spin block logic tightened up",
				"[1.532] Precision spin blocks now rotate the same direction as normal spin blocks- AI can now sail with them",
				"[1.532] Vehicle designer freeze vehicle button (CAPS LOCK by default) is customisable",
				"[1.532] Many in game vehicles added and many updated",
				"[1.532] bug fixes in the visualisation of prefabs before placement"
			};
		}

		/// <summary>
		/// Sets the notes for V1.54, the last method in this set. It writes the same three fields,
		/// so calling it after any other method replaces that method's date, heading and notes
		/// entirely.
		/// </summary>
		public void PAv1p54()
		{
			this.date = "28th September 2014";
			this.headingString = "alpha V1.54";
			// Several entries stack two bracketed tags, a build number and a bug-fix marker, with
			// no space between them. They are still one string each, and the array order puts the
			// 1.541 lines before the 1.542 lines.
			this.releaseStrings = new string[]
			{
				"Fortress controller moves fortress in orientation of fortress, not the controller placement",
				"Custom missile staggered fire is now more robust for second salvo",
				"Wood can be placed at multiple orientations, as it could be before 1.53",
				"Shrinking blocks bug fixed for drills/laser components",
				"Setting the rotation angle of a spin block via automatic control block does no longer revert 'rotation reverse' to 'rotation'",
				"Some issues fixed with the selection of a vehicle of interest by looking at it",
				"large block placement code fixed to allow, for example, jet engines to be placed more naturally",
				"ammo,fuel,spares, reserve limits are saved to the constructable",
				"You will automatically save the vehicle you are building on, when in build mode",
				"The firing delay for weapons is now enabled",
				"[1.541][bug fix] Precision spin block works with heliblades in all orientations now",
				"[1.541]Explosive missile warheads now stack into a single larger explosion",
				"[1.541]More vehicles added",
				"[1.541]There is a configurable delay on the automatic control block trigger pulse",
				"[1.542]Scuttlebot death in MP is fixed",
				"[1.542]All factions have blueprints now",
				"[1.542]Changes to the way blueprints spawn in campaign mode"
			};
		}
	}
}
