/*
 * Loads a long, fixed list of change entries and release dates into the one
 * ConfigurationManagement object reached through its Instance property, all from a single static
 * method. Entries arrive in three shapes. AddManyForTheSameThing takes a V, a heading string, a
 * ChangeType and an array of texts that share them. Add takes Change objects built by hand.
 * AddToLatestVersion takes only a ChangeType and an array that alternates heading and text, and
 * names no V. SetReleaseDate calls attach a DateTime to a V and are interleaved with the entries,
 * so for the calls that pass no V, their place below a date line is the only link this method
 * gives them to one. After the last entry, the method asks Mirror.ConstructAllOfInterface for
 * IAdder instances and forces that sequence to run with ToList.
 */
using System.Linq;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Core.CSharp;
using UnityEngine;

/// <summary>
/// The class has no fields and no instance members, so an instance would hold nothing. Callers use
/// the static AddLogs, and everything it builds ends up inside the ConfigurationManagement object,
/// not here.
/// </summary>
public class ChangeLogBuilder
{
	/// <summary>
	/// Each call pushes the whole hard-coded list again and keeps no flag of its own, so a second
	/// call hands every entry and date to ConfigurationManagement a second time; any handling of
	/// repeats belongs to that class. The V arguments rise through the method from V(2, 2) to V(2,
	/// 4, 7), and the statement order is also the order in which ConfigurationManagement receives
	/// every call.
	/// </summary>
	public static void AddLogs()
	{
		// Instance is read once into a local, so every call below goes to the same object for the
		// rest of the method, whatever the property returns later. If Instance returned null, the
		// first member call on this local would throw before any entry was passed.
		ConfigurationManagement configurationManagement = ConfigurationManagement.Instance;
		// This helper takes its arguments in the order V, heading, ChangeType, then the texts. All
		// five strings below are passed with V(2, 2), "UI" and ChangeType.Added, and the array
		// literal's length is the only count the method receives.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "UI", ChangeType.Added, new string[]
		{
			"Created a new change logging system",
			"Added support for a new and improved UI framework",
			"Moved the options menu to the new UI framework",
			"Moved the Naval Movement Card UI over to the new framework",
			"Main menu vehicle demo camera now follows vehicles more smoothly"
		});
		// Six texts share the "Effects" heading here. The helper takes one ChangeType per call, so
		// changes of another kind under the same V and heading would need a second call, as the
		// two "Modding" calls below show.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Effects", ChangeType.Added, new string[]
		{
			"Added an image blooming effect which is toggleable and customisable from the options menu",
			"Added an ambient occlusion effect which is toggleable from the options menu",
			"Added the ability to scale sun light and ambient light from the options menu",
			"Added PBR shaders for all vehicle materials to produce Physically Based Rendering",
			"Added a reflection probe to the camera to facilitate reflections ",
			"Implemented deferred rendering"
		});
		// In this form each Change is built by hand, and its constructor takes the ChangeType
		// before the heading, the reverse of AddManyForTheSameThing's heading-then-ChangeType
		// order. Both Change values share V(2, 2), ChangeType.Improved and "Wheels", the same
		// grouping data the array helper would have carried for them.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2), ChangeType.Improved, "Wheels", "Turning wheel does everything a drive wheel does plus turning (they used to only turn)"),
			new Change(new V(2, 2), ChangeType.Improved, "Wheels", "Wheels now use a purpose built wheel physics package and should behave much better than previously. You are no longer limited to a maximum of 20 wheels")
		});
		// The first text contains quotation marks written as backslash escapes. In this regular,
		// non-verbatim string literal an unescaped quote would end the string early, so keep the
		// escapes if the wording is edited.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Modding", ChangeType.Improved, new string[]
		{
			"Plugin.json file property name 'FTD_version' changed to 'gameversion' for compatibility with future games. Update this to read \"2.2.0\" for compatibility with this release",
			"Player profile files now moddable. Use ProfileManager.Instance.GetModule<YourType>() to get and set content of the profile. Loading and saving of this content is automatic.",
			"A mod .dll can contain multiple 'plugin' classes. These now extend interface GamePlugin not FtdPlugin.",
			"Making your own custom 'object pools' is now possible using Pooler.GetPool<YourPool>. All pools now accessed via this mechanism.",
			"StaticPools.AdvSoundManager replaced with SeltaVel.Core.Pooling.Pooler.GetPool<SeltaVel.Effects.SoundSystem.AdvSoundManager>. Pooler.GetPool<AdvSoundManager> when using 'Using statements'.",
			"When there are an error and a warning for a mod, the error is now displayed in priority"
		});
		// Same V and heading as the call just above, but with ChangeType.Added instead of
		// Improved. Because the helper fixes a single ChangeType per call, a heading with two
		// kinds of change needs two calls; three texts follow.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Modding", ChangeType.Added, new string[]
		{
			"ExampleMod mod has been added to FTD which contains a boilerplate mod that adds a new block to the game as well as some code. Visual Studio project included. You'll find this mod in your FTD installation game files alongside all other 'core' mods.",
			"The dictionary 'CustomVariables' has been added to 'AllConstruct', 'Block' and 'INode', so mods can have and share their own variables attached to vehicles, blocks and nodes",
			"Modders can now indicate that a SubObject is 'decorative only', it will automatically display it along with the ablock it is attached to"
		});
		// Twelve texts under one heading, the largest array handed to this helper for V(2, 2).
		// Adding or removing a line only changes the array length; no count elsewhere in the
		// method has to be kept in step.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "ACB", ChangeType.Added, new string[]
		{
			"The ACB has been completely overhauled",
			"Most ACB conditions now have a min and max inputs",
			"Major ACB modifications, the inputs and blocks are now in collapsable categories; the states of the condition and action are now displayed",
			"The ACB now have a 'design' GUI, which displays the location of the blocks controlled by the ACB",
			"The ACB can now use a string pattern to select blocks according to their names",
			"An ACB 'AND' logic gate is simulated when several ACBs are touching each other, the ones with only a condition or only an action are 'attached' to the ones with an action and a condition",
			"Most ACB conditions can be inverted (as with a 'NOT' logic gate)",
			"ACBs delayed action can now be queued (before it wasn't possible, so when an action was delayed the ACB couldn't issue another action)",
			"ACBs can now have a custom 'min interval between activations'",
			"ACBs now have a custom priority (highest priorities have more control)",
			"All ACB-controlled block types can now have a custom name (use the 'Block naming' skill, or Shift+N when building or not)",
			"Various new ACB conditions and actions"
		});
		// Two texts under "Optimization" with ChangeType.Improved. This heading string occurs
		// nowhere else in the method.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Optimization", ChangeType.Improved, new string[]
		{
			"Acessing blueprints via the designer loading window is now faster",
			"Loading a blueprint is now faster"
		});
		// First of four "Blocks" calls for V(2, 2), each with a different ChangeType: Improved
		// here with seven texts, then Fixed, Removed and Added further down. They stay separate
		// calls because each call carries exactly one ChangeType.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Blocks", ChangeType.Improved, new string[]
		{
			"LWCs now have a custom priority (highest priorities have more control)",
			"Blocks now have a unique Id over the whole vehicle (not only its current SubConstruct)",
			"Simple lasers can now have their color modified in their GUI",
			"Smoke generators can now be stopped",
			"It is now possible to customize the color of the smoke for the smoke generators",
			"It is now possible to customize the color of the particle cannon effect",
			"Distortion sphere for ERA fixed and new shader"
		});
		// Two texts under "Mechanics" with ChangeType.Fixed. No other call in the method uses this
		// heading string.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Mechanics", ChangeType.Fixed, new string[]
		{
			"Guns will now fire correctly when they have a delay if fired using an ACB",
			"It is now possible to follow a shell fired manually (using Caps-Lock) even if the weapon has a delay"
		});
		// Second "Blocks" call for V(2, 2), with eight texts under ChangeType.Fixed. It is passed
		// as a separate call from the seven Improved texts above because the ChangeType differs.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Blocks", ChangeType.Fixed, new string[]
		{
			"Holoprojector wrong URL when loading a blueprint from v2.15",
			"SpinBlock badly displayed when upside down",
			"Better management of the LWC firing, the APS guns shouldn't 'eat themselves' anymore when the vehicle is going fast",
			"Negative idle azimuth of the 2-axis-turret now works fine",
			"The small and large cannons can now be fired with the ACB",
			"Shield external drive now displayed in its GUI (and the plots are updated accordingly)",
			"When loading a SubConstruct which has a SubConstruct on it and this child SubConstruct has ammo intakes, the ammo intakes configuration is now loaded correctly",
			"When a drill is turned off it slows down now. Before it just kept going."
		});
		// Four texts under "Character" with ChangeType.Added. Each string is one whole entry and
		// holds no line break of its own.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Character", ChangeType.Added, new string[]
		{
			"There's a new EMP debug skill (working as the explosion or impact debug skills)",
			"There's a new debug skill to see the AC and health of a block (the real AC, with all the stacking if any)",
			"There's a new block data copy/paste skill which does the same as 'Ctrl+C' and 'Ctrl+V' in build mode",
			"Telekenesis skill now scales with vehicle size"
		});
		// The second text starts with a hyphen that belongs to the string itself, not to any list
		// syntax. The helper receives it exactly as written.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "APS", ChangeType.Improved, new string[]
		{
			"There's now one decimal place for the RoF of the APS firing piece",
			"-APS firing pieces now have the equivalent of 10 gauge coolers base(balance for smaller systems vs large)"
		});
		// A one-element array still goes through the array helper here, while other single entries
		// in the method go through Add with one Change. Both shapes appear for one-entry groups,
		// so either can be used when adding a single item.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Blocks", ChangeType.Removed, new string[]
		{
			"BoomBlock removed"
		});
		// Two "Buoyancy" texts, both marked ChangeType.Improved.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Buoyancy", ChangeType.Improved, new string[]
		{
			"Buoyancy for larger vehicles now takes into account waves and uses a sparse sampling system to maintain performance",
			"Water level heights for large vehicles are sampled sparsely to ensure full coverage but at a lower resolution"
		});
		// A single "AI" text, again through the array helper rather than Add.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "AI", ChangeType.Improved, new string[]
		{
			"The patrol routes have been simplified and the code made more generic and robust"
		});
		// Add with a one-element Change array: V(2, 2), ChangeType.Removed and heading "Designer".
		// As in every Change constructor here, the ChangeType comes second and the heading third.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2), ChangeType.Removed, "Designer", "Removed 'races' from designer.")
		});
		// One Change under the heading "Steam" with ChangeType.Improved. Its long text stays a
		// single string literal on one source line.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2), ChangeType.Improved, "Steam", "Now compliant with Steamworks 1.41 rather than 1.32. Steamworks.Net version 11 rather than 9.0 is being used. This doesn't add any new functionality- just keeping up to date.")
		});
		// A later "Missiles" text under V(2, 2, 17) says variable propellers are removed. This
		// method only adds entries, so both strings are passed as written and neither replaces the
		// other.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Missiles", ChangeType.Added, new string[]
		{
			"Variable thrust propellers added"
		});
		// Fourth and last "Blocks" call for V(2, 2), now with ChangeType.Added and two texts.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Blocks", ChangeType.Added, new string[]
		{
			"Spot light added (model for it to come)",
			"GP PID now has an option for height above land and waves (rather than land and mean sea level)"
		});
		// A single "Physics" text under Improved. The same heading string returns in later pair
		// arrays, spelled identically.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Physics", ChangeType.Improved, new string[]
		{
			"-Change to explosive force acting on vehicles, includes a small amount of rotational torque and less random flying into space marauders"
		});
		// One "Shields" text under Improved. "Shields" is also the heading of the Removed entry
		// for V(2, 2, 2), which is passed through Add further down.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Shields", ChangeType.Improved, new string[]
		{
			"Shields distort and reflect calculation changed to be more forgiving of angle of incidence and velocity(this is a stop gap until shield reforms)"
		});
		// A single "Options" text with ChangeType.Added. Its only text is about a toggle, which to
		// this method is just a string.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Options", ChangeType.Added, new string[]
		{
			"Added the option to enable / disable the shadow casting of vehicle lights"
		});
		// Last entry call naming V(2, 2); the date for that V is set right after it.
		configurationManagement.AddManyForTheSameThing(new V(2, 2), "Sounds", ChangeType.Improved, new string[]
		{
			"Each engine is now slightly pitched differently (not noticeable until you have a whole lot), will reduce crazy noise levels with a lot of them"
		});
		// The date for V(2, 2) is set only after all of its entries have been passed; V(2, 2, 1),
		// V(2, 2, 2) and V(2, 2, 3) follow the same placement. Because every entry call in this
		// stretch names its V explicitly, the order of date and entries is not what links them
		// here. The System.DateTime(year, month, day) constructor gives midnight with
		// DateTimeKind.Unspecified, and every SetReleaseDate call passes an empty string as its
		// third argument.
		configurationManagement.SetReleaseDate(new V(2, 2), new System.DateTime(2018, 7, 28), "");
		// First V built with three arguments, where V(2, 2) above used two, so V is constructed
		// both ways in this method. Three "UI" texts under ChangeType.Added follow.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 1), "UI", ChangeType.Added, new string[]
		{
			"In game block information now displayed in a more consise and easy to read format",
			"When a block is selected all connected blocks light up blue. Some blocks display issues with a red tint.",
			"You can now make cutaway views of vehicles by pressing 'end' in build mode"
		});
		// One "Effects" text. The same heading was used for V(2, 2), but the differing V keeps the
		// two calls' arguments distinct.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 1), "Effects", ChangeType.Added, new string[]
		{
			"Vehicle paint now has an option to include a modifier for shininess"
		});
		// Four "Blocks" texts under Improved. Single quotes inside a double-quoted C# string need
		// no escaping, which is why the quoted word in the last text appears bare.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 1), "Blocks", ChangeType.Improved, new string[]
		{
			"Heliump pump is now providing x1.33 the up-force of an airpump for the underwater volume, and x0.33 for the above water volume (before it was x0.33 for all the volume)",
			"Heliump pump is losing helium x10 time slower for an above water leak compared to an underwater leak",
			"Newly placed (or repaired) airpump and helium pump will now start in a fully flooded room",
			"If a block contains 'NOPID' in its name (be careful of the case), then it will not be controlled by a GP PID. Will not work for roll and pitch"
		});
		// First of three consecutive Add calls, each passing one Change with the same V(2, 2, 1),
		// ChangeType.Added and "Technical" heading. Nothing in this method merges them, so any
		// grouping of the three is up to ConfigurationManagement.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 1), ChangeType.Added, "Technical", "Change save location from 'my documents' by creating a file called SaveLocation.txt next to the executable / app and writing your directory within that text file. Directory must exist.")
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 1), ChangeType.Added, "Technical", "[not recommended] Change streaming assets inside FTD files by creating a file called StreamingFolder.txt next to the executable / app and writing your directory within that text file. Directory must exist.")
		});
		// Third of the three one-Change "Technical" calls for V(2, 2, 1), with the same V,
		// ChangeType and heading as the two above.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 1), ChangeType.Added, "Technical", "Bug reporter / emailer created which is accessible with SHIFT + F1")
		});
		// Date for V(2, 2, 1), again set only after all of its entries, the same placement used
		// for V(2, 2).
		configurationManagement.SetReleaseDate(new V(2, 2, 1), new System.DateTime(2018, 8, 1), "");
		// Five separate Add calls follow for V(2, 2, 2), one Change each. Three of them share
		// ChangeType.Improved and the "Blocks" heading but are still passed one at a time.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 2), ChangeType.Removed, "Shields", "Removed the shield colour changer. It is now a decoration. Colours can of course still be changed inside the shield projector itself")
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 2), ChangeType.Improved, "Blocks", "Hologram projector now has a new model")
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 2), ChangeType.Improved, "Blocks", "It is now possible to set the main chair by looking at it and pressing Q when sitting in it")
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 2), ChangeType.Improved, "Blocks", "It is now possible to go to the previous or next chair by using '[' and ']' keys (previous and next vehicle keys)")
		});
		// The only "Avatar" entry for V(2, 2, 2). The heading "Avatar" comes back in later pair
		// arrays.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 2), ChangeType.Improved, "Avatar", "Skills and items are automatically unlocked/locked when added/removed from your toolbar.")
		});
		// Date for V(2, 2, 2), placed after its five entries.
		configurationManagement.SetReleaseDate(new V(2, 2, 2), new System.DateTime(2018, 8, 14), "");
		// From here on, many texts end with bracketed reference tags. To this method they are
		// plain characters inside the string; nothing here reads or parses them.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 3), ChangeType.Fixed, "Projectiles", "Fixed two long standing bugs in the projectile grid casting. [BUGS-3] [FTD-126] [FTD-84]")
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 3), ChangeType.Fixed, "UI", "Fixed some issues with windowed modes and font sizes [BUGS-8] [FTD-26] [FTD-127]")
		});
		// Date for V(2, 2, 3), after its two entries.
		configurationManagement.SetReleaseDate(new V(2, 2, 3), new System.DateTime(2018, 8, 24), "");
		// The date for V(2, 2, 4) is set directly after the previous one and before that V's only
		// entry. From here on, most sections put the date first. Because the entry below names
		// V(2, 2, 4) itself, nothing in this method needs the date to come first for the two to
		// refer to the same V.
		configurationManagement.SetReleaseDate(new V(2, 2, 4), new System.DateTime(2018, 8, 27), "");
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 4), ChangeType.Added, "Blocks", "New 'Targeted enenmy' conditions in the ACB [FTD-129]")
		});
		// From V(2, 2, 5) through V(2, 2, 8), four SetReleaseDate calls pass an identical
		// DateTime. For those four, the DateTime alone cannot tell the V values apart; only the V
		// argument differs.
		configurationManagement.SetReleaseDate(new V(2, 2, 5), new System.DateTime(2018, 8, 28), "");
		// Seven texts under "Regressions" with ChangeType.Fixed. This heading and its singular
		// form "Regression" both appear later as separate strings.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 5), "Regressions", ChangeType.Fixed, new string[]
		{
			"Improved buoyancy for vehicles with over 2K blocks [BUGS-26]",
			"Custom flags download when game starts, like they used to [BUGS-37]",
			"Multiplayer speed of time syncronisation issue fixed [BUGS-35]",
			"White highlighting now only for blocks with a tooltip to display [BUGS-30]",
			"Ocean colors slightly updated for some weathers",
			"Various fixes to drop down menus [BUGS-29] [BUGS-32]",
			"Fix for RTG bug allowing infinite material in campaigns [BUGS-31]"
		});
		// Second of the four V values that share one DateTime.
		configurationManagement.SetReleaseDate(new V(2, 2, 6), new System.DateTime(2018, 8, 28), "");
		// Two "Regressions" texts for V(2, 2, 6) under ChangeType.Fixed.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 6), "Regressions", ChangeType.Fixed, new string[]
		{
			"Various plotting problems fixed [BUGS-24]",
			"Vehicles saved with 'Nan' position can now be loaded at [BUGS-14]"
		});
		// Third V with the shared DateTime. V(2, 2, 7) then gets five "Regressions" texts through
		// the array helper and one "Mods" entry through Add.
		configurationManagement.SetReleaseDate(new V(2, 2, 7), new System.DateTime(2018, 8, 28), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 7), "Regressions", ChangeType.Fixed, new string[]
		{
			"Fixed a bug causing world to go orange / purple [BUGS-42] [BUGS-20]",
			"Fixed battle deployment limits [BUGS-40]",
			"Weapon slot 10 now functions again [BUGS-25]",
			"Multiplayer client vehicle spawning fixed [BUGS-43]",
			"Multiplayer transfer blueprints no longer reporting as corrupt [BUGS-43"
		});
		// The "Mods" entry uses Add, while the same V's "Regressions" texts went through the array
		// helper. The method mixes both forms freely for one V.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 7), ChangeType.Fixed, "Mods", "Fixed 'mostly-black screen' when loading some old incompatible mods")
		});
		// Fourth and last V in the run that shares one DateTime.
		configurationManagement.SetReleaseDate(new V(2, 2, 8), new System.DateTime(2018, 8, 28), "");
		// Six "Regressions" texts for V(2, 2, 8), all under ChangeType.Fixed.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 8), "Regressions", ChangeType.Fixed, new string[]
		{
			"Exploding text no longer splits over multiple lines as it grows [BUGS-54]",
			"Speed factor now affects spin block visual rotation and helicopter blade force [BUGS-56]",
			"Bug with barrels loading in incorrect position on pistons fixed [BUGS-53]",
			"Stabilisation level of wireless camera now saved [BUGS-58]",
			"Block IDs once again converted to GUID before being sent across network to fix multiplayer bug [BUGS-59]",
			"Default designer vehicle should now be saved when changed [FTD-130]"
		});
		// Date for V(2, 2, 9), which then receives three "Regressions" texts, one "UI" Change
		// through Add, and two texts under the heading "Block".
		configurationManagement.SetReleaseDate(new V(2, 2, 9), new System.DateTime(2018, 8, 29), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 9), "Regressions", ChangeType.Fixed, new string[]
		{
			"Multiplayer saves now send correctly [BUGS-71]",
			"Centre of mass changes no longer affect vehicle speed estimates [BUGS-78],Tutorial completion metre is updated correctly now [BUGS-74]",
			"Coordinate frame now updated in multiplayer- fewer graphical glitches and shaking. [BUGS-70]"
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 9), ChangeType.Added, "UI", "Highlighting of blocks is now optional, controls are in the UI panel of the menu [BUGS-30]")
		});
		// The heading here is "Block", while most calls use "Blocks". They are different string
		// values, so anything that groups entries by exact heading text would keep them apart.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 9), "Block", ChangeType.Fixed, new string[]
		{
			"Condition and action value ACB sliders linked together [BUGS-44]",
			"Fixed physics crash when placing a SubObject containing a wheel"
		});
		// Date for V(2, 2, 10); five "Regressions" texts follow under ChangeType.Fixed.
		configurationManagement.SetReleaseDate(new V(2, 2, 10), new System.DateTime(2018, 8, 30), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 10), "Regressions", ChangeType.Fixed, new string[]
		{
			"APS and CRAM frags should now detonate from the correct point [BUGS-18],Jets now use the real water level, rather than 0, to determine whether or not they should run. Useful in storms. [BUGS-91]",
			"Lensed particle cannon shots no longer use twice as much energy as they should [BUGS-12]",
			"Particle cannon effect is more colourable now [BUGS-94]",
			"Loops fixed for fleet movement orders [BUGS-97]",
			"Campaign options are once again customisable from the options menu [BUGS-88]"
		});
		// Three consecutive V values, V(2, 2, 11) through V(2, 2, 13), are given the same
		// DateTime, starting with this call.
		configurationManagement.SetReleaseDate(new V(2, 2, 11), new System.DateTime(2018, 8, 31), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 11), "Regressions", ChangeType.Fixed, new string[]
		{
			"Bug fixed in inertia tensor calc that made vehicles often very wobbly [BUGS-96]"
		});
		// A single "Modding" entry through Add for V(2, 2, 11). The '#' characters in its text
		// have no special meaning inside a C# string literal.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 11), ChangeType.Added, "Modding", "Poster holders and projectors can define a #hashtag in their URL to load images from Texture Definitions in the mods (which can also define a hashtag for themselves). Try #Cezar for an example. [FTD-167]")
		});
		// Same DateTime as the call above, now for V(2, 2, 12); two "Regressions" texts follow.
		configurationManagement.SetReleaseDate(new V(2, 2, 12), new System.DateTime(2018, 8, 31), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 12), "Regressions", ChangeType.Fixed, new string[]
		{
			"Fixed 'exploding suspension' on the new wheel system [BUGS-22] [BUGS-57] [FTD-145]",
			"Adv Ammo UI displays the correct average frag damage now [BUGS-107]"
		});
		// Third V to share that DateTime; its only entry goes through Add with ChangeType.Added.
		configurationManagement.SetReleaseDate(new V(2, 2, 13), new System.DateTime(2018, 8, 31), "");
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 13), ChangeType.Added, "Blocks", "Blocks now connect using a stack, rather than recursion. Should avoid all crashes when making, for example, long PAC arms. [BUGS-88] [FTD-183]")
		});
		// V(2, 2, 14) and V(2, 2, 15) are given one DateTime, set by this call and the one further
		// down.
		configurationManagement.SetReleaseDate(new V(2, 2, 14), new System.DateTime(2018, 9, 1), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 14), "Regressions", ChangeType.Fixed, new string[]
		{
			"Fixed PAC arm issues of 2.2.13 with more than one arm [BUGS-125]",
			"Fixed laser coupler connection issues of 2.2.13 [BUGS-123]"
		});
		// One "UI" Change under Added for V(2, 2, 14), passed after the two "Regressions" texts of
		// the same V.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 14), ChangeType.Added, "UI", "When you defocus a slider's text input box, it will apply the text now. [BUGS-121]")
		});
		// Shares the DateTime of V(2, 2, 14). Six "Regressions" texts and one "Avatar" Change
		// follow for V(2, 2, 15).
		configurationManagement.SetReleaseDate(new V(2, 2, 15), new System.DateTime(2018, 9, 1), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 15), "Regressions", ChangeType.Fixed, new string[]
		{
			"Cooling time is now properly reflected in the APS ammo UI. Cooling time is now 50% of 2.1.6 cooling time, rather than the 2.2.4 tweak of adding 10 imaginary gauge coolers, which takes overall cooling time down to 42% of 2.1.6 values. [BUGS-77]",
			"Spin block in rotation mode no longer uses motor power. [BUGS-127]",
			"Loading a campaign with custom difficulty now shows the custom difficulty sliders without asking once again if you are happy with custom difficulty [BUGS-112]",
			"Wheel force requests go via the vehicle, so you can now visualise them in build mode [FTD-185]",
			"Wheels exhibit less side ways jitter [BUGS-128]",
			"Passive regeneration of ammo out of build mode has been added [BUGS-126]"
		});
		// One "Avatar" Change with ChangeType.Added, passed separately from the Fixed texts above
		// because it carries a different ChangeType and heading.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 15), ChangeType.Added, "Avatar", "Head torch added to camera for building / exploring in the dark [REQ-46]")
		});
		// V(2, 2, 16) and V(2, 2, 17) share one DateTime.
		configurationManagement.SetReleaseDate(new V(2, 2, 16), new System.DateTime(2018, 9, 2), "");
		// Six "Regressions" texts under Fixed. One of them contains a bracketed note with no
		// reference tag; it is text all the same.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 16), "Regressions", ChangeType.Fixed, new string[]
		{
			"Custom difficulty damage difficulty no longer resets to 1 if modified mid campaign [BUGS-112]",
			"Explosion force no longer has the ability to send vehicles immediately off into space due to a bug [BUGS-137]",
			"Feedback UI message now allows multiple lines [bug reported by email]",
			"Missile warner no longer disables when in the dip of a big wave, but above water [BUGS-91]",
			"AI components report connection to the mainframe using the correct name now [BUGS-133]",
			"Batteries spawn full in designer mode now, and for 'fresh' constructs [BUGS-130]"
		});
		// Two "Campaign" entries are passed through separate Add calls, Fixed here and Added next.
		// Unlike the array helper, one Add call could hold both, since each Change carries its own
		// ChangeType; here they are still passed one per call.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 16), ChangeType.Fixed, "Campaign", "Fixed the Easy Quest for Neter campaign scoreboard. Results are now posted properly.")
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 16), ChangeType.Added, "Campaign", "Added Medium/Hard/Very Hard Quest for Neter campaign scoreboards. Results should be posted properly.")
		});
		// A "Modding" Change with ChangeType.Added for V(2, 2, 16), the last entry before the next
		// date line.
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 16), ChangeType.Added, "Modding", "Material replace and mesh replace are now functional for the first time [BUGS-140]")
		});
		// Shares the DateTime of V(2, 2, 16); V(2, 2, 17) then gets one "Regressions" text, two
		// single Add calls and a twelve-text "Missiles" call.
		configurationManagement.SetReleaseDate(new V(2, 2, 17), new System.DateTime(2018, 9, 2), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 17), "Regressions", ChangeType.Fixed, new string[]
		{
			"APS ammo customisation UI now presents the correct barrel length needed for accuracy factor of 1, and displays the correct equation for barrel length needed for propellant burn. [BUGS-135]"
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 17), ChangeType.Added, "Environment", "It is now possible to adjust the CPU ocean colours independently of the GPU ocean colors. CPU ocean colours updated for Neter. [FTD-193]")
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 17), ChangeType.Added, "Effects", "The reflection probe can now be disabled entirely, as well as being set to an infrequent update or a full frame update")
		});
		// Twelve "Missiles" texts under Added. Some contain the degree sign, a non-ASCII
		// character, so the source file's encoding must preserve it for the text to reach
		// ConfigurationManagement unchanged.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 17), "Missiles", ChangeType.Added, new string[]
		{
			"New missile building UI that also provides detailed stats",
			"Launchpads/controllers/gantries display reload information",
			"Pressing fire will only launch 1 staggered missile, holding the button continuously fires missiles(unstaggered behavior unchanged)",
			"Missiles can only have one thruster or torpedo propeller, in the back",
			"Variable propellers are removed, plain Propellers take their functionality",
			"Variable thruster max thrust down to 3000, propeller thrust limit is 2000",
			"Missile components of the same type are now merged into a single model(visual only)",
			"Fuel tanks use the body component's model",
			"Missile trails improved",
			"Launchpad and missile logic completely revamped",
			"Missiles and downward facing bombs with 0° ejection elevation/azimuth won't move or rotate away from the gantries until they clear them",
			"Missile trail length changeable from the options menu (misc tab)"
		});
		// V(2, 2, 18) and V(2, 2, 19) share one DateTime.
		configurationManagement.SetReleaseDate(new V(2, 2, 18), new System.DateTime(2018, 9, 4), "");
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 18), ChangeType.Fixed, "Vehicles", "Recursive air pump calculations replaced with stack based. This will stop (potential) crashes when penetrating high volume hulls [BUGS-172] [FTD-31]")
		});
		// Two "ACB" texts under Fixed. "ACB" was last used as an Added heading under V(2, 2).
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 18), "ACB", ChangeType.Fixed, new string[]
		{
			"ACB piston extension in now in meters and in percent [BUGS-115]",
			"An ACB executed by another ACB (directly or via a complex control) will be execute in the same frame or in the next frame, depending on the ACBs execution order [BUGS-52] [BUGS-101]"
		});
		configurationManagement.Add(new Change[]
		{
			new Change(new V(2, 2, 18), ChangeType.Fixed, "Gameplay", "Victory conditions now latch to a pass state, when appropriate [BUGS-182]")
		});
		// Four "Missiles" texts with ChangeType.Fixed, the last entry call for V(2, 2, 18).
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 18), "Missiles", ChangeType.Fixed, new string[]
		{
			"Missile torpedo propeller now applies the initial launching boost once again",
			"Torpedos will 'sea skim' without an altitude preference, but no higher than -1m altitude. But if a running depth is defined 'sea skim' torpedos will use it",
			"Various ballast tank regressions from 2.2.17 fixed [BUGS-178]",
			"Missile editor UI made to fill the screen [BUGS-177]"
		});
		// Shares the DateTime of V(2, 2, 18); only one two-text call follows for V(2, 2, 19).
		configurationManagement.SetReleaseDate(new V(2, 2, 19), new System.DateTime(2018, 9, 4), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 19), "Missiles", ChangeType.Fixed, new string[]
		{
			"Ballast tank buoyancy adjust now works as expected. And buoyancy once again overcomes gravity for standard missiles [BUGS-178]",
			"Saving and loading of missible blueprints now reimplenented"
		});
		// This entry for V(2, 2, 20) is passed before that V's SetReleaseDate call a few lines
		// below. It names V(2, 2, 20) explicitly, so nothing in this method depends on the date
		// being set first.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 20), "Blocks", ChangeType.Fixed, new string[]
		{
			"the ACB is now checking the enemy speed instead of the ACB vehicle's speed [BUGS-98]"
		});
		// Date for V(2, 2, 20). Six more entry calls for that V follow, the last being a second
		// "Blocks" call with ChangeType.Improved to go with the Fixed one above.
		configurationManagement.SetReleaseDate(new V(2, 2, 20), new System.DateTime(2018, 9, 6), "");
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 20), "Gridcasting", ChangeType.Improved, new string[]
		{
			"Grid casting for FTD has been separated from the rest of the codebase and made more testable/tested",
			"Structural sloped blocks now use a full mesh collision detector to return the correct normal angles and thickness"
		});
		// Five "Regressions" texts under Fixed for V(2, 2, 20).
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 20), "Regressions", ChangeType.Fixed, new string[]
		{
			"You can no longer fire radar buoys without adequate radar buoy holders [BUGS-196]",
			"All wheels moved into 'main' propulsion mode to avoid bug where those on a sub construct do not work [BUGS-161]",
			"left/right/centre mouse no longer called mouse0, mouse1,mouse 2 [BUGS-193]",
			"Saving an unconnected missile gantry no longer stops the saving of the vehicle [BUGS-190]",
			"Explosions can now be visually very large, when the explosion radius is very large [BUGS-155]"
		});
		// Two "Balance" texts. The ranges and multipliers inside them are characters in a string;
		// nothing here computes with them.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 20), "Balance", ChangeType.Improved, new string[]
		{
			"Frag cone angle damage multiplier changed from 0.66-3 at 1-180° to 0.66-2.5. 180° should be a less obvious choice now.",
			"APS HE/frag/EMP/flak warhead kinetic damage multiplier down to 2.5 from 3.5. HE/frag AP modifier up to 1.5 from 0.4. This means APHE is mostly unchanged, HP/HE/frag brought in line a bit."
		});
		// Six "APS" texts marked Improved.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 20), "APS", ChangeType.Improved, new string[]
		{
			"Shaped charges now spawn all their frags on hitting the first airgap",
			"When a shaped charge's jet hits a non-structural block it uses up as many particles as necessary to kill it, then spawns the rest in the newly created hole",
			"Penetration factor slider goes from 0.5 (half metric, double frag count) to 2 (double metric, half frag count)",
			"Penetration metrics reduced across the board, lower calibers are in the 5-20-ish range, higher 8-36 (very rough guidelines)",
			"The distance between shields and first contact doesn't affect penetration metric",
			"If a copper jet runs out of metric before reaching air/non-structural components it won't do anything"
		});
		// Three "Gameplay" texts marked Fixed. The figures inside them are text only.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 20), "Gameplay", ChangeType.Fixed, new string[]
		{
			"EMP algorithm improvement, charges won't lose up to 18K damage in Heavy Armor beams",
			"HUD damage display only shows actual kinetic damage done (a 15K damage projectile hitting a metal beam will now only report 2100)",
			"HUD damage display in the upper right won't stay indefinitely if lots of damage instances happen in a short time"
		});
		// Second "Blocks" call for V(2, 2, 20). The first used Fixed and this one uses Improved;
		// the helper's one ChangeType per call keeps them as two calls.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 20), "Blocks", ChangeType.Improved, new string[]
		{
			"Blocks like 3m turret bases should be able to repair if any of their base touches a valid block now [BUGS-200]"
		});
		// Date for V(2, 2, 21). The calls right after it are the first to use AddToLatestVersion,
		// which takes no V. The only thing in this method tying them to V(2, 2, 21) is that they
		// sit below this line and above the next SetReleaseDate, so moving one across a
		// SetReleaseDate line changes which date line it follows.
		configurationManagement.SetReleaseDate(new V(2, 2, 21), new System.DateTime(2018, 9, 7), "");
		// AddToLatestVersion arrays alternate heading and text, heading first. Here four strings
		// make two pairs, both headed "Blocks": ("Blocks", railing text) and ("Blocks", paddle
		// wheel text). Every array passed to this method has an even length; adding a text without
		// its heading would break that alternation for every string after it.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Blocks",
			"Added a railing block, same as the paddle wheel but with no executable code",
			"Blocks",
			"Paddle wheel is now affected by the subconstruct's motor buff from motor drive of spin block."
		});
		// One pair with heading "Blocks", marked Fixed. The ChangeType is the first argument and
		// the only one besides the array.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Blocks",
			"ACB propulsion command now works in manual, not only under AI control"
		});
		// A second Added call for the same section, separated from the first by the Fixed call.
		// Each call carries its own ChangeType, so calls of one type need not be adjacent.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Blocks",
			"ACB water, air, primary, secondary and tertiary commands"
		});
		// The explicit-V helper is used again for V(2, 2, 21), after AddToLatestVersion calls for
		// the same section. This call names its V itself, so it does not rely on sitting under the
		// date line the way the calls above do.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 21), "Balance", ChangeType.Improved, new string[]
		{
			"Dediblades got a soft speed limit of 50m/s"
		});
		// Four "APS" texts for V(2, 2, 21). This is the last entry call in the method that names a
		// V; every entry call after it uses AddToLatestVersion.
		configurationManagement.AddManyForTheSameThing(new V(2, 2, 21), "APS", ChangeType.Improved, new string[]
		{
			"Adjustable HEAT factor range is now 0.5-1 instead of 0.5-2",
			"HEAT penetration metric scales with the square of HEAT factor (0.5 has 1/4 the metric of 1), metrics increased by 25% across the board",
			"HEAT frag count rescaled so max is lower/min is higher",
			"HEAT cone angle to 30° from 15° (more consistent damage that's a bit worse on a perfect 90° hit)"
		});
		// Date for V(2, 2, 22). From here to the end, only SetReleaseDate lines name a V, so they
		// alone divide the AddToLatestVersion calls that follow into sections.
		configurationManagement.SetReleaseDate(new V(2, 2, 22), new System.DateTime(2018, 9, 10), "");
		// Unlike the array helper, one AddToLatestVersion call can carry several headings. These
		// four strings give a "Technical" pair and a "Sound" pair, both under ChangeType.Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Technical",
			"Content change logs automatically imported into the main change log [FTD-217]",
			"Sound",
			"Repetative / continuous sounds (engines, sea creak, turrets) now attenuate over time so you don't have to listen to at max/any volume forever. Customisable in sound options menu. [BUGS-221] [FTD-218]"
		});
		// Eight strings make four pairs, headed Missiles, Blocks, Blocks, Missiles. Headings
		// inside one array need not be grouped or sorted.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Missiles",
			"Missile Manoeuvre axis system fixed- missiles (especially one turns missiles/torpedos) should have less problems now. [BUGS-191] [BUGS-242]",
			"Blocks",
			"Wings that are placed upside down now also provide lift [BUGS-218]",
			"Blocks",
			"Dediblade spiners once again listen to the motor drive (regression from 2.2.15) [BUGS-153]",
			"Missiles",
			"Missile thrusters work when underwater if in a dry space- this includes all missile gantry blocks. This fixes a regression from 2.2.17. [BUGS-211]"
		});
		// A single "System" pair under Fixed, passed in its own call after the four Fixed pairs
		// above.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"System",
			"Less memory footprint for explosions [BUGS-198]"
		});
		// V(2, 2, 22), V(2, 2, 23) and V(2, 2, 24) all get the same DateTime; this call sets it
		// for the middle one.
		configurationManagement.SetReleaseDate(new V(2, 2, 23), new System.DateTime(2018, 9, 10), "");
		// Fourteen strings make seven pairs, and the last four pairs all repeat "Gridcasting". The
		// layout has no shared-heading form, so the heading is restated before every text.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Regressions",
			"Subobject repairing regression fixed [BUGS-208]",
			"Block stats",
			"Issues of ticket [BUGS-212] addesssed, with exception of CRAM heavy barrel costs",
			"Blocks",
			"Decorative railing now placeable on fortress / structure [BUGS-215]",
			"Gridcasting",
			"Number of hit elements now limited correctly, when sub constructs are involved [FTD-13, FTD-51]",
			"Gridcasting",
			"Grid casting has a better approach to air interface calculation [BUGS-205]",
			"Gridcasting",
			"Explosions on the very extreme edge of the vehicle work properly again [BUGS-108]",
			"Gridcasting",
			"HEAT correctly recognises air gaps between spaced armour [BUGS-204]"
		});
		// Four "Wheels" pairs under Improved, eight strings in all.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Wheels",
			"Wheel suspension can now be configured",
			"Wheels",
			"Turning wheels can now be configured to turn in the opposite direction if placed on the rear of the vehicle (default setting)",
			"Wheels",
			"Drive wheels can now be configured in 'Tank mode' in order to be able to turn like a tank (off by default)",
			"Wheels",
			"It is now possible to copy the current wheel configuration on all the wheels on the same side"
		});
		// Third V in the run that shares one DateTime.
		configurationManagement.SetReleaseDate(new V(2, 2, 24), new System.DateTime(2018, 9, 10), "");
		// Ten strings make five pairs, headed Regressions, Multiplayer, Blocks, Avatar and
		// Regressions, all under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Regressions",
			"Stacking many SubConstruct do not freeze FtD anymore [BUGS-225]",
			"Multiplayer",
			"Spawning subconstructs like the prefabs in the inventory now works across multiplayer games without causing a desync [BUGS-68]",
			"Blocks",
			"Dediblade max speed set to 100m/s, not 50m/s",
			"Avatar",
			"Avatar has rudimentary ability to walk up slopes now",
			"Regressions",
			"Loading a subconstruct with many subconstructs on it now initiates them all properly [BUGS-259]"
		});
		// Three pairs under Added, each with a different heading.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Blocks",
			"Added an articulated paddle that only applies force in the vehicle's forwards direction",
			"Pathfinding",
			"Pathfinding codebase for FTD combined with that of FS. FTD pathfinding for naval AI expected to improve [FTD-221]",
			"Technical",
			"An automatically incrementing 'build revision' number has now been added to handle hot fixes without version changes. [FTD-224]"
		});
		// V(2, 2, 25) and V(2, 2, 26) share one DateTime.
		configurationManagement.SetReleaseDate(new V(2, 2, 25), new System.DateTime(2018, 9, 14), "");
		// One "Missiles" pair under ChangeType.Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missiles",
			"One turn disables permanently once a 'real' seeker makes it's first detection [BUGS-260]"
		});
		// Eighteen strings make nine pairs. Both "Regressions" and "Regression" appear as
		// headings, and as separate strings they are not the same heading value.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Regressions",
			"Building structures places them in the wrong place [BUGS-255]",
			"Regressions",
			"Sloped block hit recognition is annoying in mouse build mode- behaviour reverted.",
			"UI",
			"Issues with fleet / force selection across the three levels of strategic control now fixed [BUGS-257]",
			"Wheels",
			"You can no longer set the suspension spring length to be zero, which causes issues [BUGS-240]",
			"Regressions",
			"The reflection intensity of the default basic cubemap is now controlled by the reflection intensity slider, allowing you to turn it off as well. [BUGS-264]",
			"Regressions",
			"Fixed an issue where the first patrol order would automatically be treated as being completed, instantly",
			"Regressions",
			"Paddle wheels no longer break the vehicle when undergoing the f_PatchStartPosrame change [BUGS-242]",
			"Regression",
			"Fixed an issue trying to load a vehicle where certain blocks should not be placeable [BUGS-216]",
			"Physics",
			"Fixed an issue which appeared to make dead blocks still count in the drag calculation"
		});
		// A second Fixed call in a row for the same section, with five pairs. Splitting Fixed
		// entries across two calls still passes each of them with ChangeType.Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Gridcasting",
			"Fast shells fly through vehicles at edge of play area [BUGS-241]",
			"Gridcasting",
			"Merged multiple function calls to single function and fixed rare case of shells flying through vehicles from outside area of play [BUGS-241]",
			"Regression",
			"Fixed an issue where inertial fused shells would not deactivate after skimming and exlpoding",
			"Regression",
			"Fixed an issue where inertial fused cram shells would not deactivate after skimming and exlpoding",
			"Regression",
			"Changed advanced cannnon shell drag calculation to also work at high velocities [BUGS-268]"
		});
		// Three pairs sharing one heading, passed under ChangeType.Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Lua",
			"Fixed LuaBinding.GetSubConstructInfo only working for spinners",
			"Lua",
			"Added a 'SubConstructIdentifier' field to BlockInfo",
			"Lua",
			"Added the 'Valid' field of BlockInfo to the BlockInfo help description"
		});
		// Shares the DateTime of V(2, 2, 25).
		configurationManagement.SetReleaseDate(new V(2, 2, 26), new System.DateTime(2018, 9, 14), "");
		// Two "Blocks" pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Blocks",
			"Added a 'mimic' block that is a decorate block that can take the mesh of any of the blocks in the game. It can also orientate it, position it and scale it. [FTD-251]",
			"Blocks",
			"Rudder, jet(s) and propeller(s) now have smoothly increasing force outputs so they cannot go from +1 to -1 in one frame"
		});
		// Three pairs under Improved, with three different headings. One text holds a bracketed
		// tag with no space before it; it stays part of the string.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Modding",
			"Refactored construct module code and the attributes that put a module into the game[FTD-42]",
			"Blocks",
			"Sail attachments, blocks and weather vanes now have reduced drag",
			"Physics",
			"Vehicles now have high friction on terrain [BUGS-335]"
		});
		// Twenty-two strings make eleven pairs, with singular and plural forms of the "Regression"
		// heading each passed exactly as written.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Ocean",
			"Fixed the flickering of the water pumped effect when the camera moves [BUGS-234]",
			"Regression",
			"Mass slider in game config panel now works again [BUGS-267]",
			"Regression",
			"Jet particle trails no longer get stretched when the reference frame jumps",
			"Regression",
			"Missiles resettting to default missiles fixed [BUGS-290] [BUGS-269]",
			"Regressions",
			"Air balloons now function correctly for client in multiplayer [BUGS-258]",
			"Regressions",
			"All new wheel settings are correctly applied to the physical wheel model after load now [BUGS-238]",
			"Regressions",
			"Explosions now make visuals and sound on the client in multiplayer [BUGS-278]",
			"Blocks",
			"Mimic block when loaded as part of a sub object now works [BUGS-301]",
			"Regressions",
			"Qualification mode no longer crashes when a missile is fired [BUGS-298]",
			"Multiplayer",
			"Rubber-banding of client vehicles when frame shifted in multiplayer fixed [BUGS-338]",
			"Multiplayer",
			"Mouse based shift to replace in build mode now works on clients [BUGS-317]"
		});
		// Four pairs, all headed "Blocks", under Fixed. This is a second Fixed call for the
		// section, after the eleven-pair one above.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Blocks",
			"ACB complex key various bugs fixed",
			"Blocks",
			"ACB enemy/target altitude bounds fixed [BUGS-195]",
			"Blocks",
			"ACB range not shared in MP fixed [BUGS-243]",
			"Blocks",
			"ACB steam valve control now works [BUGS-337]"
		});
		// Date for V(2, 2, 27). Twenty-four AddToLatestVersion calls follow before the next date
		// line, most of them under missile-related headings.
		configurationManagement.SetReleaseDate(new V(2, 2, 27), new System.DateTime(2018, 10, 2), "");
		// Five pairs with five different headings, all under ChangeType.Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Constructs",
			"Rendering approach for chunks has changed, and a new construct module for efficiently rendering rotating drive shafts / crank shafts / anything that rotates on an axis has been added [FTD-263]",
			"Modding",
			"The vehicle event scheduling system has been refactored a bit [FTD-264]",
			"Land",
			"Spin blocks in motion now create propulsive forces when they hit the ground- this allows large rubber wheels and some styles of walkers to be made [FTD-265]",
			"Lua",
			"Major additions to Lua: reworked Components and additions to Weapons, Self Awareness, SubConstructs and Misc.",
			"Lasers",
			"Added in a laser cutter component that creates a powerful melee weapon using the laser system [FTD-240]"
		});
		// Four pairs under Fixed, two of them headed "Regressions".
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Missiles",
			"Remote guidance when under manual control can aim at the specific player aim point now.",
			"Wheels",
			"Tank mode wheels are now controlled well by AI and work when forward speed request is high",
			"Regressions",
			"Mouse based building shift to replace stopped working in mirror mode [BUGS-357]",
			"Regressions",
			"Missile control blocks that have been killed and repaired stopped working [BUGS-350]"
		});
		// Twelve strings make six pairs, every one headed "Missile gauges", under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile gauges",
			"Small/medium/large missiles (S/M/L from now on)",
			"Missile gauges",
			"S has 4 missiles/launchpad and each gantry holds 4x4 missile components",
			"Missile gauges",
			"M is the current size",
			"Missile gauges",
			"L launchpads and gantries are 2x2 and 1m high, each gantry contains 1 missile component",
			"Missile gauges",
			"Reload time of a launchpad is 10 * SQRT(LENGTH_IN_METER)",
			"Missile gauges",
			"Missile lifetimes are 10/20/40 seconds, 20/40/80 for bombs and torpedos"
		});
		// Ten strings make five "Missile cost" pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile cost",
			"Each launchpad costs 600 materials, 2400 for large",
			"Missile cost",
			"Each gantry costs 200, 800 for large",
			"Missile cost",
			"Launchpads that contain missile components cost 400/3200",
			"Missile cost",
			"Lua transceiver cost up to 2000",
			"Missile cost",
			"Ammo cost is 100(?)/cubic meter of gantry (3m S missiles 4x75, 6m M missiles 600, 12m L missile 4800)"
		});
		// Fourteen strings make seven "Missile health" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile health",
			"Missile HP is the sum of component HPs",
			"Missile health",
			"Missile component base HP is 20/200/3000, each type has its own modifier on that",
			"Missile health",
			"Thumper head, body, harpoon/cable 100%",
			"Missile health",
			"EMP/HE/frag warheads, thrusters and IR/radar/laser guidances 20% ",
			"Missile health",
			"Lua transceiver/remote guidance 10%",
			"Missile health",
			"Single pixel IR seeker, torpedo sonar, torpedo propeller modifier is 50%",
			"Missile health",
			"Fuel/fins/everything else 40%"
		});
		// Six "Missile hardkill" pairs under Improved. The degree sign and tilde in them are plain
		// characters.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile hardkill",
			"LAMS damage down to 20% of the previous value (uses the same amount of laser energy)",
			"Missile hardkill",
			"LAMS inaccuracy down to 0.05°",
			"Missile hardkill",
			"LAMS attenuation ~75% at 500m, ~49% at 1000m",
			"Missile hardkill",
			"LAMS node material cost up to 200",
			"Missile hardkill",
			"Flak damage up from 20% of HE to 30% of HE",
			"Missile hardkill",
			"Flak radius multiplier down to 2.5 from 4 (~76% the previous final value with the damage change)"
		});
		// Eighteen strings make nine pairs under Added, all headed "Missile hatches and gantries".
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Missile hatches and gantries",
			"Hatches added: 4x4 large hatch, 2x1 normal M hatch, 1x2 aerodynamic M hatch(less durable than the 2x1), 1x1 S hatch. The S/M hatches also contain a 1m gantry",
			"Missile hatches and gantries",
			"Hatches have a bit below HA level weight and durability. They are not structural",
			"Missile hatches and gantries",
			"Gantry durability up, a bit below metal HP and 20 armor",
			"Missile hatches and gantries",
			"All sizes have 2 launcher/gantry types: normal and rail",
			"Missile hatches and gantries",
			"Both gantry versions cost the same, rail gantries have half the HP and 1/4 the weight",
			"Missile hatches and gantries",
			"Rail gantries can't have hatches/ejectors/lua transceivers but are as aerodynamic as a 4m slope",
			"Missile hatches and gantries",
			"Rail launchers can connect to gantries on both sides",
			"Missile hatches and gantries",
			"Rail launchers have an invisible version for aesthetic purposes",
			"Missile hatches and gantries",
			"Launchpads missing a gantry won't reload"
		});
		// Twenty-two strings make eleven "Missile speed" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile speed",
			"Maxed out variable thruster speeds are ~240/220/200 m/s for 3/6/12m S/M/L missiles",
			"Missile speed",
			"Torpedos are ~90/80/70 m/s",
			"Missile speed",
			"Highest practical missile speed is ~400m/s (2m long S with SR thruster)",
			"Missile speed",
			"Fuel tank capacity doubled (1000/10000/100000)",
			"Missile speed",
			"Variable thruster limit 300/3000/30000",
			"Missile speed",
			"Short range thruster is fixed 450/4500/45000 output and 600/6000/60000 fuel/sec, 5 sec max",
			"Missile speed",
			"Torpedo limit 200/2000/20000, 80/800/8000 fuel/s at max",
			"Missile speed",
			"Variable thrusters/torpedo propellers can also set a start delay",
			"Missile speed",
			"Radar/IR/laser guidance 60% drag, single pixel/thumper/torpedo sonar 40%",
			"Missile speed",
			"Fins 200% drag, secondary torpedo propeller 400%, sonar/radar buoys 500%",
			"Missile speed",
			"Drag reduction is linear from 100% at 0 altitude to 50% at 500m (missiles are still faster higher up, but aren't off-the-charts)"
		});
		// Six "Missile agility" pairs. The formula-like text inside them is not evaluated anywhere
		// in this method.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile agility",
			"Turnrates decreased across the board",
			"Missile agility",
			"Fin force is proportional to the distance from the the center of the missile. Putting fins in the front come with a speed reduction/warhead offset but increases agility more than the 2nd fin in the back.",
			"Missile agility",
			"Turnrate is reduced by SQRT(LENGTH_IN_METER), so a 3m S missile turns twice as fast as a 12m L with the exact same components.",
			"Missile agility",
			"Turnrate is reduced at very low speeds, for now linear increase from 0% at 0 m/s to 100% at 100 m/s (high speed scaling )",
			"Missile agility",
			"Faster missiles are clumsier, turnrate decreases linearly with speed down to 30% at 600 m/s.",
			"Missile agility",
			"Fins are weaker higher up, turnrate decreases linearly from 100% to 50% at 500m. Combined with speed bonus higher up this means turning is still practically disabled at 500m+."
		});
		// Seven "Missile damage" pairs. The '^' in one text is inside a string literal, so it is a
		// plain character, not the C# operator.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile damage",
			"All missiles do some speed-based thump damage, adding bodies/thumpers increase this (1 body adds as much damage as 20 normal components, thumper is worth 1.5 bodies).",
			"Missile damage",
			"Replacing 1 normal warhead with a body means losing ~50% damage but gaining lots of HP. Missile impacts have 20 AP.",
			"Missile damage",
			"All warhead scaling is linear.",
			"Missile damage",
			"HE damage is 400/4000/40000 per warhead, radius is TOTAL_DAMAGE^0.33 (~33-50m for L missiles)",
			"Missile damage",
			"EMP damage is 200/2000/20000",
			"Missile damage",
			"Frag damage is 15x400, 30x2000, 60x10000 with all sizes having 6 AP",
			"Missile damage",
			"Underwater HE damage bonus down to 50%"
		});
		// Four pairs under Added, all headed "Missile remote guidance".
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Missile remote guidance",
			"New missile component: remote guidance. 100% drag, 10% base HP, not limited to nose",
			"Missile remote guidance",
			"Follows the aimpoint of the attached LWC, or the player aimpoint if the missile's weapon slot is selected",
			"Missile remote guidance",
			"Each missile in the air needs general purpose processing power to function. If there is not enough GPP available its aimpoint will be off(right now by ~5m for every 10% missing)",
			"Missile remote guidance",
			"AI mainframe cost up to 400, GPP card cost up to 200"
		});
		// Five pairs under Added, headed "Missile signal jammer".
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Missile signal jammer",
			"New AI block: signal jammer, attaches to mainframes/connectors",
			"Missile signal jammer",
			"Uses power and interferes with enemy electronics(read: remote guidance missiles)",
			"Missile signal jammer",
			"Currently uses 100-10000 power, that translates to 0.1-1 jamming strength in a ~300-1000m radius. Strength decreases further from the jammer",
			"Missile signal jammer",
			"Each 0.1 strength adds ~1.5m inaccuracy to enemy remote guided missiles(only the strongest counts)",
			"Missile signal jammer",
			"This means small fighters can get away with 100-200 power and have a decent defense against remotes(or a carrier can cover them from up to 1Km out)"
		});
		// Eighteen strings make nine "Missile interceptor" pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile interceptor",
			"Interceptor heads are only available on M missiles",
			"Missile interceptor",
			"Interceptors have 3 charges, they use them all at once: main target + 2 additional missiles if there are any in range, otherwise the charges are wasted",
			"Missile interceptor",
			"Charge damage is 6 * BASE_HP_OF_M_MODULE, 1200 right now",
			"Missile interceptor",
			"Charge range is 35m",
			"Missile interceptor",
			"Interceptors prioritize targets larger than themselves(+also take range and angle into account)",
			"Missile interceptor",
			"Interceptors coordinate, they will assign enough damage to comfortably kill the target and prioritize finishing missiles others already got a lock on",
			"Missile interceptor",
			"They retarget if the have missed their contact or the target is destroyed",
			"Missile interceptor",
			"Interceptors only trigger if they are very close or have started to move away from the target but are still in range(goal is to get in the middle of swarms)",
			"Missile interceptor",
			"All countermeasures are even more WIP than the rest, numbers are just illustrations"
		});
		// Three "Missile internal space" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile internal space",
			"APN, TPG and 1-turn are now small components: only take 1/2 the volume of an S component, 1/16 of M, 1/128 of L",
			"Missile internal space",
			"The rest can be filled with fuel, HE, EMP or be reinforced for health/thump damage(body). Launchpads got a slider with these options",
			"Missile internal space",
			"Final component health will be the volume-weighted average of APN/TPG/1T (40%) and the filler's health modifier (body 100%, fuel 40%, HE/EMP 20%)"
		});
		// Nine pairs under Improved. The degree signs and slashes inside them are plain text.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile launch/triggering",
			"Missiles with 0°/0° ejection angle and downwards facing bombs are moving on rails, won't deviate from the launchpad until they completely leave it",
			"Missile launch/triggering",
			"Missiles that didn't leave the launching vehicle can only damage it if the go faster than 75 m/s (below that they only bounce around on collisions)",
			"Missile launch/triggering",
			"After they left the vehicle all non-terrain contact will trigger the full impact damage",
			"Missile launch/triggering",
			"Impact damage uses the relative velocity of the missile and the target hit (head on collision more damage, hitting a plane from behind less)",
			"Missile launch/triggering",
			"Explosion triggered by missile impacts/destroying missiles only happens if warhead arming delay is over(and impact is not on the launcher if there is a safety fuse on the missile)",
			"Missile launch/triggering",
			"Missile use new gridcast hit detection, can't teleport through armor",
			"Missile launch/triggering",
			"Overall launching is much more lenient, no more scattering",
			"Missile launch/triggering",
			"EMP/harpoons/flares now still work if impact damage destroys the block hit (EMP can jump 6m, harpoons/flares 3m to the nearest block)",
			"Missile launch/triggering",
			"harpoons/flares now still work if EMP damage destroys the block hit"
		});
		// Four pairs under Added for the "Missile secondary propeller" heading.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Missile secondary propeller",
			"New component: secondary torpedo propeller, a wide rotating rim hanging over normal thrusters",
			"Missile secondary propeller",
			"Can only be placed after a short range/variable thruster",
			"Missile secondary propeller",
			"Same options/output as a normal prop",
			"Missile secondary propeller",
			"The only component with double mass and has twice the drag of fins(slightly worse agility/acceleration and is ~20% slower than a dedicated missile/torpedo)"
		});
		// Four "Missile fuses" pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile fuses",
			"Safety fuse only takes half the volume of an S module, rest can be filled up with useful things",
			"Missile fuses",
			"Proximity fuse only available on M/L missiles",
			"Missile fuses",
			"Proxy takes up volume equal to 20% of an M missile component",
			"Missile fuses",
			"Proxy should be a bit more reliable now, not terribly useful but those so inclined can go squirrel hunting with L missiles"
		});
		// Six "Missile ejectors" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile ejectors",
			"If launchpad has 0°/0° ejection elevation/azimuth thrusters and propellers give a base launch speed: SR thrusters 100 m/s, torpedos(only primary) 50 m/s, S/M/L variable thrusters 40/20/10",
			"Missile ejectors",
			"Each S/M/L ejector adds 75/50/25 speed (L heavy launchpad can take 8 ejectors)",
			"Missile ejectors",
			"Launchpads with hatches can't set ejection elevation/azimuth",
			"Missile ejectors",
			"Setting ejection azi/ele further from straight forward/backwards gradually reduces speed, down to 75% when either is 90°, 50% when both",
			"Missile ejectors",
			"Ejector addon cost up to 50",
			"Missile ejectors",
			"Variable thruster got a start delay parameter, 0-10s"
		});
		// Six "Missile LAMS" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile LAMS",
			"Options to target only projectiles with a diameter above X mm and/or below Y mm (missiles are 250/500/1000mm)",
			"Missile LAMS",
			"Option to target only out of water/under water projectiles",
			"Missile LAMS",
			"Option to stop firing when under smoke",
			"Missile LAMS",
			"Will look for another target when the previous one is starting to get further away",
			"Missile LAMS",
			"Stricter angle/distance checks",
			"Missile LAMS",
			"Less possible downtime against destroyed projectiles"
		});
		// Eighteen strings make nine "Missile harpoons" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile harpoons",
			"Winches are now attached to launchpads",
			"Missile harpoons",
			"Winches can only have 1 harpoon cable attached(won't let you fire a harpoon without a free winch)",
			"Missile harpoons",
			"Cable length is 300/600/1200 for S/M/L cable drums, half that for the harpoon itself",
			"Missile harpoons",
			"Cable strength is 500/2000/8000 for S/M/L",
			"Missile harpoons",
			"Winches need power to work and they can be configured to use up to as much power as the cable strength of the attached launchpad(like a fishing pole, it will ease up if the cable would break)",
			"Missile harpoons",
			"Each winch power provides 3 force(an M harpoon cable with maxed winch is 133% the force of a huge jet).",
			"Missile harpoons",
			"Half the harpoon force is applied at the mainconstruct's CoM, half at the contact point(part CoM to reduce flipping)",
			"Missile harpoons",
			"Cables break at max range",
			"Missile harpoons",
			"Both harpoons and cable drums are max health components"
		});
		// Three "Missile detection" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile detection",
			"All missiles/bombs in the air can be detected at a distance based on their size, even at 0 thrust",
			"Missile detection",
			"Thrust-based detection range scales with the ~square root of thrust",
			"Missile detection",
			"Passive sonar only picks up torpedos at a range that depends on their thrust"
		});
		// Three "Missile aiming" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile aiming",
			"APN changed, now it is affected by gravity",
			"Missile aiming",
			"Missile controller now aims dumbfires using the max speed of the first attached missile at the current altitude",
			"Missile aiming",
			"Missile controller now aims bombs using 70% the ejection speed of the first attached launcher"
		});
		// Four "Missile movement" pairs. The percentages are text, not values this method reads.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile movement",
			"Fin bonus speed and cheat method reworked into 'gliding'",
			"Missile movement",
			"Anything with fins can glide, redirect their velocity(from gravity/turns) to a forward pointing one",
			"Missile movement",
			"Conversion rate depends on angle of missile and velocity, 100% at 0°, 50% at 90°, 0% at 180°, with 20% loss",
			"Missile movement",
			"Conversion rate is further reduced at very low speeds, 0% at 0 m/s, 100% at 30 m/s"
		});
		// Three pairs with three different headings, the last call before the next date line
		// closes the V(2, 2, 27) section.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"APS",
			"Advanced cannons can now be set to aim using high arcs instead of only low arcs",
			"Lua",
			"Functions added to get the propulsion inputs issued by AI and the player",
			"UI",
			"Weapon UIs moved to the new UI format"
		});
		// Date for V(2, 2, 28); four AddToLatestVersion calls follow before the next date line.
		configurationManagement.SetReleaseDate(new V(2, 2, 28), new System.DateTime(2018, 10, 15), "");
		// Twenty strings make ten pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Blocks",
			"Glass square corner 1m right had the drag setting of the left variant. Now fixed. [BUGS-374]",
			"Blocks",
			"Timescale inconsistencies with sail winches, hydrofoils and spin blocks fixed [BUGS-376]",
			"Blocks",
			"Code for rotating turrets and spin blocks tided up. Slow moving spinners now actually rotate correctly [BUGS-376]",
			"Regressions",
			"Missile controller UI now openable",
			"Regressions",
			"Fix to non PRB rendering of tiled structural components",
			"Regressions",
			"Missiles resetting to default now fixed",
			"Regressions",
			"Fixed an issue with laser designated missiles (not) using other lasers on the vehicle",
			"Regressions",
			"Readded the 'Allow fire when partially charged' button to the railgun UI [BUGS-383]",
			"Regressions",
			"Fixed various bugs in the new lua functions [BUGS-384]",
			"Multiplayer",
			"Mimic is synced over network [FTD-251]"
		});
		// Six "Failsafes" pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Failsafes",
			"Failsafes won't use cached values that are older that 1 second",
			"Failsafes",
			"Fixed failsafes not working correctly for missiles",
			"Failsafes",
			"Failsafes can now optionally check for friendly vehicles",
			"Failsafes",
			"Failsafes can switch targets when a friendly is in the way instead of holding fire",
			"Failsafes",
			"Switched to the new UI",
			"Failsafes",
			"Improved performance of existing failsafe functionality"
		});
		// Two pairs under Added with different headings.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Missiles",
			"Added a slider for the one turn to control the flight path",
			"Weapons",
			"Weapons now use the correct gravity when aiming"
		});
		// Two pairs under Fixed, ending the V(2, 2, 28) section.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Lua",
			"Fixed hologram projectors and poster holders not updating after setting float logic",
			"Lua",
			"Lua description fixes"
		});
		// First date for a V built as V(2, 3, 0). The final 0 is passed explicitly rather than
		// using the two-argument form seen for V(2, 2).
		configurationManagement.SetReleaseDate(new V(2, 3, 0), new System.DateTime(2018, 10, 19), "");
		// Three pairs under Added, two headed "UI" and one "Rendering".
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"UI",
			"You can swap tabs in the new UI system by pressing [ and ]. They keys are remappable",
			"UI",
			"When you move or resize a UI element (of the new UI system), those changes are saved (for a resolution and font size)",
			"Rendering",
			"Non PRB shaders now use triplanar mapping for structural components, like the PBR shaders do"
		});
		// Fourteen strings make seven pairs, all headed "Missiles", under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Missiles",
			"Ejectors are now properly attached to the large gantry and don't glow red showing an apparent 'disconnection'",
			"Missiles",
			"Gantries need to have the same forward direction as launch pads in order to connect. Fixes some issues with large rail missiles",
			"Missiles",
			"Torpedoes no longer consider gravity for aiming",
			"Missiles",
			"Torpedoes now use the correct speed when aiming",
			"Missiles",
			"Fixed turrets with missiles using the wrong information for aiming",
			"Missiles",
			"Missiles are no longer assumed to inherit the velocity of the parent vehicle for aiming",
			"Missiles",
			"Fixed bug in interceptors that causes it to destroy all enemy missiles"
		});
		// Two pairs whose heading contains square brackets. They are ordinary characters in the
		// string.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Steam engine [experimental]",
			"Overhaul of the way the rotating blocks takes damage, any rotating block can now be damaged (not only the pistons)",
			"Steam engine [experimental]",
			"The gears maximum safe rotation speed will now decrease when rotating components are added to it. Using cased cranks is better, shaft bearing blocks even increase the max safe rotation speed of the assembly"
		});
		// Twelve strings make six pairs under Added, with the same bracketed heading as the
		// Improved call above.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Steam engine [experimental]",
			"Shaft bearing block: increase the max safe rotation speed of the assembly",
			"Steam engine [experimental]",
			"Shaft shift-axis: allow to shift the axis of the shaft by one meter (must be connected to a standard shaft block, not a crank or even a propeller shaft)",
			"Steam engine [experimental]",
			"Propeller shaft: new type of shaft, used after a reduction gear and allowing to connect a propeller to the steam engine",
			"Steam engine [experimental]",
			"Reduction gear: can be connected to any shaft block or propeller shaft block. It manages the transition between the steam engine and the propeller rotation speeds, the more you add, the more responsive the propeller is",
			"Steam engine [experimental]",
			"Sealed propeller shaft: it is a 2m long propeller shaft which allow you to place any other block in the second part, allowing you to seal your ship while letting the propeller shaft going through",
			"Steam engine [experimental]",
			"Steam-propellers: specific propellers which must be attached to a shaft propeller. It cannot rotate faster than the rotation speed of the main shaft, and its speed is reduced if the steam engine do not provide enough energy"
		});
		// Two pairs under Added with different headings.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"CRAM",
			"Added high arc options to CRAM cannons as well",
			"PID",
			"Updated the UI to the new format"
		});
		// Twenty-four strings make twelve pairs, all headed "Steam-propeller", under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Steam-propeller",
			"The propeller shaft texutre is now different from the engine shaft texture to help differentiate them",
			"Steam-propeller",
			"There is now a mirrored version of the large reduction gear",
			"Steam-propeller",
			"Transition to the shaft added to the propeller models",
			"Steam-propeller",
			"The medium propeller of the small gearbox has been removed",
			"Steam-propeller",
			"The propellers now consume some (very few) of the energy generated by the steam engine",
			"Steam-propeller",
			"The propellers are less heavy",
			"Steam-propeller",
			"The propeller shaft blocks are now a lot more durable and should resist against most explosions",
			"Steam-propeller",
			"The tooltip indicating the state of the steam engine now display more information and is a lot more readable",
			"Steam-propeller",
			"The blocks descriptions better describe how they are connected to each other (an update of the steam build help will be done at some point)",
			"Steam-propeller",
			"The propeller shaft can now rotate faster than the engine shaft, by x1.5 per reduction gear",
			"Steam-propeller",
			"Part of the propeller shaft weight is now added to the total assembly weight, depending on the command sent to the propeller (0: no weight added, 1: full weight added)",
			"Steam-propeller",
			"The friction coefficient applied to the main assembly is now only based on the number of reduction gears"
		});
		// Two "Steam-propeller" pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Steam-propeller",
			"The small sealed propeller shaft now works as intended",
			"Steam-propeller",
			"The 1m propeller is now working as intended"
		});
		// Two "Weapons" pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Weapons",
			"All fragmentation warheads now create an actual cone of fragments instead of a square-base pyramid",
			"Weapons",
			"Fragments are now evenly distributed (on average) instead of concentrated at certain directions"
		});
		// Four pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Missile turning thrusters",
			"New component: turning thruster. Gives 2.5x as much turning force as a fin in the same position, not affected by air density, uses fuel.",
			"Missile turning thrusters",
			"Uses up 1 fuel tank in 5 seconds",
			"Missile turning thrusters",
			"Only engages when the angle to the target is above 10°, has a 5° inaccuracy",
			"Missile turning thrusters",
			"2 parameters: start delay and fuel budget(in % of total fuel on missile)"
		});
		// Four "Missile firing modes" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile firing modes",
			"3 firing modes adjustable on the controller: Continuous, Salvo, Full salvo",
			"Missile firing modes",
			"Continuous: is the current behavior, fire 1 missile on a trigger pull. Fire all at once if stagger is 0.",
			"Missile firing modes",
			"Salvo: fire every missile of every launcher once on a trigger pull. Also stops if it can't fire missiles in a stagger step. Fire all at once if stagger is 0.",
			"Missile firing modes",
			"Full salvo: same as salvo, but won't start firing until all launchpads not missing a gantry are fully loaded."
		});
		// A single "LAMS improvement" pair.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"LAMS improvement",
			"New target type options: missile only, cannon shell only or everything"
		});
		// Ten strings make five pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile adjustments",
			"Turnrate now isn't reduced below 100 m/s",
			"Missile adjustments",
			"M interceptor base damage up from 800 to 1000",
			"Missile adjustments",
			"S missiles take more damage from interceptors(80-100 from a small one)",
			"Missile adjustments",
			"Regulators give 100% of the base lifetime instead of 50%",
			"Missile adjustments",
			"Explosion force against missiles reduced even more, 50% of the previous value(only the pushing force, damage dissipation comes later)"
		});
		// Three "Missile fixes" pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Missile fixes",
			"Interceptor damage ignoring distance to secondary targets fixed",
			"Missile fixes",
			"Guidance sampling interval up to the old value, TPG/APN should be better",
			"Missile fixes",
			"Slow forward launched missiles now won't stay attached to the parent craft"
		});
		// Second Improved call with the "Steam-propeller" heading in this section, after the
		// twelve-pair one above. Each call's pairs are passed in their own call.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Steam-propeller",
			"The propeller shaft now need less energy from the steam engine in order to reach its maximum rotation speed, it depends on the number of reduction gears"
		});
		// One "Steam-propeller" pair under Fixed, the last entry before the next date line.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Steam-propeller",
			"The propeller shaft weight is now initialized correctly, so the shaft won't lose rotation speed each time a steam block is added anywhere"
		});
		// Date for V(2, 3, 1); six AddToLatestVersion calls follow.
		configurationManagement.SetReleaseDate(new V(2, 3, 1), new System.DateTime(2018, 10, 23), "");
		// Three pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Missiles",
			"Missiles no longer explode underneath the target's armour [BUGS-418]",
			"APS",
			"Projectile tooltip now shows secondary head charge stats when following the shell [BUGS-372]",
			"Blocks",
			"Autocannon now works (after repair) if killed whilst firing [BUGS-392]"
		});
		// Three pairs under Fixed, one with the lower-case heading "steam engine", which differs
		// as a string from the other steam headings.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"steam engine",
			"Propellers in reverse now consume power instead of creating some [BUGS-417]",
			"Blocks",
			"Temporary fix to [BUGS-421] that was causing fast ships with the new modular big rudders to fly into space",
			"Game",
			"Mouse 3 and 4 can now be mapped to most things"
		});
		// Four pairs under Improved. The last text is long and holds quoted folder names in single
		// quotes.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"CRAM",
			"Increased cram projectile lifetime from 20s to 40s",
			"UI",
			"Credits updated",
			"APS",
			"Grav. compensators now increase effective time by 100% of base",
			"Modding",
			"'Item Duplicate and Modify' folder changed to 'ItemDup' to reduce path length and avoid errors in build process. The old folder name is still looked for and loaded if the new ItemDup folder does not exist."
		});
		// One "Physics" pair under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Physics",
			"Explosions going through SubConstructs at some angles [BUGS-333] [BUG-282]"
		});
		// Three pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Steam-propeller",
			"Steam values (gas volume, crank energy, etc.) are now consistent in slow-motion [BUG-415]",
			"Steam-propeller",
			"Steam propellers larger than 1m now have their force applied to their center",
			"Block",
			"Holograms now react correctly to light"
		});
		// One "Steam-propeller" pair under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Steam-propeller",
			"Steam propeller max force reduced by 25%"
		});
		// Date for V(2, 4, 0), the first V built with a middle argument of 4.
		configurationManagement.SetReleaseDate(new V(2, 4, 0), new System.DateTime(2019, 2, 25), "");
		// Twenty-six strings make thirteen pairs under Improved, with headings "Controls", "AI"
		// and "Modding" mixed.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Controls",
			"There are now two sets of player editable vehicle key mappings, one for a typical plane and one for a typical boat.",
			"Controls",
			"Water drive and air drive have been simplified into 'primary drive' and a 'secondary drive' and 'tertiary' drive have been added.",
			"Controls",
			"It is now possible to request hover up / hover down / strafe left / strafe right as well as five extra commands (A,B,C,D,E) and custom named commands",
			"Controls",
			"The Adv Controller input keys and three drives remain unchanged",
			"Controls",
			"The GP PID controller has it's settings separated into inputs and outputs and multiple outputs are now selectable.",
			"AI",
			"AI PIDs reworked a little bit for simplicity",
			"AI",
			"AI cards now provide one 'routine slot' for a 'behaviour' or 'additional' routine that is configured and saved in the AI mainframe. This change is backwards compatible with all old designs.",
			"AI",
			"AI control has been separated into three types of routine: 'behaviour', 'manoeuvre' and 'additionals'. This allows more customisation of the AI.",
			"Modding",
			"It is now easy to mod in a new AI behaviour, routine or manoeuvre.",
			"Controls",
			"Each functional block can now 'respond' to inputs (such as pitch up, roll left, A,B,C,etc) in various ways/magnitudes",
			"Controls",
			"Spin blocks can now be directly mapped to respond to controls in a much more sensible way",
			"Controls",
			"GP PIDs set to 'propulsion hover' will automatically migrate all upwards facing thrusters so that they can still control them in this new update",
			"Controls",
			"AI now directly controls the drives, rather than sending single frame commands"
		});
		// Forty-four strings make twenty-two pairs under Fixed, the largest array passed to any
		// call in this method. Many texts here begin with their reference tag instead of ending
		// with it; to this method that is only text order.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Spinners",
			"In the old version insta spin speeds were incorrectly calculated when power scale was not 1. Spinners configured like this are now faster than they used to be.",
			"Wheels",
			"The 'Mock Wheel' now does what it was supposed to do",
			"Physics",
			"[BUGS-632] vehicles spawned from blueprint spawner now calculate their drag correctly as they repair themselves",
			"Graphics",
			"[BUGS-501] Propellers and jets now scale particle count with the Particle Factor slider in the Performance tab of the options menu. Option added to disable particles from jets and propellers etc on a block by block basis.",
			"Graphics",
			"[BUGS-630] on Linux some steam engine part meshes did not load due to case sensitivity issues in the filenames",
			"Avatar",
			"[BUGS-654] bulkheaddoors and hatches now allow the avatar to pass correctly",
			"HUD",
			"[BUGS-655] Crosshair no longer drawn when HUD disabled (F9) when using wireless camera",
			"APS",
			"[BUGS-649] APS customisation UI tidied up a bit to stop ammo cost going offscreen",
			"AI",
			"[BUGS-647] Only non empty (or growing) resource zones are approached by the resource gathering AI behaviour now",
			"AI",
			"[BUGS-648] Added the 'cease movement below' slider back onto the land behaviour AI routine UI",
			"UI",
			"[BUGS-645] Console text input bar in AI UI disabled as not used",
			"Regressions",
			"[BUGS-646] PAC charge time reset to 1 second after load- this is now fixed.",
			"Regressions",
			"[BUGS-644] Water start balloon control fixed",
			"Regressions",
			"[BUGS-663] Piston now loads in the correct visual position again",
			"Regressions",
			"[BUGS-650] Fixed an issue with steam engine propulsion crashing vehicles/warping them into space",
			"Regressions",
			"Fixed the migration of roll and roll reverse thrusters from 2.3.1 to 2.4.0",
			"Regressions",
			"[BUGS-665] PID 'type' value not being synced or saved",
			"Engines",
			"[BUGS-595] Some illegal turbo->cyclinder and turbo->exhaust connections were previously accepted, these have been fixed.",
			"Graphics",
			"[BUGS-617] Fixed duplicate reflection on the water surface after LOD switch",
			"Graphics",
			"[BUGS-36] working on the fix of 1m sloped faces rendering black on AMD graphics card-hopefully fixed now.",
			"Missiles",
			"[BUGS-608] Now catching issues trying to load non existant missile parts- defaulting to body sections.",
			"Campaign",
			"[BUGS-569] dead player forces still see through fog of war- now fixed"
		});
		// One "Wheels" pair under ChangeType.Removed.
		configurationManagement.AddToLatestVersion(ChangeType.Removed, new string[]
		{
			"Wheels",
			"Due to change in data format wheels will forget their settings - sorry about this."
		});
		// Twenty strings make ten pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"AI",
			"AI naval and land AI now has the ability to hover at a specific height and control pitch",
			"Blocks",
			"Complete sets of rubber, stone and lead blocks added",
			"AI",
			"Some new AI modes added such as a ramming behaviour mode and a six axis stabilisation manoeuvre mode",
			"Control",
			"Balloon deployer now has much more fine control over the size (and lift) of the balloon.",
			"Control",
			"Added in the initial prototype of the BreadBoard control unit- more to come",
			"Gameplay",
			"You can now change the maximum number of projectiles the game supports at any time, for all four types of projectile. Options in the Misc tab of the options menu.",
			"APS",
			"You can now configure how far apart the barrels of a multiple barrel APS gun (i.e. chaingun) are placed",
			"Piston",
			"You can edit the velocity of piston movement from the piston UI now (you no longer need an ACB to change it)",
			"AI",
			"You can now disable the AI PID/other control over roll, pitch, yaw, strafe, hover or propulsion",
			"AI",
			"Added 'Wander distance' to aerial AI so you can chose the size of the holding pattern they fly if they reach their final waypoint"
		});
		// Four "Costs" pairs. The before and after figures are written into the text.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Costs",
			"AI mainframe cost down from 400 to 300",
			"Costs",
			"General purpose processing card cost down from 200 to 100",
			"Costs",
			"Missile controller cost down from 100 to 50",
			"Costs",
			"Missile stagger addon cost down from 100 to 50"
		});
		// Four "Countermeasures" pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Countermeasures",
			"Heat decoy got a power slider, between 100-5000",
			"Countermeasures",
			"New block: sonar decoy. 100-5000 power, sonar torpedos have a chance to lock onto it based on power(see tooltip).",
			"Countermeasures",
			"New block: radar decoy. 100-5000 power, radar missiles have a chance to lock onto it based on power(see tooltip).",
			"Countermeasures",
			"New block: chaff emitter. Uses materials/sec, reduces radar signature by a flat value. Reduction scales with the third root of total materials used by all chaff emitters on the vehicle(better on small things)."
		});
		// Two more "Countermeasures" pairs under Added, in a call separate from the four above of
		// the same type.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Countermeasures",
			"Added radar/sonar equivalent of sticky flare(same as sonar/radar buoys but no GPP requirement, no detections and twice as powerful).",
			"Countermeasures",
			"Signal strength scales with size and decoy count on the missile. See tooltips for more info."
		});
		// Three "Missile signal processor" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Missile signal processor",
			"New missile component replacing IR camera: signal processor.",
			"Missile signal processor",
			"Takes a full component on all missile sizes.",
			"Missile signal processor",
			"S/M/L signal processors reduce enemy decoy missile strength to 20/15/10% of the original."
		});
		// A single pair whose text embeds \n escape sequences, so the one string holds several
		// lines and breaks at those points wherever it is shown as is.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missile targeting",
			"Old one treated all visible things as equal if they had 100% detection chance, with angle being the biggest factor to choose one(this meant decoys are exactly the same as any huge thing within 1000m).\nNew one uses signal strength(=detection range for constructs) as a base for everything (IR/radar/sonar).\nAdjusts signal strength based on distance(50% at 1000m, 33.33% at 2000, ...)\nAdjusts signal strength based on angle(50% at 15°, 33.33% at 30°, ...)\nChecks whether or not the the signal strength is below a minimum threshold innate to IR/radar/sonar guidance components.\nChooses the best score from the signals above the threshold"
		});
		// Two "Missiles" pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Missiles",
			"New block: single rail S launcher. 1/5 the cost of a quad rail, 1/4 weight, 1/2 health.",
			"Missiles",
			"New block: 2x2 L hatch."
		});
		// One "Lasers" pair under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Lasers",
			"New block: output regulator. Attaches to the multipurpose laser, if it's present cavity drain is a % of max energy, not current."
		});
		// Two "Lasers" pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Lasers",
			"Cavities now spawn full",
			"Lasers",
			"New tooltips breaking down relevant info on cavity lines, couplers and multipurpose/combiner/optics/LAMS nodes"
		});
		// Twenty-six strings make thirteen pairs with three different missile-related headings.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Missiles",
			"Remote guidance GPP cost changed from 4/4/16 to 2/3/18",
			"Missiles",
			"Missile magnet force down to 50%",
			"Missiles",
			"TPG lookahead is now capped at 5 seconds, down from 10",
			"Missiles",
			"Harpoon cable strength increased by 50%",
			"Missiles",
			"Stagger addons go up to 5s, has a slider with 0.025s increments",
			"Missiles",
			"Shortrange/variable thruster start delay can be set in 0.1s steps",
			"Missiles",
			"Ejection angles can be changed in 1° steps",
			"Missile interceptor",
			"Interceptor damage is now constant within the radius",
			"Missile interceptor",
			"Interceptor radius down to 15m/30m for S/M, from 35/35",
			"Missile interceptor",
			"Interceptor damage is now 100/200/400 for S, 500/1000/2000 for M",
			"Missile HE",
			"Missile HE warheads don't damage missiles, only push them",
			"Missile HE",
			"Flak damage down to 80% (now 120% of the pre-rework value)",
			"Missile HE",
			"HE/flak push force halved against missiles"
		});
		// Two "Missiles" pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Missiles",
			"Missile don't spawn trails from the launch point when a delayed thruster activates",
			"Missiles",
			"[BUGS-659] Missile hatches no longer stop failsafed missiles from firing"
		});
		// One "Holograms" pair.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Holograms",
			"Text can now be added to holograms"
		});
		// Three "Steam propellers" pairs under Fixed, the last call before the next date line.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Steam propellers",
			"Propeller emission displayed when the propeller is stopped",
			"Steam propellers",
			"The propeller rotate when there's no boilers and the command is in reverse",
			"Steam propellers",
			"Slowdown when removing  the boiler controller in a steam-propeller setup"
		});
		// Date for V(2, 4, 1); three calls follow.
		configurationManagement.SetReleaseDate(new V(2, 4, 1), new System.DateTime(2019, 3, 4), "");
		// Thirty-four strings make seventeen pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Multiplayer",
			"Campaign events no longer fire when in the lobby.",
			"Multiplayer",
			"Campaign elapsed time is now synced correctly between host and clients.",
			"Regressions",
			"Stopped each player in a multiplayer game migrating the legacy AI cards to different behaviours- only the host does it now.",
			"Multiplayer",
			"Got responder 'named inputs' syncing over the network- p.s. this functionality still not used in FTD.",
			"Multiplayer",
			"AI cards migrated to the new system by the host now correctly deliver the initial parameters to the clients",
			"Blocks",
			"Mimics being repaired now display the correct material",
			"Multiplayer",
			"Ocean simulation type is now shared between host and clients",
			"Controls",
			"[BUGS-672] Pressing G now correctly reduces, rather than increases, the secondary drive",
			"ACB",
			"[BUGS-690] Color picked in ACB now controls alpha correctly",
			"AI",
			"[BUGS-687] Aim point and prioritisation cards now correctly migrate from old settings and save correctly",
			"Steam",
			"[BUGS-688] Steam burn rate controller responds correctly now",
			"Controls",
			"[BUGS-691] Spread to touching components now works for propulsion equipment too",
			"Blocks",
			"[BUGS-689] Spinner now starts spin from resting angle when continuous spin mode engages, after loading.",
			"Missiles",
			"Fixed the Q UI assignment of frag or explosive warheads to missiles",
			"Blocks",
			"[BUGS-702] It is now possible to reset the drive maintainer channels to 0 when pressing both pos and neg inputs at the same time",
			"Multiplayer",
			"[BUGS-708] Cannons and autocannons now make firing sounds on the clients as well as the host",
			"Multiplayer",
			"[BUGS-706] Multiple patrol orders can now be queued up in multiplayer and they sync correctly"
		});
		// Eighteen strings make nine pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"AI",
			"AI now drives the forwards/backwards thrust axis rather than adjusting Main drive",
			"AI",
			"Old propulsion equipment set to 'main' now migrates into the new version to have the forwards/backwards thrust axis set as well as the Main drive axis set.",
			"Missiles",
			"Sonar buoy only equipable on medium size missiles",
			"AI",
			"Set the default ideal pitch setting for naval manoeuvre routine to 15 degrees (not zero degrees)",
			"AI",
			"AI now adds a default naval manoeuvre routine if no manoeuvre routine exists",
			"AI",
			"Default controller option now contains a 'response width' slider for smoothing out the control signal",
			"AI",
			"Naval manoeuvre routine will now slow to only half speed (rather than zero speed) when the pitch gets too high (when not in pitch control mode)",
			"ACB",
			"[BUGS-693] Propulsion command ACB input now responds to commands on the forwards/backwards axis as well as the primary drive axis",
			"Engine",
			"Updated from Unity 2017.1.something to 2017.4.25"
		});
		// Eighteen strings make nine pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"AI",
			"Added a waypoint reached threshold distance slider",
			"Blocks",
			"Added prototype of a sound emitting block",
			"Breadboard",
			"Added a mathematical expression evaluator component to the breadboard",
			"Breadboard",
			"Added a vehicle speed input component to the breadboard",
			"Warp",
			"Warp drive controller now fully controllable. When charge rate >0 it will charge and when <0 it will warp",
			"AI",
			"Added description of what the AI does with the six control modules, for each of the manoeuvre routines",
			"AI",
			"Added firing mode controls to the E menu / M menu (you can now disable firing without disabling movement",
			"AI",
			"Added a multi-mainframe editor launch button to the E menu / M menu for quickly accessing AI settings",
			"PAC",
			"Particle cannon melee lens prototype added"
		});
		// Date for V(2, 4, 2); three calls follow.
		configurationManagement.SetReleaseDate(new V(2, 4, 2), new System.DateTime(2019, 4, 12), "");
		// Two pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Breadboard",
			"Added altitude type selection to the altitude input module",
			"PID",
			"GP PID now has a simple axis responder that controls the fake set point"
		});
		// One "AI" pair under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"AI",
			"The addition of an automatic manoeuvre routines has been disabled, as many mainframes are for weapon control only and don't want one."
		});
		// Twenty strings make ten pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"UI",
			"[BUGS-715] Fixed an issue with the display of fixed width tooltips",
			"Story",
			"[BUGS-713] Most story mission events were pre-triggered and would not trigger again. Fixed now.",
			"Avatar",
			"[BUGS-712] Fire control computer and weapons go unresponsive after avatar death",
			"AI",
			"[BUGS-699] Projectile avoidance additional routine crash fixed",
			"UI",
			"[BUGS-700] Pressing the preset buttons in the game config tab of the options UI now triggers the reevaluation of the game's config after the options have been changed",
			"Missiles",
			"[BUGS-701] The 2x2 large missile hatch now mirrors correctly",
			"Linux",
			"[BUGS-721] Ensured the LUA .so files ship with the linux installers",
			"Blocks",
			"[BUGS-722] Fixed a crash in the equation editor",
			"UI",
			"Interaction with sub objects in build mode easier now",
			"Blocks",
			"[BUGS-711] Tooltip for air rudder and air elevator added, and alerts user when parts placed upside down. Many tooltips updated."
		});
		// Date for V(2, 4, 3); two calls follow.
		configurationManagement.SetReleaseDate(new V(2, 4, 3), new System.DateTime(2019, 4, 15), "");
		// Thirty-six strings make eighteen pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"AI",
			"Added a universal waypoint adjustment module in between the behaviour and the manoeuvre",
			"AI",
			"Added in some new AI behaviours, including a ramming one",
			"AI",
			"Six axis manoeuvre routine has a new 'look ahead distance' for configuring the way the vehicle points",
			"UI",
			"Added tooltips to help show that it is possible to resize and move the UI windows",
			"UI",
			"Provided toggles to hide a) misc axes, b) custom axes, c) secondary/tertiary drives d) strafe hover. This helps to declutter the UI",
			"Modding",
			"Construct modules can now save data packets in the same way as the blocks do by overriding the UniqueSetId field and declaring the packets in the class",
			"Lua",
			"Added GetPowerFraction and GetElectricPowerFraction functions",
			"Lua",
			"Added PowerFraction and ElectricPowerFraction to FriendlyInfo",
			"Lua",
			"Added GetAIMovementMode and GetAIFiringMode functions to replace AIMode field. AIMode now returns only 'off' or 'on'",
			"UI",
			"Added to UI sliders so they don't change length as you are dragging them",
			"UI",
			"Added some refinements to the Responding module UI",
			"UI",
			"The AI UI now shows the details of one of the routines, alongside the main window",
			"UI",
			"You can now right click the preset button to add the preset without removing other settings",
			"AI",
			"The projectile avoidance additional routine can now target all vehicle movement axes (not just A/B/C/D/E)",
			"AI",
			"Ramming AI has a new slider for disabling the adjuster when within a certain distance of the target",
			"PIDS",
			"Added set point adjust (number added to the set point) and a set point multiply terms to the PIDs. This will make it easier to tweak the pitch of your vehicle so that it maintains altitude.",
			"Breadboards",
			"Added orientation input to the breadboards- providing roll pitch and yaw of the vehicle",
			"UI",
			"The LAMs UI has been updated- option to copy to all LAMS and copy just the color to all LAMs has been added"
		});
		// Fourteen strings make seven pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Weapons",
			"[BUGS-736] setting restraints relative to parent construct now shows the correct visualization of the constraint setting arrows",
			"Multiplayer",
			"[BUGS-734] ACBs now run on the clients right up until the point of making the change- this ensures all the UI data is correct on clients",
			"Multiplayer",
			"[BUGS-733] Missile component changes now syncronise over the network correctly",
			"Multiplayer",
			"[BUGS-731] Issues with the removal of turrets and spinners fixed (removing the block under them caused de-sync issue)",
			"Blocks",
			"[BUGS-80] Pulsed LAM beams now color correctly",
			"Blocks",
			"[BUGS-726] Sub vehicle spawner no longer resets to default when put into play",
			"AI",
			"When you issue patrol orders the rotation is now used (important for six axis manoeuvre routine)"
		});
		// Date for V(2, 4, 4); three calls follow.
		configurationManagement.SetReleaseDate(new V(2, 4, 4), new System.DateTime(2019, 4, 19), "");
		// Forty strings make twenty pairs under Fixed, most headed "Multiplayer".
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Missiles",
			"[BUGS-740] large gantries only connect when they are exactly lined up with the launch pad (odd configurations used to be possible)",
			"Multiplayer",
			"[BUGS-739] 'Repair Other' repair beams now render on the client as well as the host in multiplayer",
			"Multiplayer",
			"[BUGS-709] Breadboards will sync changes correctly in multiplayer now",
			"Multiplayer",
			"[BUGS-738] Copy Paste now syncronises in multiplayer",
			"Multiplayer",
			"[BUGS-738] Reset buttons on the UI (such as those for propulsion blocks) now correctly sync in multiplayer",
			"Multiplayer",
			"Spawning a vehicle with drones no longer creates issues",
			"Multiplayer",
			"Fixed various issues with new vehicles built in multiplayer not syncronising data",
			"Multiplayer",
			"Fixed various issues retrofitting a vehicle with stacked subconstructs",
			"Multiplayer",
			"Fixed various issues with sub vehicle spawners and syncronisation of the drone/mothership states",
			"SVS",
			"Drone and mothership links are maintained until the SVS block is permanently removed from the design (not just killed), or the UI is used to disconnect the drone.",
			"Fortress",
			"Fortress manoeuvre and behaviour routines now have a default setup migration for the 'adjuster'- this will keep them at sensible altitudes",
			"PAC",
			"Fixed issues with PAC melee lens and made it a lot more damaging",
			"Fortress",
			"Fortresses can now turn under AI control",
			"AI",
			"[BUGS-763] Bug with 'above' type adjuster for naval behaviour fixed (caused issue with broadside)",
			"Blocks",
			"[BUGS-767] Bug with ACB setting GP-PID type triggering the pre-2.4.0 vehicle migration code for assigning hover thrusters now fixed",
			"Breadboard",
			"[BUGS-758] Propulsion and drive breadboard modules no longer act when vehicle is being tractor beamed by friendly docking station",
			"Missiles",
			"[BUGS-759] Missiles fired / reloaded during a warp jump are now the correct size",
			"Blocks",
			"[BUGS-753] Autoorientation of custom jet engine extension parts fixed",
			"Breadboard",
			"[BUGS-774] Circular login in breadboard no longer causes crash",
			"Multiplayer",
			"[BUGS-773] Steam engine overspeed self damage no longer crashes client in multiplayer match"
		});
		// Two pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Game",
			"Added 'annotation' options for vehicles (accessible from V menu). These are visible when the game is paused (F11) or you are building on the design. See DWG 'Duster' for first examples.",
			"UI",
			"Holding middle mouse or pressing E allows you to 'mouse look' from inside an open user interface. Available in almost all UIs. Rebindable in the options menu."
		});
		// One "Steam propellers" pair under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Steam propellers",
			"[BUGS-592] The rotation of the steam propellers isn't reduced anymore when there are blocks behind blocking them, only their thrust is impaired"
		});
		// Date for V(2, 4, 5). Fourteen calls follow, several of them a single pair each.
		configurationManagement.SetReleaseDate(new V(2, 4, 5), new System.DateTime(2019, 4, 27), "");
		// Thirty strings make fifteen pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"UI",
			"Tidied up the main HUD and the building HUD",
			"UI",
			"Added block thumbnails to the inventory so you can search visually by appearance",
			"UI",
			"HUD and inventory UI no longer use the one size fits all scaled UI system- now they fit on the screen and use your selected fontsize and button dimensions",
			"UI",
			"ACB UI tidied up a bit, to make it all display on screen at once (no scrolling needed)",
			"UI",
			"Controlled weapon status glitches fixed- now displays correctly the number of missiles",
			"UI",
			"Using icons for most character weapons / items on the toolbar now",
			"UI",
			"Ships wheel no longer displays the 'turn sail left/right commands', these are simply 'roll left and roll right' buttons (you can hook them up to control sails / roll / whatever you want).",
			"Controls",
			"Perma-build and Perma-remove are now remappable, but bound to CTRL+H instead of middle mouse (you can rebind it where-ever you like, but I have plans for middile mouse...)",
			"Building",
			"You can rename blocks in build mode using SHIFT + N. All blocks can now be renamed.",
			"UI",
			"Painted and renamed blocks will display their paint index and custom name in the tooltip now",
			"UI",
			"Path View is no longer an avatar item, but an option which is toggleable from the HUD after pressing middle mouse button",
			"UI",
			"A display of what the mouse buttons do is now displayed whenever an avatar item is selected",
			"UI",
			"Resource bar view remapped from R to CTRL+R but is now toggleable from the extended HUD mode after pressing middle mouse button",
			"Tutorials",
			"The basic controls tutorial has been updated and expanded to be a lot more useful.",
			"APS",
			"When a shell clip explodes with fragments in it it will release no more than 10 fragments, but they will be potentially extremely damaging- this avoids crashes with huge guns exploding."
		});
		// Two pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Tutorials",
			"You can now create a Build Guide in game by pressing Shift+Insert (re-mappable) when in build mode to capture the current vehicle as a state in the build guide. Holding the key for 3 seconds will wipe what you have captured. In the modding interface you can dump your capture into a build guide definition. Expect to see higher quality build guides in game shortly.",
			"UI",
			"You can now 'collapse' a UI instead of closing it, it will be added to the HUD so that you can open it at any point in the future- very useful for keeping track of useful blocks and PIDs!"
		});
		// Two pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Steam engines",
			"[BUGS-704] Possible crash when removing a pipe when using steam engines with really a lot of pistons (or a dozen huge ones)",
			"UI",
			"Fixed issues with the toggling of the different drive displays on the HUD"
		});
		// Two pairs under ChangeType.Removed.
		configurationManagement.AddToLatestVersion(ChangeType.Removed, new string[]
		{
			"UI",
			"The old tactical UI, opened traditionally with 'N', has been removed from the game",
			"Avatar",
			"Melee attack has been removed"
		});
		// Twelve strings make six "Breadboard" pairs under Added. The operator symbols in one text
		// are characters inside a string literal.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Breadboard",
			"Added target bearing input to primary target info of AI breadboard",
			"Breadboard",
			"Added select manoeuvre component to AI breadboard",
			"Breadboard",
			"Added input with various time related values to breadboard",
			"Breadboard",
			"Added input to get the last propulsion request to any drive",
			"Breadboard",
			"Added %, <, <=, >, >=, == and != operators to the maths evaluator",
			"Breadboard",
			"Breadboards maths evaluator can now use the same functions as other maths evaluators. Also added many extra functions to all maths evaluators"
		});
		// From here, several one-pair calls alternate between Fixed and Added. Each call carries
		// its own ChangeType, so they can be merged or split without changing any entry's type.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"ACB",
			"[BUGS-685] Fixed all the command inputs in the ACB"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"ACB",
			"Strafe and hover commands added"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"ACB",
			"[BUGS-719] ACB aerial AI related crash"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"ACB",
			"[BUGS-717] Electric engine power not considered by ACB"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Electric engine",
			"Electric engines can now use complex controls"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"UI",
			"[REQ-113] A bunch of modal confirmation windows added to avoid exiting to the main menu by error"
		});
		// Two "Maths evaluator" pairs under Improved. The parentheses and comparison signs in them
		// are plain text.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Maths evaluator",
			"All trigonometric functions now use degrees instead of radians",
			"Maths evaluator",
			"If(a, b, c) now evaluates to c only if a == 0 instead of when a <= 0"
		});
		// Four pairs under Added. The '&&', '||' and '?' in one text are characters in a string,
		// not C# operators.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Maths evaluator",
			"Added Round, Floor and Ceil functions to maths evaluator",
			"Maths evaluator",
			"Added 'and' (a && b), 'or' (a || b) and 'ternary' (a ? b : c) operators",
			"Breadboard",
			"Links of selected component, input or output are now drawn in a different colour",
			"Breadboard",
			"Added complex controller input module"
		});
		// One "Breadboard" pair under Fixed, the last entry before the next date line.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Breadboard",
			"Fixed breadboard component inputs and outputs acting weird when deleting inputs or outputs"
		});
		// Date for V(2, 4, 6).
		configurationManagement.SetReleaseDate(new V(2, 4, 6), new System.DateTime(2019, 5, 8), "");
		// Twenty-eight strings make fourteen pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Threading",
			"Power creation, usage and controllable blocks all processed off the main thread now",
			"Threading",
			"Some repair logic and all detection logic calculations calculated off the main thread",
			"Threading",
			"All projectiles are calculated off the main thread now",
			"Threading",
			"Terrain generation now runs much faster and with smaller memory allocations",
			"Threading",
			"Pathfinding now allocates much less temporary memory",
			"Threading",
			"Rams are more efficiently processed now",
			"Threading",
			"Creation of chunked meshes is now done off the main thread",
			"Threading",
			"Connection of block subsystems is now done off the main thread",
			"Controls",
			"You can now command an AI to attack a specific target (using E interface) regardless of if it has a target prioritisation card on",
			"Steam",
			"Steam engine crank parts have been moved to a different rendering system.",
			"Game",
			"FTD no longer changes 'unity scenes' between different modes- it just cleans out rubbish from the old mode and loads in the new stuff. It's faster and more stable this way- but if any rubbish is left over, let us know.",
			"Game",
			"Item thumbnails in the inventory now load asyncronosly so they do not pause the main thread when you change inventory page.",
			"Sounds",
			"CW Laser sound now diminishes over time to to make it less annoying when constantly firing",
			"APS",
			"Autoloaders save the shell they have chambered- this removes extra ammo usage on vehicle spawn"
		});
		// Ten strings make five pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Tutorials",
			"Quizes have been removed from the tutorial content",
			"Tutorials",
			"On completion of a tutorial segment you are prompted to pick another one to complete (three options provided).",
			"Tutorials",
			"Tutorial content interface updated",
			"Tutorials",
			"Game supports the use of 'gifs' in interactive tutorial scenes to help guide player- we've added one so far.",
			"Menus",
			"Main menu and in game menus restyled"
		});
		// Twenty-six strings make thirteen pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Map editor",
			"[BUGS-793] Fixed map editor error when adding a new weather system",
			"Regressions",
			"[BUGS-924] Barrels of guns not placed forwards on the construct were rendered in wrong position",
			"Campaign",
			"[BUGS-887] Fixed a bug regarding the spawning of a vehicle with coloured particle cannon in campaign",
			"Adventure mode",
			"Multiple bugs fixed for adventure mode. Moving through warp gates no longer needs to physically reposition everything in the world, which is nice.",
			"Drills",
			"Fixed a number of bugs with drills and made them more dangerous",
			"Regressions",
			"Fixed threading issues affecting propulsion / control systems / physics that were created in 2.4.6.0",
			"Regressions",
			"Fixed mimic rendering issue where the mesh normals were not correctly stretched",
			"Multiplayer",
			"Blueprint spawners are now moderately supported in multiplayer- but not fully functional. Previously their spawns were not syncronised at all.",
			"Repairing",
			"[BUGS-948] Fixed repair bugs (the repair-self block's repair bots)",
			"Modding",
			"The build guide capture, added in 2.4.5, now actually works",
			"Game",
			"[BUGS-322] out of play fuel consumption of forces now correctly stops when the force is not moving, and is proportional to the movement speed of the force",
			"Game",
			"[BUGS-322] out of play drones (of a mothership force) no longer have fuel costs associated with their movement",
			"ACB",
			"[BUGS-909] ACB can now properly alter the balloon size of the balloon deployer balloons"
		});
		// Twenty-two strings make eleven pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Breadboard",
			"Added input with information about the flagship of the fleet",
			"Breadboard",
			"Added input with information about the point the AI tries to steer towards",
			"Breadboard",
			"You can now zoom in and out in the breadboard",
			"Breadboard",
			"The 'del' key can now also be used to delete in- and output",
			"Breadboard",
			"Added optional grid to the breadboards. Modules will snap to it if enabled",
			"Breadboard",
			"Scroll wheel now zooms in and out on the breadboard",
			"Breadboard",
			"Breadboards now evaluate off the main thread",
			"Environment",
			"You can now change the number of seagulls, or turn them off altogether",
			"Environment",
			"Seagulls now circle vehicles and avatars (as well as the camera) when the opportunity arises",
			"Drills",
			"Drill bit/extension armour class is improved when drill is spinning",
			"Game",
			"Added a cinematic block-by-block spawn option for vehicles in designer"
		});
		// From here to the next date line, nine one-pair calls follow with mixed ChangeTypes. Each
		// is a complete heading-and-text pair on its own.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Block",
			"Mannequin block added. Options to automatically set pose still to come"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"AI",
			"Changed the maximum for the adjuster disable range setting of the charge behaviour to 2000m"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Missiles",
			"[BUGS-629] Fixed LWCs not dropping bombs"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Breadboard",
			"Fixed A, B, C, D and E drives of the propulsion module all affecting the A drive"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"ACB",
			"Fixed [FTDSCRUM-288] ACB list of blocks to execute not updated properly with blocks added/removed to/from spinblocks"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"ACB",
			"ACB can now control the new GP-PIDs properly [BUGS-725]"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Lua",
			"Lua errors are now logged in the Lua box again [BUGS-769]"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"ACB",
			"ACB can now stop a sound block playing a sound"
		});
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Blocks",
			"A video block has been added (in Decoration)"
		});
		// Date for V(2, 4, 7). This section then has thirty-four AddToLatestVersion calls, the
		// most of any section.
		configurationManagement.SetReleaseDate(new V(2, 4, 7), new System.DateTime(2019, 6, 27), "");
		// Twenty strings make ten pairs under Fixed. One tag has spaces inside its brackets; it
		// stays part of the text.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Multiplayer",
			"Got 'attack on eyrie' mission and 'tower defence' missions loading again",
			"Multiplayer",
			"Fixed a number of projectile related bugs in multiplayer",
			"Regressions",
			"[BUGS-962] flickering of the vehicle when spawning with  'block-by-block' toggled has been fixed",
			"Regressions",
			"[BUGS-965] Turn wheel adv controller options incorrectly configured and caused crash in ConstructInfoUi (V)",
			"Regressions",
			"[BUGS-955] All projectiles now advance one iteration immediately after firing to avoid destruction of own barrel (issue caused by multi-threading)",
			"Regressions",
			"[BUGS-966] fixed an issue in map pathfinding that causes campaigns to hang",
			"Regressions",
			"[BUGS-1004] Fixed a crash caused by warp engines warping from a background thread",
			"Regressions",
			"[BUGS-981] Missile laser once again properly excludes 'hits' off it's own vehicle",
			"Regressions",
			"[BUGS-969] Low LOD mode issues with missile ejection fixed",
			"Regressions",
			"[BUGS - 1005] Issue with map pathfinding fixed- it could hang the campaign"
		});
		// One "ACB" pair under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"ACB",
			"It is now possible to set a mainframe AI behaviour using an ACB"
		});
		// One "Memory" pair under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Memory",
			"The garbage generated in memory has been divided by approximately 2 while in battle (so, the game should stutter 2 times less often)"
		});
		// One "Breadboard" pair under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Breadboard",
			"The breadboard now uses a new maths evaluator that can use data types other than normal numbers. All available functions can be viewed in the breadboard"
		});
		// One "Breadboard" pair under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Breadboard",
			"Multiple expressions separated by commas in the maths evaluator can be used to set different outputs of the component to different values"
		});
		// Two pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Jets",
			"Custom jet engines now display the correct max fuel usage",
			"Regressions",
			"[BUGS-1027] Multithreading issues to Helicopter Blade and Helicopter Blade Always Up components now fixed. Large numbers of these components spawned at once would create odd physics before the fix."
		});
		// Three pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Avatar",
			"Option to make the avatar immortal in singleplayer designer. Option is in the 'Misc' part of the menu",
			"Missiles",
			"Missile proximity fuse component now has a 'minimum altitude slider'",
			"Missiles",
			"Missiles with a harpoon that are attached to a winch can now pull and be pulled by the vehicle they are attached to. Enabled in the winch UI"
		});
		// Three "VideoBlock" pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"VideoBlock",
			"Several channels are now available",
			"VideoBlock",
			"Local videos can now be played",
			"VideoBlock",
			"[EXPERIMENTAL] Camera feed is now available"
		});
		// One "HoloBlock" pair under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"HoloBlock",
			"The 'Set to image ratio' button has been replaced by a toggle to lock the ratio of the projection to the ratio of the image"
		});
		// One "ACB" pair under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"ACB",
			"The 'Target' panel is now updated correctly when using the 'Paste' button of the UI instead of using 'Ctrl+V' [BUGS-996]"
		});
		// One "Missiles" pair under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Missiles",
			"Re-added the 'Apply to all' button to the new missile winch UI [BUGS-1035]"
		});
		// One "VideoBlock" pair under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"VideoBlock",
			"Now works in multiplayer"
		});
		// One "ACB" pair under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"ACB",
			"A configurable ACB controller block has been added, it can control up to 12 ACBs using in-game buttons activated by pressing 'Q' when pointing at them"
		});
		// One "VideoBlock" pair under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"VideoBlock",
			"A pre-configured video controller block has been added, it can fully control a VideoBlock using in-game buttons activated by pressing 'Q' when pointing at them"
		});
		// One "AI" pair under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"AI",
			"Choosing the types of AI PIDs you want to use is now done with toggles in the AI menu instead of setting them in the AI PIDs themselves."
		});
		// Two "APS" pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"APS",
			"EMP and Flak warhead bodies now have the same kinetic, AP and speed modifiers as HE and Frag warhead bodies",
			"APS",
			"HE, Frag, EMP and Flak heads now have 2 AP instead of 0.1"
		});
		// Ten strings make five pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Technical",
			"Starting up the game is now largely multi-threaded and should take up to 20s less",
			"UI",
			"Many new UI icons",
			"UI",
			"Changed the behaviour, manoeuvre and additional tabs of the AI UI to be less cluttered",
			"UI",
			"Removed the UI of the AI PID block. Selecting what kind of PIDs you want is now done in the AI UI, which is also opened when interacting with an AI PID",
			"UI",
			"Added gifs to behaviour, manoeuvre and additional tabs of AI UI to explain what they do"
		});
		// Twenty-eight strings make fourteen pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Campaign",
			"Enemy force boxes that are invisible on the map are now also invisible in HUD and fleet control UI",
			"Campaign",
			"Battle is cancelled if all forces are scrapped during setup phase",
			"Campaign",
			"Fixed withdrawn forces in a battle still showing up as force boxes",
			"Campaign",
			"Magic wand in battle setup now has a tooltip explaining it",
			"Campaign",
			"Time now returns to 100% when fleet blockade messages are accepted",
			"UI",
			"Fleet and force rename popups now respond to escape and enter keys",
			"UI",
			"Fixed terrain view distance being too low in fleet control UI",
			"Avatar",
			"Fixed the jump animation of rambot not stopping after leaving a chair",
			"Tutorial",
			"Tutorial display now remains visible while using certain other UIs",
			"Tutorial",
			"Hold Q options disabled in tutorials",
			"APS",
			"[BUGS-1043] Adv Ammo controller once again shows its ID in the tooltip",
			"Modding",
			"[BUGS-937] meshes provided by mods with no normals will now have normals recalculated. This avoids issues where the block is rendered black.",
			"Planet editing",
			"Planets can now safely change the terrain resolution or terrain section size and planet swapping will work fine.",
			"Regressions",
			"[BUGS-1007] Fixed the rotations of the railgun magnets- which all pointed downwards due to a bug in the last patch."
		});
		// Ten strings make five "Laser energy" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Laser energy",
			"1m/3m laser pump power use decreased from 100/300 to 40/120",
			"Laser energy",
			"1m/3m pump energy/second decreased from 100/300 to 20/60",
			"Laser energy",
			"Cavity energy storage down from 200/800/8000 to 100/400/4000",
			"Laser energy",
			"1 laser energy is 1 damage for pulsed, 0.5 for continuous",
			"Laser energy",
			"LAMS node damage penalty removed"
		});
		// Ten strings make five "Laser optics" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Laser optics",
			"All lasers have a fixed inaccuracy of 0.05°",
			"Laser optics",
			"Maximum firing angle is smaller for linger optic lines",
			"Laser optics",
			"Focusing optics reduce damage loss over long distances. Damage loss for every 10m in air: 3% / (2 + FOCUS_COUNT). In water 20x that.",
			"Laser optics",
			"Steering optics increase maximum firing angle, up to a point where 25% of your optic line is steering.",
			"Laser optics",
			"Max size of optic meshes reduced to 60%, now the entire line is the same size(steering optics now do not form cones)"
		});
		// Three "Laser shields" pairs. The formula in one text is plain characters.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Laser shields",
			"Laser shields now do not use energy, only power",
			"Laser shields",
			"Laser shields do not directly absorb damage, they reduce laser AP instead. REDUCED_AP = 1 / (2 * SHIELD_STRENGTH), only the strongest shield counts",
			"Laser shields",
			"Continuous lasers still do half the raw damage of pulsed, but they have double the AP"
		});
		// Four "Laser smoke" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Laser smoke",
			"Smoke clouds now have a density between 0 and 100%. Lasers hitting them lose that percentage of their damage. Smoke layers are still multiplicative",
			"Laser smoke",
			"Laser detection and missiles guidance are blocked if they hit enough smokes to reach 25% final reduction",
			"Laser smoke",
			"Smoke dispensers have 65% density/layer",
			"Laser smoke",
			"A 500mm APS smoke warhead has ~45% density, 200mm 7.5%. Smoke warheads in the same shell use HE's stacking and scaling rules"
		});
		// Three "Laser wavefront" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Laser wavefront",
			"Wavefront adjuster slider removed, now it reduces base damage to 50%",
			"Laser wavefront",
			"Wavefront lasers retain 4x the AP after hitting shields compared to a normal one(100% AP against strength 1, 20% AP against strength 10)",
			"Laser wavefront",
			"Effective smoke density is reduced to 75% against wavefront lasers(so 30% instead of 40, for example)"
		});
		// Four "Laser costs" pairs.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Laser costs",
			"Laser cavity costs down from 40 to 20 materials/cubic meter",
			"Laser costs",
			"Laser pump costs up from 20 to 30 materials/cubic meter",
			"Laser costs",
			"Frequency doubler cost up from 50 to 200",
			"Laser costs",
			"Focusing and steering optic cost up from 20 to 50"
		});
		// Four "LAMS/projectiles" pairs. The slash is part of the heading string.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"LAMS/projectiles",
			"CRAM health increased, from 3770 to 8000 at 2000mm (same scaling as before)",
			"LAMS/projectiles",
			"Missile body component health doubled",
			"LAMS/projectiles",
			"APS flak damage increased by 25%",
			"LAMS/projectiles",
			"Missile interceptor damage increased by 25%"
		});
		// One "UI" pair under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"UI",
			"The give to/take from fleets UI has been updated"
		});
		// Four pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Blocks",
			"Reinforced wood and stairs no longer render black",
			"Modding",
			"Fixed the bug where changing the mesh, material etc in a copied mod item also changes it in the pasted mod item [BUGS-1077]",
			"Regressions",
			"Fixed bugs causing connected blocks to fall off and disconnected blocks to not fall off [BUGS-1078]",
			"Missiles",
			"Fixed bug that prevented missiles from turning the direction they wanted to turn [BUGS-1024]"
		});
		// Twenty-two strings make eleven pairs under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"UI",
			"The headers of the UI panels now perfectly respond to mouse over events",
			"UI",
			"The 'info' panel on the right hand side (that displays warnings, etc) is now correctly positioned for most use cases in HUD, Fleet Control UI and Map UI.",
			"Blocks",
			"Wooden wedges 1m, 2m, 3m and 4m now have the correct UV map for their texture.",
			"UI",
			"The 'map teleport' button now correctly cancels if you right click or re-click the button.",
			"UI",
			"The 'favourites' build bar no longer spawns your vehicles directly under the crosshair if there is already a vehicle there- this avoids 'telefragging'.",
			"Multiplayer",
			"Fixed a serious bug causing clients to often spawn in with just a camera and no avatar",
			"Campaign",
			"Improved the fleet movements and ordering- they more closely follow orders when out of play now",
			"Campaign",
			"You can now give multiple forces who are in patrol mode patrol orders even if they are split over several fleets",
			"Regressions",
			"Fixed fortress jitter, 'next song' button fixed, map editor UI scaling fixed, fleet/force button panel buttons now the correct size.",
			"Regressions",
			"[FTD-11] The screen displaying errors with mod loading now appears again (on the main menu, if there is an error). Read/Write access issues are also displayed",
			"Regressions",
			"[FTD-34] random fluctuation of battery charge due to multi-threading has now been fixed. The code is a lot more efficient now too."
		});
		// Twelve strings make six pairs under Improved.
		configurationManagement.AddToLatestVersion(ChangeType.Improved, new string[]
		{
			"Campaign",
			"The supply route UI has been massively improved with a lot of new functionality for easily creating routes.",
			"Avatar",
			"Aiming cross hair no longer shows up if no weapon slot selected or weapon control disabled",
			"UI",
			"The 'Tree View' for loading blueprints has been changed to make it display at any size",
			"UI",
			"The 'favourites' build bar now has some slightly different graphics, and is easier to use",
			"UI",
			"Some new icons for the 'brushes' in the map editor",
			"Map",
			"Improved the distinction between out of play forces, selected forces, flagships and dead blueprints in the the tactical map icons"
		});
		// Four pairs under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Tutorials",
			"Ability to set tutorial vehicles so that their blocks cannot be accidentally removed by the player. Now used in the first tutorial.",
			"Tutorials",
			"Added ability to highlight all sorts of buttons in the tutorials. Used in first tutorial.",
			"UI",
			"Buttons (resource view, detection view, objectives, diplomacy) are displayed as required on the Fleet Control, strategic map view and tactical map view.",
			"Blocks",
			"Rubber wedges (front and back 1m,2m,3m,4m) are now hand UV mapped rather than be procedurally tri-planar mapped like the rest of the rubber"
		});
		// One "Blocks" pair under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Blocks",
			"The moving parts of the blocks now shrink along with the blocks [BUGS-854]"
		});
		// One "Sound block" pair under Fixed.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Sound block",
			"The sound block now works in Multi-Player (it's also now possible to stop the sound with UI) [BUGS-1045]"
		});
		// One "Breadboard" pair under Added.
		configurationManagement.AddToLatestVersion(ChangeType.Added, new string[]
		{
			"Breadboard",
			"Added a function to the maths evaluator to get the angle between two vectors"
		});
		// One "Appliques" pair under Fixed, the last hard-coded entry in the method.
		configurationManagement.AddToLatestVersion(ChangeType.Fixed, new string[]
		{
			"Appliques",
			"The health of the applique blocks can now drop under 50%, and they won't explode anymore [BUGS-1069]"
		});
		// This runs after every entry above has been passed. ToList walks the whole sequence that
		// Mirror.ConstructAllOfInterface<IAdder>() returns, so if that sequence is produced
		// lazily, every element is created here. The list itself is not stored, so only the work
		// of producing the elements has any effect. The fully qualified Enumerable call would work
		// without the using directive at the top.
		System.Linq.Enumerable.ToList<IAdder>(Mirror.ConstructAllOfInterface<IAdder>());
	}
}
