/*
 * Declares the change-log entries for a V built from 2, 5 and 1, using the same pattern of
 * base.Add calls, each given a ChangeType and a flat array of label and description pairs. It
 * overrides Pink, Magenta and Yellow. Of the three log classes here, it alone overrides Magenta
 * and leaves Green and Cyan to the base class.
 */
namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// Keeps no fields; entries go only through the inherited Add.
	/// </summary>
	public class v2p5p1 : SeltaVel.Core.ChangeControl.Adder
	{
		/// <summary>
		/// A new V from 2, 5 and 1 is built on every read.
		/// </summary>
		public override SeltaVel.Core.ChangeControl.V Version
		{
			get
			{
				return new SeltaVel.Core.ChangeControl.V(2, 5, 1);
			}
		}

		/// <summary>
		/// Midnight value with DateTimeKind.Unspecified, rebuilt on each read.
		/// </summary>
		public override System.DateTime ReleaseDate
		{
			get
			{
				return new System.DateTime(2019, 10, 10);
			}
		}

		/// <summary>
		/// Makes three base.Add calls, in the order Change, Add, Green.
		/// </summary>
		public override void Pink()
		{
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Blocks",
				"[REQ-835] Munition warners now see through railings (and any other block transparent to IR light).",
				"Blocks",
				"The power of a dedi-blade is now more powerful the further away from the axis it is- which reflects the increased area of air swept",
				"UI",
				"[FTD-7] shield projector UI updated",
				"Blocks",
				"Helium pumps are now more powerful, and air pumps and helium pumps have changed the way that they leak to be more realistic"
			});
			// Six pairs. Two labels are bracketed phrases; a label is any string at an even index
			// and is not required to be a single word.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Blocks",
				"Propellers now have a 'pitch' adjustment so they can be angled -15° to +15°",
				"Lasers",
				"Added a short range laser that can deal a very powerful short range beam for bombing runs, fighter-interceptors or melee style laser units",
				"Tutorial",
				"Added a voice over to the first tutorial",
				"Controls",
				"You can now modify the pitch of water propellers",
				"[Patreon request]",
				"Added a slider for water clarity that affects the depth you can see through the GPU ocean. It's available in the planet editor for weathers but the player also has their own slider in the options menu for it.",
				"[Patreon request]",
				"Added a gravity, drag, particle count and lifetime slider to the smoke generator to achieve more realistic smoke trails"
			});
			// Six pairs, each description starting with a bracketed tag.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Regressions",
				"[BUGS-1491] Fixed an issue existing since april '19 caused could be caused by repairing a mainframe with particular AI behaviours on it",
				"Regressions",
				"[BUGS-1550] laser target data now saves for CRAM cannon laser target block.",
				"Lasers",
				"[BUGS-1545] short range laser beam is now correctly colorable",
				"AI",
				"[BUGS-1544] Circling Ship and Circling Tank simple AI cards now correctly configure the adjuster when freshly placed",
				"Building",
				"[BUGS-1464] some small fixes to sub object saving and loading",
				"Game",
				"[Bugs-1463] Out of play repairing bug causing massive speed and altitude fixed"
			});
		}
		/// <summary>
		/// Makes one base.Add call of type Add with three pairs.
		/// </summary>
		public override void Magenta()
		{
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Undo/redo",
				"Added undo/redo functionality for building for any build action (disabled in multiplayer and non-designer battles)",
				"Steam",
				"Added Steam Jet",
				"Steam",
				"Added Steam Shaft Drill"
			});
		}

		/// <summary>
		/// Makes one Add call with two pairs, "Cannons" and "CRAM".
		/// </summary>
		public override void Yellow()
		{
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Cannons",
				"Added added to APS and CRAM to aim the cannon straight at the enemy, ignoring gravity and movement",
				"CRAM",
				"Shells fired by a CRAM cannon set to aim using only high trajectories now have a tiny bit of guidance to give them some chance of ever hitting an enemy. They also get a build in gravity compensator."
			});
		}
	}
}
