/*
 * Fills in the text for one entry of the release notes screen. GetStrings reads the release field,
 * clears knownBugs, date, headingString and releaseStrings, and then calls the one method whose
 * case matches that value. That method writes the date, the heading and the list of change lines
 * into the same fields. Nothing is returned, so a caller has to set release, call GetStrings, and
 * only then read the four fields. The per-release methods take no input and read no state, so
 * calling one twice gives the same text, and whichever one runs last decides what the fields hold.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public partial class ReleaseNotesGUI : ThrowAwayGui
	{
		/// <summary>
		/// Gets its result purely by side effect on four fields. Worked example: with release set
		/// to PAv1p21, the clearing steps run first, and then the PAv1p21 case sets date to "26th
		/// Feb 2014", headingString to "Pre-alpha V1.21" and releaseStrings to a three-element
		/// array. knownBugs is left as the zero-length array from the first step, because none of
		/// the release methods from PAv1p0 to PAv1p24 assign it.
		/// </summary>
		public void GetStrings()
		{
			// Every field is reset before the switch, so a release with no case here ends up with
			// an empty date, an empty heading and no change lines, not the text of whatever
			// release was shown before.
			this.knownBugs = new string[0];
			// Every case method shown assigns a string literal to both date and headingString. So
			// after GetStrings neither string is null for these releases, and the empty values
			// from these two lines only remain when no case matches.
			this.date = string.Empty;
			this.headingString = string.Empty;
			// Empty arrays, not null, so the screen can loop over releaseStrings without a null
			// check even when no case matches.
			this.releaseStrings = new string[0];
			// There is no default branch: an enum value without a case leaves the cleared fields
			// as they are and raises no error. A new release needs both an enum member and a case
			// here, or its notes show up blank.
			switch (this.release)
			{
			// Each case calls exactly one method and ends in break. C# does not let one case run
			// on into the next, so every case added here needs its own break.
			case ReleaseNotesGUI.enumReleases.PAv1p0:
				this.PAv1p0();
				break;
			// The enum member, the case label and the method share one name. That makes a crossed
			// pair easy to spot: a case that called a neighbouring method would, with no error,
			// put that release's notes under the selected entry.
			case ReleaseNotesGUI.enumReleases.PAv1p01:
				this.PAv1p01();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p02:
				this.PAv1p02();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p03:
				this.PAv1p03();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p04:
				this.PAv1p04();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p05:
				this.PAv1p05();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p06:
				this.PAv1p06();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p07:
				this.PAv1p07();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p08:
				this.PAv1p08();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p09:
				this.PAv1p09();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p10:
				this.PAv1p10();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p11:
				this.PAv1p11();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p12:
				this.PAv1p12();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p13:
				this.PAv1p13();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p14:
				this.PAv1p14();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p15:
				this.PAv1p15();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p16:
				this.PAv1p16();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p17:
				this.PAv1p17();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p18:
				this.PAv1p18();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p19:
				this.PAv1p19();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p20:
				this.PAv1p20();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p21:
				this.PAv1p21();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p22:
				this.PAv1p22();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p23:
				this.PAv1p23();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p24:
				this.PAv1p24();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p25:
				this.PAv1p25();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p26:
				this.PAv1p26();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p27:
				this.PAv1p27();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p28:
				this.PAv1p28();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p29:
				this.PAv1p29();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p30:
				this.PAv1p30();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p31:
				this.PAv1p31();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p32:
				this.PAv1p32();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p33:
				this.PAv1p33();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p34:
				this.PAv1p34();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p35:
				this.PAv1p35();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p36:
				this.PAv1p36();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p37:
				this.PAv1p37();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p38:
				this.PAv1p38();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p39:
				this.PAv1p39();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p40:
				this.PAv1p40();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p41:
				this.PAv1p41();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p42:
				this.PAv1p42();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p43:
				this.PAv1p43();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p44:
				this.PAv1p44();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p45:
				this.PAv1p45();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p46:
				this.PAv1p46();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p47:
				this.PAv1p47();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p48:
				this.PAv1p48();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p49:
				this.PAv1p49();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p50:
				this.PAv1p50();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p51:
				this.PAv1p51();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p52:
				this.PAv1p52();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p53:
				this.PAv1p53();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p54:
				this.PAv1p54();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p55:
				this.PAv1p55();
				break;
			// The cases follow the enum names, not a strict numeric order. PAv1p5503 and PAv1p5506
			// sit between PAv1p55 and PAv1p56, and PAv1p7 comes after PAv1p65. Keep each case
			// matched to its own method when reordering.
			case ReleaseNotesGUI.enumReleases.PAv1p5503:
				this.PAv1p5503();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p5506:
				this.PAv1p5506();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p56:
				this.PAv1p56();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p561:
				this.PAv1p561();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p566:
				this.PAv1p566();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p57:
				this.PAv1p57();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p58:
				this.PAv1p58();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p59:
				this.PAv1p59();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p60:
				this.PAv1p60();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p62:
				this.PAv1p62();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p63:
				this.PAv1p63();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p64:
				this.PAv1p64();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p65:
				this.PAv1p65();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p7:
				this.PAv1p7();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p76:
				this.PAv1p76();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p79:
				this.PAv1p79();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p80:
				this.PAv1p80();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p85:
				this.PAv1p85();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p862:
				this.PAv1p862();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p88:
				this.PAv1p88();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p89:
				this.PAv1p89();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p9:
				this.PAv1p9();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p93:
				this.PAv1p93();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p951:
				this.PAv1p951();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1p952:
				this.PAv1p952();
				break;
			// From here on the member names have no p between the digits. The labels have to be
			// written exactly as the members are, because a similar spelling either names a
			// different member or fails to compile.
			case ReleaseNotesGUI.enumReleases.PAv19583:
				this.PAv19583();
				break;
			case ReleaseNotesGUI.enumReleases.PAv195888:
				this.PAv195888();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1962:
				this.PAv1962();
				break;
			case ReleaseNotesGUI.enumReleases.PAv1968:
				this.PAv1968();
				break;
			case ReleaseNotesGUI.enumReleases.PAv197:
				this.PAv197();
				break;
			// PAv2, PAv21, PAv216 and PAv217 are matched by exact enum value, not by any numeric
			// reading of the name. The switch therefore places none of them before or after
			// another, and each one reaches only its own method.
			case ReleaseNotesGUI.enumReleases.PAv2:
				this.PAv2();
				break;
			case ReleaseNotesGUI.enumReleases.PAv21:
				this.PAv21();
				break;
			case ReleaseNotesGUI.enumReleases.PAv216:
				this.PAv216();
				break;
			case ReleaseNotesGUI.enumReleases.PAv217:
				this.PAv217();
				break;
			}
		}
		
		/// <summary>
		/// Each per-release method only overwrites date, headingString and releaseStrings. Calling
		/// one directly, without going through GetStrings, keeps any knownBugs set earlier.
		/// </summary>
		public void PAv1p0()
		{
			// The date is display text, shown as written and never parsed, so its format does not
			// need to match across releases.
			this.date = "1st Jan 2014";
			// Every heading here starts with "Pre-alpha V" and then the number spelled to match
			// the method name, such as V1.0 for PAv1p0. Nothing checks that heading, method name
			// and enum member agree, so a copied method must have its heading edited by hand.
			this.headingString = "Pre-alpha V1.0";
			// A fresh array is assigned on every call, so changing the shown list later cannot
			// alter this release's text in place.
			this.releaseStrings = new string[]
			{
				"No changes... as this is the first release",
			};
		}
		
		/// <summary>
		/// Shares its date with PAv1p0. The heading is what tells same-day releases apart on the
		/// screen.
		/// </summary>
		public void PAv1p01()
		{
			this.date = "1st Jan 2014";
			// The version shown is taken only from this literal. Renaming the method or the enum
			// member would not change what the heading says.
			this.headingString = "Pre-alpha V1.01";
			// Seven literals, so releaseStrings.Length is 7 after the call. Index 0 is the first
			// line written and index 6 the last, so the written order is the array order.
			this.releaseStrings = new string[]
			{
				"Sailing and Target Practise level now loads.",
				"Sitting in a chair when deleting the chair no longer kills you.",
				"Your repair arms now have a max range.",
				"Password and email box show lower case and upper case.",
				"Currently selected block displays in build mode.",
				"Jet stabiliser can be placed in correct orientation.",
				"When you cannot afford a block it stopped you removing other blocks. Fixed",
			};
		}
		
		/// <summary>
		/// Reads no fields and only assigns three of them. Its output is therefore the same
		/// whatever release was set before, as long as the caller reads the fields right after the
		/// call.
		/// </summary>
		public void PAv1p02()
		{
			// Same date as PAv1p03. The heading tells the two apart.
			this.date = "2nd Jan 2014";
			this.headingString = "Pre-alpha V1.02";
			// Each backslash-quote pair in a literal becomes a plain quote mark. The second line
			// therefore reads: Icon shows when "U" & "J" together will cause a "Full Stop". There
			// are ten literals, giving a length of 10.
			this.releaseStrings = new string[]
			{
				"Placement of large blocks is now visualised and constrained",
				"Icon shows when \"U\" & \"J\" together will cause a \"Full Stop\"",
				"Icon shows whether player has repairing turned on or off",
				"When you die you can return to main menu successfully. Spawn beacon added as default to vehicle designer.",
				"Oil processor & ammo processor have correct material",
				"Chunk rendering issues with custom AI,engines,cannons,sails should be fixed",
				"Tail has been added back on to the character. Use backslash to attach/detatch",
				"Starting campaign fortress made more self sufficient",
				"Vehicle save name in save GUI no longer defaults to vehicles actual name when blank",
				"Hold down mouse to place multiple blocks in build mode",
			};
		}
		
		public void PAv1p03()
		{
			// Equal by value to PAv1p02's date string. Nothing in these methods compares or sorts
			// by date, so equal dates cause no clash.
			this.date = "2nd Jan 2014";
			this.headingString = "Pre-alpha V1.03";
			// Eleven literals, length 11. The last one ends with a space inside its quotes; that
			// space belongs to the string and is kept. Key names such as F9 are plain text, and
			// nothing in these methods reads or checks them.
			this.releaseStrings = new string[]
			{
				"Physics problem fixed on newly initiated vehicles.",
				"Autoplace for blocks set at a constant speed.",
				"Oil drills and Resource Gatherers display the resource left in the zone, and many more paramaters.",
				"Fuel tanks display the remaining fuel.",
				"Inventory definitions re-writen for customisable engine blocks.",
				"Bug fixed where large objects with colliders were being given more colliders upon placement.",
				"ram (weapon) code updated to be more realistic.",
				"Thruster mode of propeller and jet is saved.",
				"ON or OFF status saved for oil drill, resource gatherer and oil processor",
				"Fixed a bug whereby some blocks (such as propellers) would not be accessible for interaction having been placed",
				"Press \"F9\" to capture a screen shot. Will temporarily slow down time so that you can capture others. Saved to your profile folder in \"From The Depths\" in \"My Documents\" ",
			};
		}
		
		public void PAv1p04()
		{
			// Same date as PAv1p05.
			this.date = "3rd Jan 2014";
			this.headingString = "Pre-alpha V1.04";
			// Ten literals, length 10. C# allows the trailing comma after the last entry of an
			// array initializer, so a new line can be appended after it without touching the line
			// above.
			this.releaseStrings = new string[]
			{
				"AI pathfinding (previously causing crashed and not working) is now active and fixed. Sorry!",
				"Engines can be turned off and on with Q to stop the inefficient ones wasting your fuel.",
				"Resource zones provide resource even when not in board section (at a reduced rate).",
				"Map displays resource levels left in zones.",
				"Fortress can jump zones if it has a fortress controller.",
				"Big fixed for vehicles with 2 or more customisable engines.",
				"Correct icons for plane nose up and place roll right",
				"Jets can be used in water mode by setting the constructable settings appropriately (press V)",
				"You can now interact with jet engines as you could with propellers in previous versions",
				"Slight delay after \"ALL STOP\" to stop accidental forwards or reverse",
			};
		}
		
		public void PAv1p05()
		{
			// Set again in full rather than taken from PAv1p04. Each method stands alone, so
			// either one can be changed without affecting the other.
			this.date = "3rd Jan 2014";
			this.headingString = "Pre-alpha V1.05";
			// Thirteen literals, length 13. Lines that name an earlier version, such as v1.04, are
			// references in the text only; they create no call to or link with PAv1p04.
			this.releaseStrings = new string[]
			{
				"Key press of \"J\" is noted on the GUI.",
				"You can no longer leave an enemy area and take the enemy vehicle with you as if it was your own.",
				"No more skewness when connecting \"customisable\" components to a \"key\" object of a different orientation",
				"AI tracker now works.",
				"Switch block added for control of vehicle mounted equipment such as balloon deployers.",
				"You can now interact with a balloon deployer to launch the balloon.",
				"Rudder is now recognised as being 2 blocks high",
				"I broke the player weapons in v1.04 so fixed it here",
				"When you leave an enemy board section the game saved the enemies as if they are your own ships. Not any more.",
				"Binoculars have been added as a character skill",
				"Using a new cartoon shader that doesnt look so awful at long range.",
				"Fixed a bug where entering the video options gui twice might cause a crash.",
				"You can now place structures by looking at the terrain and pressing \"B\". Structures are still hardly supported however",
			};
		}
		
		public void PAv1p06()
		{
			this.date = "4th Jan 2014";
			// The heading itself carries a note in brackets, so headings are not limited to a bare
			// version number.
			this.headingString = "Pre-alpha V1.06 (predominently a bug fix for v1.05)";
			// Nine literals, length 9. The mentions of v1.05 here are text only, and nothing calls
			// PAv1p05 from this method.
			this.releaseStrings = new string[]
			{
				"Turrets now loadable after v1.05 saving broke them.",
				"Display has material (v1.05 broke it)",
				"Motor barrel weight corrected",
				"Predictor line for custom cannon dissapears when block destroyed.",
				"Harpoons now stick.",
				"Ram calculates its own personal velocity and uses the mass of the spin block or turret if it is on one, rather than the mass of the vehicle",
				"Bug saving damaged vehicles fixed. Also affected movement between areas for damaged vehicles.",
				"Bug fix for power usage on small boats - quantisation issue.",
				"Two cannon connector blocks had no resource cost.",
			};
		}
		
		public void PAv1p07()
		{
			// Like every date here, a single literal with no separate day, month or year field.
			// Changing how one date is written affects only this release's text.
			this.date = "5th Jan 2014";
			this.headingString = "Pre-alpha V1.07";
			// Twenty literals, the longest list so far, so releaseStrings.Length is 20. PAv1p08
			// also has 20.
			this.releaseStrings = new string[]
			{
				"Wireless link block is now a wireless reciever and a wireless transmitter has been added.",
				"Small Cannon has material (v1.05 broke it)",
				"An option in Designer Mode to spawn in a vehicle and set any AI mainframe to an enemy team number.",
				"Tutorial missions completely redone",
				"Controls GUI is now a full guide to the game.",
				"Skirmish Mission \"Examples\" has been added.",
				"More interrogation of AI blocks is now possible.",
				"You can now no longer build on AI spawned ships",
				"When you have nothing left to build on \"B\" will spawn a vehicle vehicle in front of you",
				"AI cards now fit into and activate in AI Card Slot Front & Back (as well as AI Card Slot Left And Right)",
				"Sea terror monster can now be spawned in using Enemy Spawn GUI",
				"Alt now moves build marker down (\"Space\" still moves it upwards)",
				"Centre of mass marker made more noticable",
				"Fixed some problems with air pumps not updating after repairs",
				"Problem with rudder turning right fixed",
				"Vehicle Designer mode can be restarted from vehicle designer mode!",
				"Turrets more \"Forceful\" and hopefully more controllable.",
				"Spin blocks force now varies with mass.",
				"Side facing propellers can now be controlled in thruster mode using \"H\" ad \"K\". For Turning!.",
				"Debris falling off vehicle will assume the velocity of the vehicle",
			};
		}
		
		public void PAv1p08()
		{
			// The release lines are plain strings with no markup. Extra spaces and spelling show
			// on screen exactly as typed.
			this.date = "7th Jan 2014";
			this.headingString = "Pre-alpha V1.08";
			// Twenty literals. Figures inside the text, such as 10 seconds or 180 degrees, are
			// only words here. Changing them changes what is read, not how anything behaves.
			this.releaseStrings = new string[]
			{
				"Vehicle controller saves its mode.",
				"Respawning a vehicle will keep it stationary in \"respawner space\" for 10 seconds. You can interact to extend this duration.",
				"Bug fix in \"Repair Other\" that stopped it repairing the last few blocks",
				"Bug fix in players \"Repair Arm\" that was graphical in nature.",
				"Missiles no longer hang in mid air.",
				"Turrets should now be limited to 180 degrees properly.",
				"Turret joint control further optimised and Support for the four \"other\" orientations of turret placement.",
				"Huge Propeller Block added.3x3. For huge ships.",
				"Some changes made to custom AI cards and engine fuel tanks, mostly correcting visual bugs and adding interaction text.",
				"Fixed a bug with the addition and formation of colliders at initiation and after damage.",
				"You can no longer place propellers inside the boat or behind other blocks and still expect them to work",
				"You can no longer place jets inside the boat or behind other blocks and still expect them to work",
				"You can no longer place rudders inside the boat or behind other blocks and still expect them to work",
				"Centre of mass is now snapped to half block intervals. That avoids planes that always turn right, and other anomalies  of asymmetry",
				"A door has been added to the game. It is on the \"misc\" tab in the inventory",
				"Support added for \"non watertight blocks\". Only an open door falls into this category in this release but dont expect cannons to hold back water in a few weeks",
				"FOV changing and Mouse sensitivity changing supported is supported. So is Volume control",
				"Binoculars less sensitive when zoomed in- easier to aim!",
				"You can now start building anywhere on your vehicle- look at the block you want to build on and press \"B\"",
				"Air pumps updated. More info when looked at. A ship can now sink by having an open top that is underwater",
			};
		}
		
		public void PAv1p09()
		{
			this.date = "8th Jan 2014";
			this.headingString = "Pre-alpha V1.09";
			// Eleven literals. The three skill lines are separate elements at indexes 1, 2 and 3;
			// each literal is its own entry even when the wording repeats.
			this.releaseStrings = new string[]
			{
				"Air pump bug fixed (where if one flooded they would all flood).",
				"New skill added: Impact. For debugging purposes, will be deactivated in main game.",
				"New skill added: Death ray. For debugging purposes, will be deactivated in main game.",
				"New skill added: Repair. For debugging purposes, will be deactivated in main game.",
				"Simplifications to rendering should yield speed ups and less memory usage",
				"Simplifications to other parts of code should improve performance during damage repair and start up",
				"Vehicle spawner now allows you to hold the blueprint still by interacting with \"Q\" (same as respawner does)",
				"Blue fog and bubbles no longer present in sealed compartment. Known bugs with this however with more than one air pump.",
				"You can now place a propeller in front of a rudder and still expect it to work",
				"AI Trackers now work",
				"An AI Tracker target association card has been added to ensure trackers only aim at targets they can see- and aim at the highest priority ones.",
			};
		}
		
		public void PAv1p10()
		{
			// The list length differs from release to release. Nothing here caps the number of
			// lines, so the screen has to handle long lists.
			this.date = "12th Jan 2014";
			this.headingString = "Pre-alpha V1.10";
			// Fourteen literals, length 14.
			this.releaseStrings = new string[]
			{
				"Visual water effects now depend on camera position not player position.",
				"Placement positions and interfaces are now displayed in build mode",
				"Rubber blocks added which dont suffer from collision damage",
				"Cannon interface screen block added so that you can interact with an obscured firing piece",
				"When you die the build marker is removed",
				"Option to configure build mode controls has been added (three modes)",
				"Option to slow down external camera added, and option to increase or decrease build speed when mouse held",
				"Single player campaign had bug where resource zones would multiply upon loading and then be saved to file. Spend time in your single player resource zone areas to recalculate their gather rates.",
				"Wings now work (very well) underwater",
				"New tutorial for engines added",
				"More technical information displayed in inventory(not finished yet)!",
				"Wings, ailerons and tailplanes all are forced to align with vehicle forwards direction",
				"Desert biome added in. Biomes probability displayed on map GUI.",
				"Vehicles spawned relative to player camera (Designer mode)",
			};
		}
		
		public void PAv1p11()
		{
			this.date = "17th Jan 2014";
			this.headingString = "Pre-alpha V1.11";
			// Eleven literals, length 11. None holds a format placeholder, so each is used as
			// written, without string.Format or interpolation.
			this.releaseStrings = new string[]
			{
				"Proportional navigation algorithm component added for missiles",
				"Previously existing guidance algorithm updated",
				"IR Seeker block now added- be sure to add one to previously created missiles for seeking capability",
				"Rockets now possible by omitting seeker",
				"Missile laser block is now functioning",
				"Laser rendering made more obvious",
				"Missile laser designator receiver component added",
				"Missile laser beam rider receiver component added",
				"Missile proximity fuse now added",
				"Option to reduce particle effects (turbine and engine) added in options menu",
				"Repair bot pathfinding tidied up",
			};
		}
		
		public void PAv1p12()
		{
			this.date = "19th Jan 2014";
			this.headingString = "Pre-alpha V1.12";
			// Seven literals. The second holds an escaped pair of quotes around cubes, which reads
			// as "cubes" in the text.
			this.releaseStrings = new string[]
			{
				"Single player loading and saving bugs corrected.",
				"F10 now removes mesh offsets as well as returning to \"cubes\".",
				"Missile seekers can be used with beam riders and designators. Seeker overridden when beam rider/designator is in use.",
				"You can return to a friendly map section without a vehicle now, as long as there is a vehicle in that map section",
				"Terrain stays the same on a map section, at least between major releases of the game",
				"Turrets and spin blocks on large sections of debris that are removed in build mode are now permanently destroyed",
				"Huge rudders can be placed behind propellers and still work (bug fix)",
			};
		}
		
		public void PAv1p13()
		{
			this.date = "20th Jan 2014";
			this.headingString = "Pre-alpha V1.13";
			// Twelve literals, length 12. The distances in the fourth line are part of the
			// sentence, not settings read by any code here.
			this.releaseStrings = new string[]
			{
				"You can now launch missiles from under water in a sealed compartment in a vehicle.",
				"Missiles have spherical colliders so are less likely to \"get stuck\" on parts of the super structure when launching",
				"Missiles have a new component called a \"safety fuse\" that stops them exploding on your own vehicle",
				"Missile proximity fuse range increased from 3meters to 4 metres.",
				"Resource zones disappear when HUD turned off",
				"Some new image effects added for beautification",
				"Turrets and spin joints no longer snap off after over-exerting themselves",
				"Missiles can now use propellers (to function as torpedos)",
				"Missile have a new component that allows a hard coding of the desired firing direction",
				"Missile have a sonar component that allows target detection underwater",
				"Hydofoil angle is saved",
				"AI will fire missiles now (but might be a bit over zealous!)",
			};
		}
		
		public void PAv1p14()
		{
			this.date = "26th Jan 2014";
			this.headingString = "Pre-alpha V1.14";
			// Fifteen literals, length 15. Key names in the text, such as CAPS LOCK and left ctrl,
			// are not tied to input handling by these methods.
			this.releaseStrings = new string[]
			{
				"AI can now launch missiles and fire cannon shells without them hitting the gantry and barrel!",
				"Missiles now tell you what they are aiming at, speed, distance, drag, etc (press CAPS LOCK to activate)",
				"Time (of day) stops when game is paused",
				"Ballast tank available for customisable missile, allows deep running torpedos and depth charges",
				"Magnet available for customisable missiles, for use in depth charges/mines",
				"Regulator available for customisable missiles, each one increase life span by 3 minutes",
				"Control block added that allows automatic (event driven) or manual control over lots of things in the ship",
				"Control block can also be used to set starting state of many objects",
				"AI control menu now toggles correctly for Aerial AI. \"off\" now means that weapon control will cease.",
				"Information on the different tabs in the inventory is now displayed",
				"You should be able to re-map the \"vehicle fire\" button.",
				"Vehicle fire now mapped to left ctrl as well as middle mouse button",
				"Smoothed the annoying rotor blade sound",
				"(default) Keymapping shown in options menu",
				"NPC spawner object added.Place this on a vehicle and when loaded as an enemy it will spawn an enemy NPC",
			};
		}
		
		public void PAv1p15()
		{
			this.date = "4th Feb 2014";
			this.headingString = "Pre-alpha V1.15";
			// Sixteen literals. The comma in 300,000 sits inside the quotes, so it is part of the
			// text and does not split that line into two array elements.
			this.releaseStrings = new string[]
			{
				"Missiles no longer upset vehicle physics when launched",
				"A sign post block has been added",
				"GUI button size is configurable through options menu",
				"Hydrofoil icons added",
				"Sail winch icons added",
				"A light bulb block has been added- but it is not yet properlly functional.",
				"bug fixed when spawning the crew of the Volley",
				"Architecture changed so that missile components can be configured",
				"Missile configurations can be saved and loaded",
				"Many missile components can be customised individually",
				"Number of renderers increased so that 300,000 blocks can now be rendered per vehicle(in theory)",
				"Armour piercing warheads (for cannons) now functional",
				"A vehicle that has lost all blocks will now be permanently removed",
				"An \"origin\" block has been added- it defines where the vehicle will spawn in. For particular use with spawners and respawners",
				"Spawners and respawns you can set the spawn point",
				"You can choose a default design to spawn in in the vehicle designer",
			};
		}
		
		/// <summary>
		/// Eight literals, so releaseStrings.Length is 8 after the call, indexes 0 to 7.
		/// </summary>
		public void PAv1p16()
		{
			this.date = "5th Feb 2014";
			this.headingString = "Pre-alpha V1.16";
			// Lines are shown as given, with no removal of repeats. A line that appears twice in
			// the array is listed twice.
			this.releaseStrings = new string[]
			{
				"Explosive damage scaled by the square root of armour class",
				"Armour piercing warhead (for cannon) increases AP by a factor of 1.2 rather than 1.1",
				"Magnet has range and start time customisable",
				"AP trails now show up blue",
				"Explosive damage is scaled by square root of the armour class",
				"firing missiles should no longer cause a physics problem",
				"Fragmentation projectiles explode in the correct direction now",
				"Proximity fuse ray angle is customisable, and observable",
			};
		}
		
		/// <summary>
		/// Nineteen literals, so the V1.171 line is the last element, at index 18. To insert a
		/// change before it, add a literal above it, which shifts it to index 19.
		/// </summary>
		public void PAv1p17()
		{
			this.date = "10th Feb 2014";
			this.headingString = "Pre-alpha V1.17";
			// A line can mention a later point build, such as V1.171, without that build having
			// its own enum member or method.
			this.releaseStrings = new string[]
			{
				"Customisable cannons now work after being repaired",
				"Generators to charge up electric engines",
				"Electric engines with batteries and chargers",
				"Wireless transmitter and reciever save their channel",
				"Wireless camera, control terminal and remote vehicle controller added for controlling drones",
				"Fixed a bug with using multichannel wireless coms with more than one receiver",
				"Bug when placing sail connectors has been fixed",
				"hold shift when building to replace a block with the currently selected block (undocumented but works)",
				"press \"R\" when building to replace your selected item with the item your build marker is on (undocumented but works)",
				"If you enter build mode whilst walking you now stop walking",
				"Connectors can be placed on top of firing pieces now",
				"Sign posts are placed facing towards you",
				"Spawners can now hold a default vehicle and be controller using automated control block",
				"Spin joints can be controlled using automated control block",
				"automated control block has a timer input",
				"automated control block has a forward facing trip wire input",
				"Several bug fixes to helicopter blades",
				"Enemy spawn gui updated and new vehicles added",
				"V1.171 has mirror building prototype and slight improvement to enemy spawn gui",
			};
		}
		
		public void PAv1p18()
		{
			this.date = "15th Feb 2014";
			this.headingString = "Pre-alpha V1.18";
			// Six literals. The quotes around simple block mode and F are escaped, so they appear
			// as quote marks and do not end the literal early.
			this.releaseStrings = new string[]
			{
				"Wings show when placed in \"simple block mode\" (bug fix)",
				"high armour piercing now REDUCES the chance of ricochet (rather than increase) (bug fix)",
				"Projectile physics code sped up by a factor of 5",
				"Autocannon reload time set to 3 seconds (bug fix)",
				"\"F\" in build mode will fill an enclosed area, works in all three planes.",
				"Bug with target prioritisation card not adding low priority targets (bug fix)",
			};
		}
		
		public void PAv1p19()
		{
			this.date = "17th Feb 2014";
			this.headingString = "Pre-alpha V1.19";
			// Nine literals, length 9.
			this.releaseStrings = new string[]
			{
				"Resource cannot go negative",
				"Only oil can be used when you are off location in the campaign",
				"Paddle block now functions properly",
				"Missile magnet code speed improvement",
				"Cameras can be placed on spin blocks and turrets etc",
				"Fixed some problems with stray window ornaments!",
				"Balloons can now be popped (they release but then respawn 10 seconds later",
				"Resource cost of vehicles calculated and displayed",
				"Skirmish missions working again",
			};
		}
		
		public void PAv1p20()
		{
			// Same date as PAv1p21. Both keep their own heading and list.
			this.date = "26th Feb 2014";
			this.headingString = "Pre-alpha V1.20";
			// Eighteen literals, length 18. This list and PAv1p21's are each built fresh, so the
			// two same-day releases never share an array.
			this.releaseStrings = new string[]
			{
				"Spin block acceleration and deceleration is slower",
				"icons for fortress controller displayed on HUD fixed (there was no \"I\")",
				"missiles can now be launched by AI from turrets",
				"balloon deployers can be placed on sub-constructables and activated with switches",
				"double tap \"W\" in build mode to move at 4 times speed",
				"Re-firing a harpoon gun when harpoon is active will simply de-activate harpoon",
				"Bug fixed when placing weapons and controllers... which messed up physics",
				"Missile block connectors can no longer disrupt a missile",
				"Problems with missiles getting stuck in launchers has been fixed",
				"jets can be placed on turrets and spin blocks",
				"build orbit distance is stored between build sessions",
				"AI will attempt to fire a turret by aiming from turrets centre of mass- not the local weapon controller",
				"Escape will exit most (some?) GUIs",
				"Local weapon controllers now offer a high level of control over targets",
				"repair bugs can now be killed",
				"Cannon barrels now move with the turret...",
				"Magnets working again now",
				"All weapons have more controls added to them - hold Q to activate menu",
			};
		}
		
		public void PAv1p21()
		{
			// Only three lines. A short list is valid and needs no padding.
			this.date = "26th Feb 2014";
			// Reuses the same three fields as every other release. Only the literal text sets this
			// entry apart.
			this.headingString = "Pre-alpha V1.21";
			this.releaseStrings = new string[]
			{
				"Bullets maintain course when time slows down",
				"Vehicle designer saves backup files with each call to save (copies original file if one exists)",
				"firing piece loads in a default \"required accuracy\"",
			};
		}
		
		public void PAv1p22()
		{
			this.date = "28th Feb 2014";
			this.headingString = "Pre-alpha V1.22";
			// Nine literals, length 9.
			this.releaseStrings = new string[]
			{
				"Range and altitude gates in the local weapon controller have been fixed",
				"Automatic control block has input and affect varibles updated when selection is changed",
				"Aerial AI card can now be configured heavily",
				"Target prioritistion card can now be configured heavily",
				"AI will fire lasers",
				"AI will fire simple torpedos",
				"Ai will point lasers from missiles directly at target",
				"Scrolling has been enabled in list menus",
				"You can now see the resource point cost of your design",
			};
		}
		
		public void PAv1p23()
		{
			// Dates from here on write the month in full, since the text is free-form.
			this.date = "15th March 2014";
			this.headingString = "Pre-alpha V1.23";
			// Twelve literals. The + and - in the last line are characters of the text, not
			// operators.
			this.releaseStrings = new string[]
			{
				"Air pumps refactored, should be faster and less liable to crash",
				"Large vehicles have new buoyancy calculation",
				"Jets have a \"reverse thruster mode\"",
				"Spin blocks have \"reverse rotation mode\"",
				"Story mission 1 is activated",
				"Heart stones implemented",
				"Staggered missile launch add on added",
				"IFF added for missiles (add on)",
				"Engine cylinders will no longer potentially fly away and corrupt save file",
				"projectile slow down time bug fixed",
				"Debug-explosion skill added- have a play with the soon to be implemented explosion mechanic",
				"Speed up and slow down time with + and -",
			};
		}
		
		/// <summary>
		/// Like the methods before it, this one does not touch knownBugs. Called through
		/// GetStrings, it leaves knownBugs as the zero-length array set at the start.
		/// </summary>
		public void PAv1p24()
		{
			this.date = "16th March 2014";
			this.headingString = "Pre-alpha V1.24";
			// Nine literals, length 9. To add a release after this one, add an enum member, a case
			// in GetStrings and a method that sets these same three fields.
			this.releaseStrings = new string[]
			{
				"Missiles on turrets will have laser controlled correctly",
				"You cannot launch a story mission unless you set up the essential vehicles correctly",
				"story mission resource cost wiped correctly when pressing \"use own vehicles\"",
				"Story mission 2 added",
				"Huge jet added",
				"Heat decoy block added",
				"You can control whether your vehicle will attack salvage (a vehicle with no team!)",
				"Fixes some issues with win and loss conditions",
				"Heartstones have a 5 second window after being placed before they can damage themselves due to lack of energy",
			};
		}
	}
}
