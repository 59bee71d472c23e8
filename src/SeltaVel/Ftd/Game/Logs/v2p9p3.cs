using System;
using SeltaVel.Core.ChangeControl;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// V2.9.3 auto-generated on 19/10/2020 16:37:36
	/// </summary>
	public class v2p9p3 : Adder
	{
		/// <summary>
		/// Which version do these changes pertain to?
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(2, 9, 3);
			}
		}

		/// <summary>
		/// When was this version released?
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 10, 15);
			}
		}

		/// <summary>
		/// what has been added/changed/removed/fixed since the last release? (im on pink)
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.add, new string[]
			{
				"UI",
				"Added a message to the Steam engine tab saying Steam is under redevelopment again"
			});
			base.Add(ChangeType.add, new string[]
			{
				"UI",
				"Added preview icons for the built in prefabs"
			});
			base.Add(ChangeType.bugfix, new string[]
			{
				"Campaign",
				"Fixed a nasty bug in out of play repairing"
			});
		}
	}
}
