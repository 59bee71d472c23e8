/*
 * Declares the change-log entries for a V built from 2, 4 and 9, following the same pattern of
 * base.Add calls that pass a ChangeType and a flat array of label and description pairs. It
 * overrides Green, Pink, Yellow and Cyan, written in that order. Pink uses the widest spread of
 * change types, including ChangeType.Removal.
 */
namespace SeltaVel.Ftd.Game.Logs
{
	/// <summary>
	/// Keeps no state of its own; all entries go through the inherited Add.
	/// </summary>
	public class v2p4p9 : SeltaVel.Core.ChangeControl.Adder
	{
		/// <summary>
		/// Returns a new V from 2, 4 and 9 on each read.
		/// </summary>
		public override SeltaVel.Core.ChangeControl.V Version
		{
			get
			{
				return new SeltaVel.Core.ChangeControl.V(2, 4, 9);
			}
		}

		/// <summary>
		/// Midnight value with DateTimeKind.Unspecified, rebuilt on every read.
		/// </summary>
		public override System.DateTime ReleaseDate
		{
			get
			{
				return new System.DateTime(2019, 8, 19);
			}
		}

		/// <summary>
		/// A single Add call with one pair, so the array holds exactly two strings.
		/// </summary>
		public override void Green()
		{
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Simple weapons",
				"Copy/pasting will not change the reload time anymore [BUGS-1368]"
			});
		}
		/// <summary>
		/// Makes four base.Add calls, in the order Change, Add, Removal, Green. Add receives them
		/// in this order.
		/// </summary>
		public override void Pink()
		{
			// Eleven pairs. "UI" and "Designer" each appear more than once as labels.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Prefabs",
				"[FTD-26] Overhauled the way that prefabs are captured, saved and loaded",
				"Subobjects",
				"[FTD-26] Overhauled the way that subobjects are saved and loaded",
				"Campaign",
				"You can now browse the built in designs in campaign load menu",
				"UI",
				"Load and save UI moved over to the new formats",
				"UI",
				"Map editor and modding UIs now use the unscaled UI display with font size selection",
				"Designer",
				"Destroy all vehicles now removes APS,CRAM,other projectiles and missiles",
				"Designer",
				"Destroy enemy vehicles now also removes their APS, CRAM, other projectiles and missiles",
				"Mods",
				"Broken mods are now less likely to cause the boot of the game to stall. Broken mods can be disabled from the main menu so they do not load on the next boot of the game",
				"UI",
				"Wireless channels are now changed using a UI to avoid accidentally swapping them and causing issues",
				"Regressions",
				"Fixed a bug where thrusters were being assigned to be strafe and hover when they should be pitch and yaw"
			});
			// Seventeen Add pairs. The "UI" descriptions near the end refer back to one another
			// ("as described above"), so reordering these pairs inside the array changes what that
			// wording points to.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Walker foot",
				"[FTD-86] Added in a walker foot that supports useful terrain friction",
				"Campaign",
				"[FTD-88] There is a new reason for vehicle destruction- prolonged fleeing from the battle area. This is to catch out of control enemies and destroy them to allow the battle to end. Sustained movement away from the centre of the battle will trigger this clause.",
				"Explosions",
				"[FTD-84] The effect of explosions on vehicles and debris has been tweaked as now looks much better",
				"UI",
				"[FTD-55] Aircraft can now be ordered to 50m their maximum recorded altitude so you no longer need to manually fly them high to record a high altitude",
				"UI",
				"Right clicking the mirror button in build mode (when extended options are shown) will place a mirror immediately down the middle of the vehicle",
				"AI",
				"[BUG] path-finding did not use the player set turning circle value- now it does",
				"Tutorials",
				"A large number of new tutorials have been created to replace the old ones",
				"Shield rings",
				"A new shielding system has been added that buffs vehicle armour class. It's based on the construction of large shielding rings that buff armour class in either the forwards/backward axis, the up/down axis or the left / right axis.",
				"Build mode",
				"Added a 'surface' view mode- this shows which blocks can be buffed by shield rings and also which blocks contribute to detection cross sections",
				"Mimics",
				"Damaged mimics now fall off the vehicle with the correct position, size and rotation",
				"Campaign",
				"When launching a new campaign FtD will prompt you to complete some essential tutorials first",
				"UI",
				"Added artwork to the background of some of the menus to add a bit of spice",
				"UI",
				"Putting files in From the Depths/Imagery/ with the name including #background will allow them to be used on the UI backgrounds",
				"UI",
				"Flags can use the same #hashtag system as described above",
				"UI",
				"Projectors can use the same #hashtag system as described above",
				"UI",
				"You can now chose different settings for background imagery display in the options menu UI tab."
			});
			// The one ChangeType.Removal call in v2p4p8, v2p4p9 and v2p5p1, with four pairs. The
			// first description is a multi-sentence paragraph stored as one element.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Removal, new string[]
			{
				"Controls",
				"I have removed the building control variant where G locks and unlocks the build marker orientation (when unlocked it automatically followed camera placement orientation) and tab would flip the build marker upside down when unlocked. This is a hang over from the initial style implemented 6 years ago where blocks were all 1x1x1 and their orientation was not that important. You can still tap G to orient the block in the direction of the camera, so you are not forced to use the rotation widget (tab).",
				"Controls",
				"Changing the controller mode of a vehicle controller can now only be done by looking at the controller and pressing Q.",
				"Missions",
				"Story missions have been removed whilst we work on fixing them up",
				"Planets",
				"Dangerous waters has now been entirely removed from FtD"
			});
			// Twelve Green pairs; "Regressions" appears as a label three times.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Warping",
				"Fixed an issue where vehicles would warp around every time the coordinate system changed if building on them in mouse based build mode at the time",
				"Detection",
				"[BUGS-1313] Fixed an issue in large battles where velocity is calculated completely incorrectly leading to odd gun aiming",
				"Regression",
				"Avatar death has been broken for a while- since the immortal in designer option was added a few weeks ago. Fixed now.",
				"Shield rings",
				"Ring generator now saves it's drive settings",
				"RTG",
				"[BUGS-1203] [BUGS-1271] Systematically retrofitting RTGs onto a vehicle can no longer produce infinite materials",
				"Resources",
				"[BUGS-1373] Fixed a bug with ammo supplies that allowed NaN ammo and negative ammo to occur",
				"Regressions",
				"Fixed an issue with terrain when changing planets and swapping between different modes",
				"Regressions",
				"Fixed a multi-threading issue with chaff emitter",
				"AI",
				"Fixes and improvements to the AI broadside calculations to help get the correct angle and achieve the correct range to target",
				"Regressions",
				"Fixed a bug where thrusters were being assigned to be strafe and hover when they should be pitch and yaw",
				"Multiplayer",
				"[BUGS-1418] fix for saving vehicles in multiplayer obelisk assault map"
			});
		}

		/// <summary>
		/// Makes five base.Add calls, in the order Add, Green, Change, Change, Add.
		/// </summary>
		public override void Yellow()
		{
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Tracks",
				"Added aesthetic tank tracks to the game. Tracks can be applied around existing wheels from the wheels UI."
			});
			// One "Projectiles" pair.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Projectiles",
				"Fixed projectiles, especially frags, sometimes flying through blocks without hitting them ... again [BUGS-1086]"
			});
			// Two consecutive Change calls share the "Blueprints" label but are kept as separate
			// Add calls, each with one pair.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Blueprints",
				"Blueprints, prefabs and saved subobjects now store the material cost and block count in the file to allow faster loading. They now all display the block count and material cost in the file browsers, but only if saved in the this or a newer version of the game. Old blueprints won't show block count anymore until loaded and saved"
			});
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Change, new string[]
			{
				"Blueprints",
				"Improved file loading to load blueprints for the file browser faster. Opening a folder with many blueprints should be significantly faster"
			});
			// One "Custom battles" pair of type Add.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Custom battles",
				"Added a custom battle mode where you can configure teams and add various settings to make vehicles fight in a controlled environment"
			});
		}

		/// <summary>
		/// Makes two base.Add calls, Green then Add.
		/// </summary>
		public override void Cyan()
		{
			// Two pairs, "Simple AI" and "Missiles".
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Green, new string[]
			{
				"Simple AI",
				"Simple AI cards now properly maintain their used routine count [BUGS-1285]",
				"Missiles",
				"Small quad launcher inventory tooltips fixed (they stated launcher supports 1 missiles)"
			});
			// One "Simple AI" pair of type Add.
			base.Add(SeltaVel.Core.ChangeControl.ChangeType.Add, new string[]
			{
				"Simple AI",
				"Circling simple ship and tank cards added"
			});
		}
	}
}
