/*
 * Describes one release through Adder overrides: Version, ReleaseDate, a fixed Summary line, and
 * Green, Pink and Red, which each pass ChangeType-tagged string arrays to the inherited Add. Each
 * array alternates a category label with its description. Pink makes many separate calls, which
 * keeps entries of different types apart and groups entries of one type by topic. None of the
 * overrides reads a field; each passes only literal data.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p6 : Adder
	{
		/// <summary>
		/// Returns a new V built from constant parts each time it is read.
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(3, 1, 6);
			}
		}

		/// <summary>
		/// Built without a time part, so the value falls at midnight with an unspecified Kind.
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2021, 1, 14);
			}
		}

		/// <summary>
		/// Summary is protected, so only Adder and its subclasses can read this headline, which is
		/// the same literal on every call.
		/// </summary>
		protected override string Summary
		{
			get
			{
				return "Breadboard enhancements, wheel fixes and other fixes";
			}
		}

		public override void Green()
		{
			// Three pairs. The [-1..1] clamp in the last text is display wording only and enforces
			// nothing in this code.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Special effects",
				"The flame of the custom jet engines is now placed correctly when repaired [BUGS-2954]",
				"Block",
				"Cameras displayed on screen should freeze a lot less often [BUGS-2803]",
				"Block",
				"Dediblade could go up to 400% power scale when using an ACB, it's now clamped to [-1..1] as in its UI [BUGS-2918]"
			});
			// Two New pairs with different labels share one call, so labels within an array need
			// not match.
			base.Add(ChangeType.New, new string[]
			{
				"ACB",
				"Wheels parameters now in ACB [REQ-1399]",
				"Teleporters",
				"The name of the teleporters is now displayed when teleporting (and when looking at a teleporter) [REQ-181]"
			});
		}

		public override void Pink()
		{
			// This call and the next both use ChangeType.New, yet each is a separate call passing
			// a single pair.
			base.Add(ChangeType.New, new string[]
			{
				"Launch screen",
				"Added a launch screen showing recent patch notes, steam announcements, bug alerts, merchanise, popular workshop entries and social buttons"
			});
			base.Add(ChangeType.New, new string[]
			{
				"Mutliplayer",
				"God mode for vehicles is now accessible in multiplayer designer as well as single player designer"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Turrets",
				"Turrets now load up at their idle azimuth and elevation (again)"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Graphics",
				"[BUGS-2611] cut-away view now correctly cuts away glass materials"
			});
			// The backslash-escaped quotes put literal double quotes around untethered in the
			// resulting text.
			base.Add(ChangeType.New, new string[]
			{
				"Decorations",
				"A button to remove all \"untethered\" decorations has been added",
				"Decorations",
				"A way of mass painting decorations at a single location has been added"
			});
			// Seven Wheels pairs, fourteen strings. Here the bracketed tag leads the description
			// instead of trailing it, so the text has no fixed format.
			base.Add(ChangeType.BugFix, new string[]
			{
				"Wheels",
				"3m diameter wide wheel track slightly repositioned and rescaled",
				"Wheels",
				"[BUGS-2910] Building turn wheels in 'block by block' mode on longer resets their turn yaw response",
				"Wheels",
				"[BUGS-2866] 1m balloon wheels now have a wide track",
				"Wheels",
				"[BUGS-2581] Turn wheel yaw response value is no longer reset (similar to above but a wider problem)",
				"Wheels",
				"[BUGS-2424] Wheels now stay active regardless of building mode special view type",
				"Wheels",
				"[BUGS-1337] Wheel track visuals are now properly synched in multiplayer",
				"Wheels",
				"[BUGS-2641] Wheel positions standardised and a slider added to shift them"
			});
			// Wheels entries are spread over three calls, BugFix, New and Improvement, because
			// each Add call takes only one ChangeType.
			base.Add(ChangeType.New, new string[]
			{
				"Wheels",
				"[REQ-1810] Ability to paint wheels added",
				"Wheels",
				"[REQ-373] Added a slider to move a wheel axle downwards (acting as a solid extension to the spring)"
			});
			// Three Improvement pairs. The reasoning inside the last description is text only; no
			// forces are computed here.
			base.Add(ChangeType.Improvement, new string[]
			{
				"Wheels",
				"Wheels now scale the suspension force by the number of 'in contact' wheels, not the total number of wheels",
				"Wheels",
				"Wheels now do a better job of not sinking into the ground...",
				"Wheels",
				"[REQ-1228] wheel forces are no longer scaled by configurable propulsion forces, as it also scales the suspension and can potentially break things"
			});
			base.Add(ChangeType.Improvement, new string[]
			{
				"Breadboard",
				"Multiply module can now multiply all of its inputs together, as well as multiplying by the constant"
			});
			// Nine Breadboard pairs, eighteen strings, the largest array in this file. Each module
			// description is its own pair.
			base.Add(ChangeType.New, new string[]
			{
				"Breadboard",
				"Random input added which can produce a random number between two limits",
				"Breadboard",
				"One-shot module added that will only pass one non-zero value. It has a reset timer on it in case you want to use it again",
				"Breadboard",
				"Accumulator module added that sums all inputs together. It has a threshold inside that allows for a trigger pulse to be sent and reset to occur when the threshold is met.",
				"Breadboard",
				"Differencer module added that outputs the difference between this input and the previous input",
				"Breadboard",
				"Threshold module added that will send out a signal when the input exceeds the threshold",
				"Breadboard",
				"Event Input module added that listens to various vehicle events and sends out appropriate signals",
				"Breadboard",
				"Playback module added that allows a sound or voice to be played",
				"Breadboard",
				"Audio pack of 120 samples of Japanese language anime style voice have been added that can be played via the breadboard",
				"Breadboard",
				"A prefab representing an example of how to use the audio playback features of the breadboard has been added"
			});
			// A single pair. The scuttling rule it describes is not implemented by anything in
			// this class.
			base.Add(ChangeType.Improvement, new string[]
			{
				"Scuttling",
				"[BUGS-2946] Material quantity, material capacity and health scuttling rules now will not trigger until the current value is below the previous maximum value. This allows drones to repair without scuttling."
			});
		}

		/// <summary>
		/// Red contributes one Build menu BugFix pair.
		/// </summary>
		public override void Red()
		{
			base.Add(ChangeType.BugFix, new string[]
			{
				"Build menu",
				"Wing missile struts were sitting on top of the wing struts, they are now in the wing strut sub menu.]"
			});
		}
	}
}
