using UnityEngine;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The player's key bindings for walking, building and the game's menus.
	/// </summary>
	public class FtdKeyMap : KeyMap<KeyInputsFtd>
	{
		/// <summary>
		/// The action that toggles the connection rules check in build mode; hints about blocks
		/// that will fall off name its key.
		/// </summary>
		public const KeyInputsFtd CONSTRUCTION_CHECK_ATTACHMENT = KeyInputsFtd.ToggleConnectionRules;

		protected override string FilenameAndExtension => "profile.keymap";

		/// <summary>
		/// The walking direction the movement keys ask for: x right, z forward, y up (jump minus
		/// descend). Each part is -1, 0 or +1.
		/// </summary>
		public Vector3 GetMovemementDirection()
		{
			return new Vector3(
				GetAxis(KeyInputsFtd.Right, KeyInputsFtd.Left),
				GetAxis(KeyInputsFtd.Jump, KeyInputsFtd.Descend),
				GetAxis(KeyInputsFtd.Forward, KeyInputsFtd.Back));
		}

		/// <summary>
		/// Default keys. Those the game's own texts name are: Interact and the Select that tutorials
		/// name for using a block (sitting in a chair) Q ("Press Q to configure"), Jump Space ("Press
		/// SPACE to jump out of the chair"), Fleets / FleetInterface, the FleetControl that opens it,
		/// Plankton and RelieveCamera, named for it in tutorials, E ("Press E now to open it"), and in
		/// build mode the inventory, which tutorials name as Inventory and the game opens on
		/// WealthManagement, E, ConstructableInfo V ("ConstructableInfoGUI (press V to access this)"),
		/// BenchmarkerToggle F4 ("bench marker (press F4 ...)"), Freeze CapsLock (the key hit of the
		/// freeze step's help; "Press CAPSLOCK in build mode to freeze"), the camera switch
		/// CycleChaseMode and the FirstPerson and Tab that tutorials name for it Tab (their "Press Tab"
		/// voice-overs), AiMissionInformation, which opens the AI control interface, C ("We can open
		/// this by pressing C"), BuildMode and BuildModeButton B, as the BlueprintMode a tutorial names
		/// for entering build mode (Enter is the building steps' help key), the weapon slot changes
		/// WeaponSelectionJostleRight and Left (read as the right and left arrow) and the
		/// WeaponSlotNext / Previous and ToggleWeaponSlotNext / Prev that tutorials name for them the
		/// right and left arrows, menus closed by Escape, the world map WorldMapMode M (the in-game menu's
		/// "[M] Map", the overlay's "Map [m]"), and StaticOptions, which shows the mouse cursor and the
		/// extended HUD, the middle mouse button ("Press middle mouse button to unlock the mouse cursor";
		/// the middle button's hint "Show extended UI options", ExtendedUi). Descend is LeftControl, as a
		/// vehicle's.
		/// Nothing in the code gives the others: they are chosen here.
		/// </summary>
		public override KeyDef GetDefault(KeyInputsFtd input)
		{
			switch (input)
			{
				case KeyInputsFtd.Forward: return new KeyDef(KeyCode.W, KeyMod.None);
				case KeyInputsFtd.Left: return new KeyDef(KeyCode.A, KeyMod.None);
				case KeyInputsFtd.Back: return new KeyDef(KeyCode.S, KeyMod.None);
				case KeyInputsFtd.Right: return new KeyDef(KeyCode.D, KeyMod.None);
				case KeyInputsFtd.Jump: return new KeyDef(KeyCode.Space, KeyMod.None);
				case KeyInputsFtd.Descend: return new KeyDef(KeyCode.LeftControl, KeyMod.None);
				case KeyInputsFtd.RollLeft: return new KeyDef(KeyCode.Z, KeyMod.None);
				case KeyInputsFtd.RollRight: return new KeyDef(KeyCode.X, KeyMod.None);
				case KeyInputsFtd.Interact: return new KeyDef(KeyCode.Q, KeyMod.None);
				case KeyInputsFtd.UseItem: return new KeyDef(KeyCode.Mouse1, KeyMod.None);
				case KeyInputsFtd.Rotate: return new KeyDef(KeyCode.R, KeyMod.None);
				case KeyInputsFtd.SecondaryUseItem: return new KeyDef(KeyCode.Mouse0, KeyMod.None);
				case KeyInputsFtd.ExtendedUi: return new KeyDef(KeyCode.Mouse2, KeyMod.None);
				case KeyInputsFtd.StaticOptions: return new KeyDef(KeyCode.Mouse2, KeyMod.None);
				case KeyInputsFtd.SecondaryFunctionModified: return new KeyDef(KeyCode.Mouse1, KeyMod.None);
				case KeyInputsFtd.Fire: return new KeyDef(KeyCode.Mouse1, KeyMod.None);
				case KeyInputsFtd.SecondaryFire: return new KeyDef(KeyCode.Mouse0, KeyMod.None);
				case KeyInputsFtd.CameraRotate: return new KeyDef(KeyCode.Mouse2, KeyMod.None);
				case KeyInputsFtd.CameraRotateWithMouse: return new KeyDef(KeyCode.LeftAlt, KeyMod.None);
				case KeyInputsFtd.ZoomIn: return new KeyDef(KeyCode.PageUp, KeyMod.None);
				case KeyInputsFtd.ZoomOut: return new KeyDef(KeyCode.PageDown, KeyMod.None);
				case KeyInputsFtd.Up: return new KeyDef(KeyCode.W, KeyMod.None);
				case KeyInputsFtd.Down: return new KeyDef(KeyCode.S, KeyMod.None);
				case KeyInputsFtd.ThirdPerson: return new KeyDef(KeyCode.F2, KeyMod.None);
				case KeyInputsFtd.FirstPerson: return new KeyDef(KeyCode.Tab, KeyMod.None);
				case KeyInputsFtd.ChangeCameraMode: return new KeyDef(KeyCode.V, KeyMod.None);
				case KeyInputsFtd.Tab: return new KeyDef(KeyCode.Tab, KeyMod.None);
				case KeyInputsFtd.Select: return new KeyDef(KeyCode.Q, KeyMod.None);
				case KeyInputsFtd.LookHold: return new KeyDef(KeyCode.LeftAlt, KeyMod.None);
				case KeyInputsFtd.CharacterSheet: return new KeyDef(KeyCode.I, KeyMod.None);
				case KeyInputsFtd.Pause: return new KeyDef(KeyCode.P, KeyMod.None);
				case KeyInputsFtd.ScreenShot: return new KeyDef(KeyCode.F12, KeyMod.None);
				case KeyInputsFtd.ActivateMouseLookWithMouse: return new KeyDef(KeyCode.Mouse2, KeyMod.None);
				case KeyInputsFtd.AiMissionInformation: return new KeyDef(KeyCode.C, KeyMod.None);
				case KeyInputsFtd.AlignOrLockTurretRotation: return new KeyDef(KeyCode.L, KeyMod.None);
				case KeyInputsFtd.BlueprintMode: return new KeyDef(KeyCode.B, KeyMod.None);
				case KeyInputsFtd.BuildCameraZoomIn: return new KeyDef(KeyCode.KeypadPlus, KeyMod.None);
				case KeyInputsFtd.BuildCameraZoomOut: return new KeyDef(KeyCode.KeypadMinus, KeyMod.None);
				case KeyInputsFtd.BuildMode: return new KeyDef(KeyCode.B, KeyMod.None);
				case KeyInputsFtd.BuildModeButton: return new KeyDef(KeyCode.B, KeyMod.None);
				case KeyInputsFtd.BuildGuideCameraLeft: return new KeyDef(KeyCode.LeftBracket, KeyMod.None);
				case KeyInputsFtd.BuildGuideCameraRight: return new KeyDef(KeyCode.RightBracket, KeyMod.None);
				case KeyInputsFtd.BuildModeClearBlockSelection: return new KeyDef(KeyCode.Escape, KeyMod.None);
				case KeyInputsFtd.BuildModePlaceMirror: return new KeyDef(KeyCode.M, KeyMod.None);
				case KeyInputsFtd.BuildModePlaceMirrorCentral: return new KeyDef(KeyCode.N, KeyMod.None);
				case KeyInputsFtd.BuildMode_Qmenu: return new KeyDef(KeyCode.Q, KeyMod.None);
				case KeyInputsFtd.BuildMouseButtonLeft: return new KeyDef(KeyCode.Mouse0, KeyMod.None);
				case KeyInputsFtd.BuildMouseButtonRight: return new KeyDef(KeyCode.Mouse1, KeyMod.None);
				case KeyInputsFtd.BuildStyle: return new KeyDef(KeyCode.F5, KeyMod.None);
				case KeyInputsFtd.BuildToggleHoldMode: return new KeyDef(KeyCode.H, KeyMod.None);
				case KeyInputsFtd.CameraBoost: return new KeyDef(KeyCode.LeftShift, KeyMod.None);
				case KeyInputsFtd.Inventory: return new KeyDef(KeyCode.E, KeyMod.None);
				case KeyInputsFtd.WealthManagement: return new KeyDef(KeyCode.E, KeyMod.None);
				case KeyInputsFtd.Fleets: return new KeyDef(KeyCode.E, KeyMod.None);
				case KeyInputsFtd.FleetInterface: return new KeyDef(KeyCode.E, KeyMod.None);
				case KeyInputsFtd.FleetControl: return new KeyDef(KeyCode.E, KeyMod.None);
				case KeyInputsFtd.BenchmarkerToggle: return new KeyDef(KeyCode.F4, KeyMod.None);
				case KeyInputsFtd.ConstructCycleBackwards: return new KeyDef(KeyCode.Comma, KeyMod.None);
				case KeyInputsFtd.ConstructCycleForwards: return new KeyDef(KeyCode.Period, KeyMod.None);
				case KeyInputsFtd.ConstructableInfo: return new KeyDef(KeyCode.V, KeyMod.None);
				case KeyInputsFtd.Copy: return new KeyDef(KeyCode.C, KeyMod.Ctrl);
				case KeyInputsFtd.CtrlR: return new KeyDef(KeyCode.R, KeyMod.Ctrl);
				case KeyInputsFtd.CycleChaseMode: return new KeyDef(KeyCode.Tab, KeyMod.None);
				case KeyInputsFtd.Cutaways: return new KeyDef(KeyCode.F6, KeyMod.None);
				case KeyInputsFtd.Delete: return new KeyDef(KeyCode.Delete, KeyMod.None);
				case KeyInputsFtd.DetectionView: return new KeyDef(KeyCode.F7, KeyMod.None);
				case KeyInputsFtd.ExtendHudAndMouse: return new KeyDef(KeyCode.LeftAlt, KeyMod.None);
				case KeyInputsFtd.ExtraFunctionality: return new KeyDef(KeyCode.G, KeyMod.None);
				case KeyInputsFtd.Fill: return new KeyDef(KeyCode.F, KeyMod.None);
				case KeyInputsFtd.ForceVisualisation: return new KeyDef(KeyCode.F9, KeyMod.None);
				case KeyInputsFtd.Freeze: return new KeyDef(KeyCode.CapsLock, KeyMod.None);
				case KeyInputsFtd.MapX: return new KeyDef(KeyCode.RightArrow, KeyMod.None);
				case KeyInputsFtd.MapY: return new KeyDef(KeyCode.UpArrow, KeyMod.None);
				case KeyInputsFtd.MapZin: return new KeyDef(KeyCode.PageUp, KeyMod.None);
				case KeyInputsFtd.MapZout: return new KeyDef(KeyCode.PageDown, KeyMod.None);
				case KeyInputsFtd.ViewportAltitudeRateOfChangeOverride: return new KeyDef(KeyCode.PageUp, KeyMod.None);
				case KeyInputsFtd.ViewportAltitudeRateOfChangeOverrideNegative: return new KeyDef(KeyCode.PageDown, KeyMod.None);
				case KeyInputsFtd.MenuSelectOption: return new KeyDef(KeyCode.Return, KeyMod.None);
				case KeyInputsFtd.Mirror: return new KeyDef(KeyCode.M, KeyMod.None);
				case KeyInputsFtd.WorldMapMode: return new KeyDef(KeyCode.M, KeyMod.None);
				case KeyInputsFtd.NegativeX: return new KeyDef(KeyCode.LeftArrow, KeyMod.None);
				case KeyInputsFtd.NegativeY: return new KeyDef(KeyCode.DownArrow, KeyMod.None);
				case KeyInputsFtd.NextVehicle: return new KeyDef(KeyCode.Period, KeyMod.None);
				case KeyInputsFtd.OpenLog: return new KeyDef(KeyCode.F8, KeyMod.None);
				case KeyInputsFtd.Plankton: return new KeyDef(KeyCode.E, KeyMod.None);
				case KeyInputsFtd.RelieveCamera: return new KeyDef(KeyCode.E, KeyMod.None);
				case KeyInputsFtd.PARITCLE_SIZE: return new KeyDef(KeyCode.LeftShift, KeyMod.None);
				case KeyInputsFtd.Paste: return new KeyDef(KeyCode.V, KeyMod.Ctrl);
				case KeyInputsFtd.PreviousVehicle: return new KeyDef(KeyCode.Comma, KeyMod.None);
				case KeyInputsFtd.QuickBuild: return new KeyDef(KeyCode.LeftShift, KeyMod.None);
				case KeyInputsFtd.Redo: return new KeyDef(KeyCode.Y, KeyMod.Ctrl);
				case KeyInputsFtd.Rotate_Camera_Left: return new KeyDef(KeyCode.Keypad4, KeyMod.None);
				case KeyInputsFtd.Rotate_Camera_Right: return new KeyDef(KeyCode.Keypad6, KeyMod.None);
				case KeyInputsFtd.SlowDownTime: return new KeyDef(KeyCode.Minus, KeyMod.None);
				case KeyInputsFtd.SpeedUpTime: return new KeyDef(KeyCode.Equals, KeyMod.None);
				case KeyInputsFtd.ToggleHeadTorch: return new KeyDef(KeyCode.T, KeyMod.None);
				case KeyInputsFtd.USE_CLICK_BACK: return new KeyDef(KeyCode.Mouse3, KeyMod.None);
				case KeyInputsFtd.USE_CLICK_BACK2: return new KeyDef(KeyCode.Mouse4, KeyMod.None);
				case KeyInputsFtd.Undo: return new KeyDef(KeyCode.Z, KeyMod.Ctrl);
				case KeyInputsFtd.WeaponSelectionJostleRight: return new KeyDef(KeyCode.RightArrow, KeyMod.None);
				case KeyInputsFtd.WeaponSelectionJostleLeft: return new KeyDef(KeyCode.LeftArrow, KeyMod.None);
				case KeyInputsFtd.WeaponSlotNext: return new KeyDef(KeyCode.RightArrow, KeyMod.None);
				case KeyInputsFtd.WeaponSlotPrevious: return new KeyDef(KeyCode.LeftArrow, KeyMod.None);
				case KeyInputsFtd.ToggleWeaponSlotNext: return new KeyDef(KeyCode.RightArrow, KeyMod.None);
				case KeyInputsFtd.ToggleWeaponSlotPrev: return new KeyDef(KeyCode.LeftArrow, KeyMod.None);
				default: return new KeyDef(KeyCode.None, KeyMod.None);
			}
		}
	}
}
