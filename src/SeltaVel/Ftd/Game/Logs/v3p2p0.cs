/*
 * Describes one release through Adder overrides. Pink passes one New pair and two BugFix pairs,
 * each in its own Add call, even though both BugFix calls use the Regression label.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p2p0 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 2, 0);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2021, 2, 10);
			}
		}

		protected override string Summary
		{
			get
			{
				// The ampersand is an ordinary character in a C# string literal and needs no
				// escaping.
				return "A hot fix for Mac OS initialisation crashes (plus breadboard click&drag)";
			}
		}

		public override void Pink()
		{
			base.Add(ChangeType.New, new string[]
			{
				"Breadboard",
				"Breadboard UI can be dragged by clicking and holding left mouse button"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Regression",
				"Mac OS users crashing on initialisation because of issues with the operating system and loading so many localisation files"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Regression",
				"Layout issue in the tutorial UI and manual UI fixed"
			});
		}
	}
}
