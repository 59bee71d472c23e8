/*
 * Records one release's change notes, all through Adder's Pink hook, as seven base.Add calls. Each
 * call passes a ChangeType and a string array of heading/text pairs. Version and ReleaseDate
 * return new values on each read, and any hooks not overridden here keep Adder's behaviour.
 */
using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V3.0.1 auto-generated on 1/11/2020 15:53:29
	/// </summary>
	public class v3p0p1 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				// A new V is built every time the property is read.
				return new V(3, 0, 1);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				// Year, month and day only; the time part is midnight.
				return new DateTime(2020, 10, 29);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			// Eight add pairs (16 strings), all under Tutorials.
			base.Add(ChangeType.add, new string[]
			{
				"Tutorials",
				"Added a voice over for the APS build guide",
				"Tutorials",
				"Added a voice over for the laser build guide",
				"Tutorials",
				"Added a voice over for the strategic control tutorial",
				"Tutorials",
				"Added a voice over for the resource management tutorial",
				"Tutorials",
				"Added a voice over for the APHE cram tutorial",
				"Tutorials",
				"Added a voice over for the Vertical Launch missile tutorial",
				"Tutorials",
				"Added a voice over for the Injector engine tutorial",
				"Tutorials",
				"Added a voice over for the Carb engine tutorial"
			});
			// Camo notes are spread over three separate add calls of one, two and one pairs rather
			// than a single array.
			base.Add(ChangeType.add, new string[]
			{
				"Camo",
				"Added non PBR support for camo textures"
			});
			// Two Camo pairs, four strings.
			base.Add(ChangeType.add, new string[]
			{
				"Camo",
				"Added a camouflage texture skin system for adding skins to alloy, metal, heavy armour and wing blocks on the vehicle. Press V to engage with it.",
				"Camo",
				"You can also decide whether you want the paint on top of, or below, the camo"
			});
			// The last of the three Camo groups, with one pair.
			base.Add(ChangeType.add, new string[]
			{
				"Camo",
				"Vehicle colour palettes now include an option for each colour to disable/enable the rendering of the new camo textures on blocks painted that colour"
			});
			// The only change group in Pink, placed between add groups; it holds one pair.
			base.Add(ChangeType.change, new string[]
			{
				"CIWS",
				"Anti missile cannons can now target and damage CRAM shells. Max diameter slider up from 1000 to 2000mm"
			});
			// Five add pairs (10 strings), all under the same heading.
			base.Add(ChangeType.add, new string[]
			{
				"Custom jet generator",
				"New block for both custom jet sizes: generator",
				"Custom jet generator",
				"Generators are 3x3x1 and 1x1x1 parts fitting the main block\u0027s line, costs are 100 and 20 materials",
				"Custom jet generator",
				"Generator reserves a fraction of the custom jet\u0027s maximum thrust, and generates up to THRUST_RESERVED * 0.05 power or energy/second",
				"Custom jet generator",
				"ACB commands added for switching between jet generator output modes (power/energy), and for changing the maximum thrust reserved",
				"Custom jet generator",
				"Out of Play representation of the CJE generator has been added (both power output mode and energy production mode)."
			});
			// Pink ends with a single add pair.
			base.Add(ChangeType.add, new string[]
			{
				"Multiplayer",
				"Adventure mode can now be played multiplayer"
			});
		}
	}
}
