/*
 * Supplies one release's change-log data by overriding Adder members. Version and ReleaseDate
 * identify the release, and Green, Pink and Magenta each hand entries to the inherited Add. Every
 * Add call pairs one ChangeType with a string array laid out as a category label followed by its
 * description, so one call can carry several entries of the same type. Summary is not overridden
 * here, although the later files in this folder override it.
 */
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Game.Logs
{
	public class v3p1p5 : Adder
	{
		/// <summary>
		/// Builds a fresh V from three integer parts on every read instead of holding one in a
		/// field.
		/// </summary>
		public override V Version
		{
			get
			{
				return new V(3, 1, 5);
			}
		}

		/// <summary>
		/// The three-argument DateTime constructor sets the time to midnight and leaves Kind
		/// unspecified.
		/// </summary>
		public override DateTime ReleaseDate
		{
			get
			{
				return new DateTime(2020, 12, 16);
			}
		}

		public override void Green()
		{
			// Eight strings make four label/description pairs. The ACB label is repeated before
			// each of its three descriptions rather than given once.
			base.Add(ChangeType.BugFix, new string[]
			{
				"ACB",
				"The ACB 'Interaction' condition now behaves as a standard condition, not as the 'test' button. The 'dot' button in mouse-mode will still behave as the 'Test' button [BUGS-2875]",
				"ACB",
				"The list of custom jet generators to activate is now updated correctly when a vehicle is loaded [BUGS-2702]",
				"ACB",
				"The closest boiler pressure condition boundaries are now adapted to the new steam boilers [BUGS-2849]",
				"Special effects",
				"The color customization for the smoke of missiles and jets now works [BUGS-2784]"
			});
			// A separate Add call is needed because these entries carry a different ChangeType
			// from the bug fixes above.
			base.Add(ChangeType.New, new string[]
			{
				"Blocks",
				"Indication that there's a minimum time between 2 vehicle spawns using the vehicle blueprint spawner [BUGS-2861]"
			});
		}

		public override void Pink()
		{
			base.Add(ChangeType.New, new string[]
			{
				"Missiles",
				"Missile wireless transmitter and wireless receiver have been added. This allows a missile controller to control several distant missile launch points."
			});
			base.Add(ChangeType.Improvement, new string[]
			{
				"Decorations",
				"APS mantlet decorations will behave differently to decorations placed elsewhere on the APS barrel. Also note that they can be made to spin independently if you have a rail-gun.",
				"Decorations",
				"APS barrels in a multi-barrel system are now all rotated so that decorations placed on each one will be radially symmetric",
				"Decorations",
				"Decorations using metal/alloy/HA/wings and placed on barrels/control surfaces/dediblades now correctly adopt the camo of that material (if applicable)"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"APS",
				"Fixed various issues with rail magnet spinning speeds/flags."
			});
			base.Add(ChangeType.Improvement, new string[]
			{
				"UI",
				"The setting of default designer spawn and addition to favourites bar are now separated in the load/save vehicle UI.",
				"UI",
				"The load/save vehicle UI now allows you to deselect a default designer spawn, and deselect a favourites bar entry"
			});
			base.Add(ChangeType.BugFix, new string[]
			{
				"Decorations",
				"Fixed the loading of decorations on deeply nested subobjects when placing new previously saved subobjects",
				"Decorations",
				"Due to unforeseen technical limitations using more than about 500 decorations on an object might have corrupted your blueprint. The blueprint will now load but much of the decoration data might be lost (very sorry about this). The number of supported decorations has now been increased  to 5000 per object as the issues are now all resolved."
			});
		}

		/// <summary>
		/// Magenta is overridden only in this file among those shown, and it contributes a single
		/// BugFix pair.
		/// </summary>
		public override void Magenta()
		{
			base.Add(ChangeType.BugFix, new string[]
			{
				"Undo/redo",
				"Fixed broken undo for wheels."
			});
		}
	}
}
