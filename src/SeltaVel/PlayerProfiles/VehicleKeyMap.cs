/*
 * Gives the default key for each vehicle control action and names the file the vehicle bindings
 * are kept under. GetDefault turns each KeyInputsForVehicles value into a new KeyDef with no
 * modifier, and any value without a case gets KeyCode.None. Many actions share a key: the plain,
 * Fortress and Water groups repeat the same WASD, Z, C, arrow and keypad choices, so each group
 * has a full set of defaults of its own.
 */
using UnityEngine;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The player's key bindings for driving vehicles from a control seat.
	/// </summary>
	public class VehicleKeyMap : KeyMap<KeyInputsForVehicles>
	{
		/// <summary>
		/// File name with extension under which the vehicle bindings are stored in the profile
		/// folder.
		/// </summary>
		protected override string FilenameAndExtension => "profile.vehiclekeymap";

		/// <summary>
		/// Default keys. The game's texts name only the control keys TGYHUJIKOL and the arrow keys
		/// (the Num* and arrow inputs); nothing in the code gives the others: they are chosen here. Up, Ascend and
		/// FortressUp are LeftShift, against Down's LeftControl: Space leaves the chair.
		/// </summary>
		public override KeyDef GetDefault(KeyInputsForVehicles input)
		{
			// Each case builds a new KeyDef on every call, so a caller that keeps or changes the
			// result does not touch the defaults.
			switch (input)
			{
				// W, S, A and D come back below for the yaw, throttle, main speed, turn, Fortress
				// and Water actions; changing one default here leaves those others as they are.
				case KeyInputsForVehicles.Forwards: return new KeyDef(KeyCode.W, KeyMod.None);
				case KeyInputsForVehicles.Backwards: return new KeyDef(KeyCode.S, KeyMod.None);
				case KeyInputsForVehicles.Left: return new KeyDef(KeyCode.A, KeyMod.None);
				case KeyInputsForVehicles.Right: return new KeyDef(KeyCode.D, KeyMod.None);
				// LeftShift and LeftControl are bound bare with KeyMod.None, the same form the
				// key-mapping tab stores when a lone modifier key is released, not as a modifier
				// on some other key.
				case KeyInputsForVehicles.Up: return new KeyDef(KeyCode.LeftShift, KeyMod.None);
				case KeyInputsForVehicles.Down: return new KeyDef(KeyCode.LeftControl, KeyMod.None);
				case KeyInputsForVehicles.YawLeft: return new KeyDef(KeyCode.A, KeyMod.None);
				case KeyInputsForVehicles.YawRight: return new KeyDef(KeyCode.D, KeyMod.None);
				case KeyInputsForVehicles.RollLeft: return new KeyDef(KeyCode.Q, KeyMod.None);
				case KeyInputsForVehicles.RollRight: return new KeyDef(KeyCode.E, KeyMod.None);
				// Z also defaults to DownZ, FortressMoveLeft and WaterDownZ, and X to
				// FortressMoveRight.
				case KeyInputsForVehicles.StrafeLeft: return new KeyDef(KeyCode.Z, KeyMod.None);
				case KeyInputsForVehicles.StrafeRight: return new KeyDef(KeyCode.X, KeyMod.None);
				case KeyInputsForVehicles.Ascend: return new KeyDef(KeyCode.LeftShift, KeyMod.None);
				case KeyInputsForVehicles.Descend: return new KeyDef(KeyCode.LeftControl, KeyMod.None);
				case KeyInputsForVehicles.Accelerate: return new KeyDef(KeyCode.W, KeyMod.None);
				case KeyInputsForVehicles.Decelerate: return new KeyDef(KeyCode.S, KeyMod.None);
				case KeyInputsForVehicles.IncreaseMainSpeed: return new KeyDef(KeyCode.W, KeyMod.None);
				case KeyInputsForVehicles.DecreaseMainSpeed: return new KeyDef(KeyCode.S, KeyMod.None);
				case KeyInputsForVehicles.TurnLeft: return new KeyDef(KeyCode.A, KeyMod.None);
				case KeyInputsForVehicles.TurnRight: return new KeyDef(KeyCode.D, KeyMod.None);
				// Mouse0 and Mouse1 are Unity's left and right mouse buttons; Mouse1 serves both
				// PrimaryAlt and Secondary.
				case KeyInputsForVehicles.Primary: return new KeyDef(KeyCode.Mouse0, KeyMod.None);
				case KeyInputsForVehicles.PrimaryAlt: return new KeyDef(KeyCode.Mouse1, KeyMod.None);
				case KeyInputsForVehicles.Secondary: return new KeyDef(KeyCode.Mouse1, KeyMod.None);
				// The arrow actions use the arrow keys themselves, and the Water group repeats
				// them below.
				case KeyInputsForVehicles.UpArrow: return new KeyDef(KeyCode.UpArrow, KeyMod.None);
				case KeyInputsForVehicles.DownArrow: return new KeyDef(KeyCode.DownArrow, KeyMod.None);
				case KeyInputsForVehicles.LeftArrow: return new KeyDef(KeyCode.LeftArrow, KeyMod.None);
				case KeyInputsForVehicles.RightArrow: return new KeyDef(KeyCode.RightArrow, KeyMod.None);
				// Keypad7 and Keypad9 roll, on either side of Keypad8.
				case KeyInputsForVehicles.RollLeftArrow: return new KeyDef(KeyCode.Keypad7, KeyMod.None);
				case KeyInputsForVehicles.RollRightArrow: return new KeyDef(KeyCode.Keypad9, KeyMod.None);
				case KeyInputsForVehicles.ForwardW: return new KeyDef(KeyCode.W, KeyMod.None);
				case KeyInputsForVehicles.BackS: return new KeyDef(KeyCode.S, KeyMod.None);
				case KeyInputsForVehicles.LeftA: return new KeyDef(KeyCode.A, KeyMod.None);
				case KeyInputsForVehicles.RightD: return new KeyDef(KeyCode.D, KeyMod.None);
				case KeyInputsForVehicles.UpC: return new KeyDef(KeyCode.C, KeyMod.None);
				case KeyInputsForVehicles.DownZ: return new KeyDef(KeyCode.Z, KeyMod.None);
				// Face pitch uses Keypad8 and Keypad2 and face yaw Keypad6 and Keypad4; the same
				// cross of 8, 2, 4 and 6 returns for the View, Static and WaterFace actions.
				case KeyInputsForVehicles.FacePitchLH: return new KeyDef(KeyCode.Keypad8, KeyMod.None);
				case KeyInputsForVehicles.FacePitchLL: return new KeyDef(KeyCode.Keypad2, KeyMod.None);
				case KeyInputsForVehicles.FaceYawLH: return new KeyDef(KeyCode.Keypad6, KeyMod.None);
				case KeyInputsForVehicles.FaceYawLL: return new KeyDef(KeyCode.Keypad4, KeyMod.None);
				case KeyInputsForVehicles.FaceRollLL: return new KeyDef(KeyCode.Keypad1, KeyMod.None);
				case KeyInputsForVehicles.UpView: return new KeyDef(KeyCode.Keypad8, KeyMod.None);
				case KeyInputsForVehicles.DownView: return new KeyDef(KeyCode.Keypad2, KeyMod.None);
				case KeyInputsForVehicles.LeftView: return new KeyDef(KeyCode.Keypad4, KeyMod.None);
				case KeyInputsForVehicles.RightView: return new KeyDef(KeyCode.Keypad6, KeyMod.None);
				case KeyInputsForVehicles.UpStatic: return new KeyDef(KeyCode.Keypad8, KeyMod.None);
				case KeyInputsForVehicles.DownStatic: return new KeyDef(KeyCode.Keypad2, KeyMod.None);
				case KeyInputsForVehicles.LeftStatic: return new KeyDef(KeyCode.Keypad4, KeyMod.None);
				case KeyInputsForVehicles.RightStatic: return new KeyDef(KeyCode.Keypad6, KeyMod.None);
				// Keypad5, at the centre of that cross, is the only default for NeutralStatic.
				case KeyInputsForVehicles.NeutralStatic: return new KeyDef(KeyCode.Keypad5, KeyMod.None);
				// The Fortress group repeats the plain group's moves key for key: WASD to move and
				// turn, Z and X sideways, LeftShift and LeftControl for up and down.
				case KeyInputsForVehicles.FortressForwards: return new KeyDef(KeyCode.W, KeyMod.None);
				case KeyInputsForVehicles.FortressBackwards: return new KeyDef(KeyCode.S, KeyMod.None);
				case KeyInputsForVehicles.FortressLeft: return new KeyDef(KeyCode.A, KeyMod.None);
				case KeyInputsForVehicles.FortressRight: return new KeyDef(KeyCode.D, KeyMod.None);
				case KeyInputsForVehicles.FortressMoveLeft: return new KeyDef(KeyCode.Z, KeyMod.None);
				case KeyInputsForVehicles.FortressMoveRight: return new KeyDef(KeyCode.X, KeyMod.None);
				case KeyInputsForVehicles.FortressUp: return new KeyDef(KeyCode.LeftShift, KeyMod.None);
				case KeyInputsForVehicles.FortressDown: return new KeyDef(KeyCode.LeftControl, KeyMod.None);
				// Water actions copy the plain group's W, S, A, D, C and Z, the keypad face keys
				// and the arrow defaults.
				case KeyInputsForVehicles.WaterForwardW: return new KeyDef(KeyCode.W, KeyMod.None);
				case KeyInputsForVehicles.WaterBackS: return new KeyDef(KeyCode.S, KeyMod.None);
				case KeyInputsForVehicles.WaterLeftA: return new KeyDef(KeyCode.A, KeyMod.None);
				case KeyInputsForVehicles.WaterRightD: return new KeyDef(KeyCode.D, KeyMod.None);
				case KeyInputsForVehicles.WaterUpC: return new KeyDef(KeyCode.C, KeyMod.None);
				case KeyInputsForVehicles.WaterDownZ: return new KeyDef(KeyCode.Z, KeyMod.None);
				case KeyInputsForVehicles.WaterFacePitchLH: return new KeyDef(KeyCode.Keypad8, KeyMod.None);
				case KeyInputsForVehicles.WaterFacePitchLL: return new KeyDef(KeyCode.Keypad2, KeyMod.None);
				case KeyInputsForVehicles.WaterFaceYawLH: return new KeyDef(KeyCode.Keypad6, KeyMod.None);
				case KeyInputsForVehicles.WaterFaceYawLL: return new KeyDef(KeyCode.Keypad4, KeyMod.None);
				case KeyInputsForVehicles.WaterFaceRollLL: return new KeyDef(KeyCode.Keypad1, KeyMod.None);
				case KeyInputsForVehicles.WaterUpArrow: return new KeyDef(KeyCode.UpArrow, KeyMod.None);
				case KeyInputsForVehicles.WaterDownArrow: return new KeyDef(KeyCode.DownArrow, KeyMod.None);
				case KeyInputsForVehicles.WaterLeftArrow: return new KeyDef(KeyCode.LeftArrow, KeyMod.None);
				case KeyInputsForVehicles.WaterRightArrow: return new KeyDef(KeyCode.RightArrow, KeyMod.None);
				case KeyInputsForVehicles.WaterRollLeftArrow: return new KeyDef(KeyCode.Keypad7, KeyMod.None);
				case KeyInputsForVehicles.WaterRollRightArrow: return new KeyDef(KeyCode.Keypad9, KeyMod.None);
				// Each Num action is bound to the letter in its name; NumD and NumE reuse D and E,
				// which other actions above also default to.
				case KeyInputsForVehicles.NumD: return new KeyDef(KeyCode.D, KeyMod.None);
				case KeyInputsForVehicles.NumE: return new KeyDef(KeyCode.E, KeyMod.None);
				case KeyInputsForVehicles.NumG: return new KeyDef(KeyCode.G, KeyMod.None);
				case KeyInputsForVehicles.NumH: return new KeyDef(KeyCode.H, KeyMod.None);
				case KeyInputsForVehicles.NumI: return new KeyDef(KeyCode.I, KeyMod.None);
				case KeyInputsForVehicles.NumJ: return new KeyDef(KeyCode.J, KeyMod.None);
				case KeyInputsForVehicles.NumK: return new KeyDef(KeyCode.K, KeyMod.None);
				case KeyInputsForVehicles.NumL: return new KeyDef(KeyCode.L, KeyMod.None);
				case KeyInputsForVehicles.NumO: return new KeyDef(KeyCode.O, KeyMod.None);
				case KeyInputsForVehicles.NumP: return new KeyDef(KeyCode.P, KeyMod.None);
				case KeyInputsForVehicles.NumR: return new KeyDef(KeyCode.R, KeyMod.None);
				// NumSemicolon takes the semicolon key, the one non-letter in the Num set.
				case KeyInputsForVehicles.NumSemicolon: return new KeyDef(KeyCode.Semicolon, KeyMod.None);
				case KeyInputsForVehicles.NumT: return new KeyDef(KeyCode.T, KeyMod.None);
				case KeyInputsForVehicles.NumY: return new KeyDef(KeyCode.Y, KeyMod.None);
				// Any value without a case, including one added to the enum later, gets
				// KeyCode.None with no modifier, which leaves that action without a default key.
				default: return new KeyDef(KeyCode.None, KeyMod.None);
			}
		}
	}
}
