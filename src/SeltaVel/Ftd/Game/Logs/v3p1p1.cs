/*
 * Registers the notes for one release. Version and ReleaseDate identify it, Pink adds eleven
 * entries one call at a time, and Magenta adds two more. Every call here uses the single
 * category/description form rather than an array.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p1 : Adder
	{
		public override V Version
		{
			get
			{
				return new V(3, 1, 1);
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 11, 20);
			}
		}

		public override void Pink()
		{
			base.Add(ChangeType.M, "Blocks", "Added an optional (off by default) visual effect for the docking station");
			base.Add(ChangeType.I, "Blocks", "Added a second connection surface for AI wireless receivers");
			base.Add(ChangeType.I, "Blocks", "Simple laser has a connection surface UP now (as well as DOWN)");
			base.Add(ChangeType.I, "Blocks", "Inline turbo chargers now connect directly onto carbs");
			base.Add(ChangeType.I, "Avatar", "Rambot avatar texture update");
			base.Add(ChangeType.I, "Connections", "'Protection' of old blocks is no longer applied to blocks that connect on all six sides anyway- this reduces the file size of the blueprint");
			base.Add(ChangeType.I, "Blocks", "The large chain now has connection surfaces on the left and right side");
			// Description text is passed as written, with its dash and percentages. Nothing here
			// parses it.
			base.Add(ChangeType.N, "Blocks", "Loads of wing and control surface parts had 40% drag values in directions where it should have been 10%- meaning that drag changed based on the orientation of your wing parts.");
			base.Add(ChangeType.N, "Regression", "Repairing of dead vehicles was broken because the first block to be repaired could not find any valid mounting points, now fixed.");
			base.Add(ChangeType.N, "Avatar", "Rambot's camera location is now more centrally located in his head");
			base.Add(ChangeType.I, "Smoke", "Smoke deployer smoke is now white, not an off brown colour (shader change)");
		}

		/// <summary>
		/// Magenta adds one M entry and one N entry, both in the single form.
		/// </summary>
		public override void Magenta()
		{
			base.Add(ChangeType.M, "Connections", "It is now possible to configure an item to provide 'support' on selected directions, which enables attachment on these directions ignoring the attached block's restrictions. This should solve the connectivity issues with pipes and wings.");
			base.Add(ChangeType.N, "UI", "Propulsion Response UI now correctly shows negative current value");
		}
	}
}
