/*
 * Declares the change-log entry for version 2.8.2 and its release date, and records each change
 * through the Adder base class's Add as a ChangeType plus a two-string array holding the area
 * first and then the description.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v2p8p2 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(2, 8, 2);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 8, 17);
			}
		}

		/// <summary>
		/// Records one improvement under the APS area; Pink and Green both feed entries into the
		/// same base Add.
		/// </summary>
		public override void Pink()
		{
			base.Add(ChangeType.improv, new string[]
			{
				"APS",
				"Ducted air intakes must now be placed on the front of the CJE"
			});
		}

		public override void Green()
		{
			base.Add(ChangeType.bug, new string[]
			{
				"APS",
				"L shape connector has been fixed.  Connection point had moved."
			});
			base.Add(ChangeType.bug, new string[]
			{
				"APS",
				"Bug with APS splitters connecting on wrong face, fixed."
			});
			base.Add(ChangeType.add, new string[]
			{
				"Wheels",
				"Wide wheels of all sizes should now work."
			});
			base.Add(ChangeType.add, new string[]
			{
				"Air",
				"Ducted intake variants added and build menus adjusted."
			});
			base.Add(ChangeType.improv, new string[]
			{
				"Nuke",
				"Tactical nuke now has a different model, placement connection have been extended and added."
			});
		}
	}
}
