/*
 * Registers the notes for one release. Version and ReleaseDate identify it, Pink adds two M arrays
 * (2 and 3 pairs) and two single entries, and Yellow and Red add one single entry each.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p4 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 1, 4);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 12, 15);
			}
		}

		public override void Pink()
		{
			// Four strings, two pairs, both under 'UX'.
			base.Add(ChangeType.M, new string[]
			{
				"UX",
				"Ability to drag and drop blueprints into the FTD application to load them in single player designer has been added",
				"UX",
				"Ability to drag and drop .txt FTD log files into the FTD application to parse and display them has been added"
			});
			base.Add(ChangeType.I, "Adventure", "Decreased the spawn chance of warp gates by 2");
			// Six strings, three pairs under 'Decorations', of the same type M as the array above
			// but added by a separate call.
			base.Add(ChangeType.M, new string[]
			{
				"Decorations",
				"Added a new new mimic-type feature available with CTRL+X in build mode. A decoration is visually like a mimic but does not take up physical space on the vehicle.",
				"Decorations",
				"Decorations can be attached to barrels, dedi-blade spinners and custom control surfaces and will move with those objects",
				"Decorations",
				"Decorations can be prefabbed with blocks and placed"
			});
			base.Add(ChangeType.N, "Regression", "Fixed a bug where a disconnection of over 400 blocks would halt the disconnection code from making subsequent disconnections");
		}

		public override void Yellow()
		{
			base.Add(ChangeType.N, "Breadboard", "Fixed complex control controller input component not displaying the value of the input");
		}

		/// <summary>
		/// Red adds one N entry under 'Prefabs' in the single form.
		/// </summary>
		public override void Red()
		{
			base.Add(ChangeType.N, "Prefabs", "Added hull prefabs to new blueprints section.  This will be updated over the month along with others.");
		}
	}
}
