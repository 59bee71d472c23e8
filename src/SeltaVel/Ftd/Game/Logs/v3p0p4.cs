using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V3.0.4
	/// </summary>
	public class v3p0p4 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(3, 0, 4);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			// This date is earlier than the previous version's, so sorting by date and sorting by
			// version number put these entries in different orders.
			get
			{
				return new DateTime(2020, 10, 31);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on yellow)
		/// </summary>
		public override void Yellow()
		{
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on cyan)
		/// </summary>
		public override void Cyan()
		{
			base.Add(ChangeType.change, new string[]
			{
				"Steam",
				"Everything, overview coming later"
			});
		}
	}
}
