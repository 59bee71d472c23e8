using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V3.0.3 auto-generated on 4/11/2020 12:16:54
	/// </summary>
	public class v3p0p3 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(3, 0, 3);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 11, 4);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.change, new string[]
			{
				"PID",
				"PID interface simplified a bit so integral only shown when in use and the green line presented as an \u0027error\u0027 if the set point has been 0 for the last 30 seconds (as the AI that is using this PID is almost certainly treating the control variable as a delta from some internal goal)"
			});
			base.Add(ChangeType.change, new string[]
			{
				"PID",
				"PID info blurb moved onto it\u0027s own tab on the PID UI"
			});
			base.Add(ChangeType.add, new string[]
			{
				"Tutorials",
				"Added a new interactive tutorial called AI deep dive that goes into everything in a lot of detail"
			});
			base.Add(ChangeType.add, new string[]
			{
				"Multiplayer",
				"Naming multiplayer adventures now possible"
			});
			base.Add(ChangeType.bugfix, new string[]
			{
				"Multiplayer",
				"Fixes to the victory condition logic, and the display of victory conditions in the multiplayer lobby"
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on brown)
		/// </summary>
		public override void Brown()
		{
			base.Add(ChangeType.bugfix, new string[]
			{
				"LUA",
				"Scripts on the craft now keep working when a light being accessed via LUA is deleted."
			});
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on yellow)
		/// </summary>
		public override void Yellow()
		{
			base.Add(ChangeType.bugfix, new string[]
			{
				"Campaign",
				"Fixed AI factions killing each other off after loading a campaign save"
			});
		}
	}
}
