/*
 * Draws the player's heads-up display on every IMGUI pass and keeps the state that avatar
 * subsystems push into it through the setter methods of the HUD interfaces it implements. Start
 * has to run before OnGUI or SetCameraState, because it loads the textures, fetches the style
 * asset into _s, builds the drawing helpers and publishes the instance through the static me.
 * OnGUI branches on whether a UI is open. With none open it draws the weapon panel, tips, nav bar,
 * toolbars, right-hand panel, crosshair, buttons and markers; otherwise it draws at most the tips
 * and the nav bar. Update and DrawFleets add world-space lines for forces, supply groups and
 * nearby fleets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ftd.Planets.Factions.Players;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ftd.Avatar.HUD
{
	using UnityEngine;
	using SeltaVel.Common.Controls.Hud;
	using SeltaVel.Common.NavBar;
	using SeltaVel.Core.Drawing;
	using SeltaVel.Core.Geometry;
	using SeltaVel.Core.Help;
	using SeltaVel.Core.Id;
	using SeltaVel.Effects.Regulation;
	using SeltaVel.Ftd.Avatar.Build;
	using SeltaVel.Ftd.Avatar.Control;
	using SeltaVel.Ftd.Avatar.Energy;
	using SeltaVel.Ftd.Avatar.Health;
	using SeltaVel.Ftd.Avatar.ResourceStorage;
	using SeltaVel.Ftd.Constructs.Modules.All.Wings;
	using SeltaVel.Ftd.Planets.Instances;
	using SeltaVel.Ftd.Rz.Drawing;
	using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
	using SeltaVel.Localisation;
	using SeltaVel.Localisation.Runtime.FileManagers.Files;
	using SeltaVel.PlayerProfiles;
	using SeltaVel.ScriptableObjects;
	using SeltaVel.Ui.Consoles.Getters;
	using SeltaVel.Ui.Consoles.Styles;
	using SeltaVel.Ui.Displayer;
	using SeltaVel.Ui.Displayer.Types;
	using SeltaVel.Ui.HudSystem;
	using SeltaVel.Ui.Layouts;
	using SeltaVel.Ui.Special.ButtonsAndBars;
	using SeltaVel.Ui.Special.InfoStore;
	using SeltaVel.Ui.Tips;

	public class HUD : MonoBehaviour, I_c_HUD, I_cBuild_HUD, I_cInteract_HUD, I_cMovement_HUD, I_cControl_HUD, I_cRepair_HUD, I_cEnergy_HUD, I_cHealth_HUD, I_cResourceStorage_HUD
	{
		/// <summary>
		/// Shared by the instance and the static draw methods; the static constructor fills it, so
		/// it is ready before Start or any draw call.
		/// </summary>
		public static ILocFile _locFile;

		private PlayerProvidedAimPoint aimPoint;

		private I_All_Movement i_All_Movement;

		public GUISkin currentSkin;

		public WeaponStatusReturn WSR;

		public Texture2D FPS;

		public Texture2D free;

		public Texture2D thirdPerson;

		public Texture2D interactIcon;

		public bool displayInteractIcon;

		public WeaponControlModule Control;

		private static Texture2D crosshairTexture;

		public bool buildMode;

		public enumCameraState cameraState;

		/// <summary>
		/// Assigned in Start and returned by GetSingleton, so it stays null until a HUD has
		/// started; a later HUD that starts replaces it.
		/// </summary>
		public static HUD me;

		public MainConstruct C;

		public ContextualControlTips tips;

		private PlayerResourceProcurementMode procurementMode;

		private SO_HUD _s;

		private HudVehicleInfo VehicleInfo;

		public DrawExtraVehicleInfo ExtraVehicleInfo;

		private DrawPlayerData PlayerData;

		private DrawButtons Buttons;

		public WeaponControl Weapons;

		private ToolBars ToolBars;

		private NavigationBar NavBar;

		private HudBuildCommands BuildCommands;

		/// <summary>
		/// Realtime timestamp until which the mouse hints stay visible; -100 keeps it in the past
		/// because realtimeSinceStartup is never negative.
		/// </summary>
		private static float MouseShowUntil = -100f;

		/// <summary>
		/// Static, so the left, right and middle labels set anywhere are the ones
		/// ShowMouseFunctions draws.
		/// </summary>
		public static MouseFunctions MouseFunctions = new MouseFunctions();

		private Texture2D _mouseTex;

		/// <summary>
		/// Created lazily on the first DrawRhs call and then reused each frame to size the
		/// right-hand panel.
		/// </summary>
		private SizeRequiredFinder _rhsWidthFinder;

		public float border = 20f;

		public bool repairsOnOff = true;

		public ObjectId team = ObjectId.NoLinkage;

		public bool remoteController = false;

		/// <summary>
		/// Starts with an empty name and neither add nor remove; SetSelectedBlockDetails ignores
		/// null, so this field never becomes null.
		/// </summary>
		public BuildInfo buildInfo = new BuildInfo("", enumAddRemove.neither);

		public bool _onCharge = false;

		public float _energyFraction = 1f;

		public float _health = sHealth.MaxHealth;

		/// <summary>
		/// Always in 0..1 because the setter clamps it; 0 hides the hold bar in
		/// DrawInteractionIcon.
		/// </summary>
		private float _qHeldForFraction = 0f;

		/// <summary>
		/// The bar width is taken from Screen.width when the HUD object is created, not on each
		/// draw.
		/// </summary>
		private FleetStrengthBarView _barView = new FleetStrengthBarView(ConsoleStyles.Instance.BorderPixels, Screen.width * 0.3f, false);

		static HUD()
		{
			_locFile = Loc.GetFile("Avatar_HUD");
		}

		public void SetAimPoint(PlayerProvidedAimPoint AimPoint)
		{
			aimPoint = AimPoint;
		}

		public void SetWeaponControl(WeaponControlModule instance)
		{
			this.Control = instance;
		}

		public void SetEnergyFraction(float f)
		{
			_energyFraction = f;
		}

		public void SetCharging(bool b)
		{
			_onCharge = b;
		}

		public void SetHealth(float f)
		{
			_health = f;
		}

		public void SetMode(PlayerResourceProcurementMode mode)
		{
			procurementMode = mode;
		}

		public void Set_I_All_Movement(I_All_Movement i_All_Movement)
		{
			this.i_All_Movement = i_All_Movement;
		}

		public void SetTeam(ObjectId team)
		{
			this.team = team;
		}

		public void SetSelectedBlockDetails(BuildInfo info)
		{
			// A null argument keeps the previous details rather than clearing them.
			if (info != null)
			{
				buildInfo = info;
			}
		}

		public void SetRemoteController(bool b)
		{
			remoteController = b;
		}

		public void SetQHeldForFraction(float f)
		{
			// Clamped so that, for example, 1.4 becomes 1 and -0.2 becomes 0; 0 means the Q hold
			// bar is not shown.
			_qHeldForFraction = Mathf.Clamp01(f);
		}

		public void SetContextualInteract(bool b)
		{
			displayInteractIcon = b;
		}

		public void SetBuildMode(bool b)
		{
			buildMode = b;
		}

		public void SetControlTips(ContextualControlTips tips)
		{
			tips.Squeeze();
			this.tips = tips;
		}

		public void SetWeaponStatusReturn(WeaponStatusReturn WSR)
		{
			this.WSR = WSR;
		}

		public void GiveConstructableStuff(MainConstruct C)
		{
			this.C = C;
		}

		public void SetCameraState(enumCameraState cameraState)
		{
			this.cameraState = cameraState;
			// Redraws the fleet boxes and refreshes the buttons at once; Buttons is created in
			// Start, so this needs Start to have run first.
			DrawFleets();
			this.Buttons.LateUpdate();
		}

		public void SetRepairsOnOff(bool b)
		{
			repairsOnOff = b;
		}

		public static HUD GetSingleton()
		{
			return me;
		}

		public void Update()
		{
			// The force level and supply group lines are drawn from Update rather than OnGUI, and
			// only while no UI is open.
			if (!SeltaVel.Core.Constants.Get.UserInput.UiOpen)
			{
				ForceResourceLevelDrawer.DrawAllForcesinUpdate(false, false, false);
				SupplyGroupDrawerAndUi.Instance.DrawLinesInUpdate(false);
			}
		}

		public void Start()
		{
			// _s must be loaded before HudVehicleInfo and DrawPlayerData are built, since both
			// take it.
			_s = SeltaVel.FromTheDepths.Game.LazyLoader.HUD.Get();
			me = this;
			crosshairTexture = UnityEngine.Resources.Load("aim-cross") as Texture2D;
			currentSkin = SeltaVel.Ui.Resources.R_Ui.MainStyle.Get();
			FPS = UnityEngine.Resources.Load("ttCamera1stPerson") as Texture2D;
			free = UnityEngine.Resources.Load("ttCameraFree") as Texture2D;
			thirdPerson = UnityEngine.Resources.Load("ttCameraThirdPerson") as Texture2D;
			interactIcon = UnityEngine.Resources.Load("use-for-cross") as Texture2D;
			VehicleInfo = new HudVehicleInfo(_s);
			ExtraVehicleInfo = new DrawExtraVehicleInfo();
			PlayerData = new DrawPlayerData(_s);
			this.Buttons = new DrawButtons();
			Weapons = new WeaponControl();
			this.ToolBars = new ToolBars();
			NavBar = new NavigationBar();
			BuildCommands = new HudBuildCommands();
		}

		public void OnGUI()
		{
			// When GUIs are hidden globally, nothing is drawn, not even the nav bar.
			if (!GuiDisplayBase.displayGUIs)
			{
				return;
			}
			// The skin is set before any draw call so every GUI element in this pass uses it.
			GUI.skin = currentSkin;
			if (!SeltaVel.Core.Constants.Get.UserInput.UiOpen)
			{
				OutOfPlayRepairManager.Instance.GuiEntry(false);
				SupplyGroupDrawerAndUi.Instance.GuiEntry(false);
				// The weapon panel and campaign bars need a status from SetWeaponStatusReturn, no
				// chat being typed and the avatar being outside build mode.
				if (!ChatGUI.Instance.IsTyping() && WSR != null)
				{
					if (!buildMode)
					{
						Weapons.DrawNow(WSR);
						DoCombatBars();
					}
				}
				if (tips != null)
				{
					HudDisplay.DrawTips(tips, false, false);
				}
				DrawNavBar();
				if (!buildMode)
				{
					this.ToolBars.DisplayCharacterItemToolBar();
				}
				else
				{
					this.ToolBars.DisplayBlockToolbar(cBuild.GetSingleton());
				}
				DrawRhs();
				DrawCrosshair();
				DrawCrits();
				// The marker is a square centred on the projected point with side 2 * size, e.g.
				// size 16 at (500, 300) gives the rect (484, 284, 32, 32); it is skipped when off
				// screen.
				if (aimPoint != null)
				{
					bool onScreen;
					Vector2 screenPosition = SeltaVel.Core.Constants.Get.CamData.CameraTransformer.GameToScreen(aimPoint.GetGameWorldPosition(), out onScreen, true);
					if (onScreen)
					{
						float size = _s.AimPointMarkerSize;
						GUI.DrawTexture(new Rect(screenPosition.x - size, screenPosition.y - size, 2f * size, 2f * size), _s.AimPointMarker);
					}
				}
				if (!buildMode)
				{
					this.Buttons.DrawAllOutsideBuildMode(repairsOnOff);
				}
				else
				{
					this.Buttons.DrawInsideBuildMode(cBuild.GetSingleton());
				}
				DrawInteractionIcon();
				// With the mouse cursor shown, own-team constructs draw their dots and the blocks
				// listed to render when the HUD is extended; forces not in play draw dots too,
				// with ?. guarding a null GetDots.
				if (StaticOptionsManager.ShowMouseCursor)
				{
					DrawOptions options = new DrawOptions();
					foreach (MainConstruct construct in StaticConstructablesManager.constructables.Where((MainConstruct t) => t.GetTeam() == GAME_STATE.MyTeam))
					{
						construct.GetDots().Draw(options, construct, construct.CentreOfMass);
						foreach (Block block in construct.iBlockTypeStorage.RendersWhenHudExtended.Blocks)
						{
							block.DrawWhenMouseEnabled(options);
						}
					}
					foreach (Force force in ForceManager.Instance.forces)
					{
						if (!force.IsInPlay)
						{
							force.GetDots()?.Draw(options, force, force.GetGamePositionOfForce());
						}
					}
				}
				// The second argument is the HudButtonSize height for the current tip rows, or 0
				// when there are no tips or they have no rows.
				if (tips != null && tips.Rows > 0)
				{
					InfoStore.DisplayInfo(ConsoleStyles.Instance.BorderPixels, ConsoleStyles.Instance.HudButtonSize(tips.Rows));
				}
				else
				{
					InfoStore.DisplayInfo(ConsoleStyles.Instance.BorderPixels, 0f);
				}
				if (buildMode)
				{
					DrawBuildModeCommands();
				}
				ShowMouseFunctions();
				if (SeltaVel.Core.Net.IsConnected)
				{
					DisplayOtherControllingCharacters();
				}
				// A label is shown whenever processor loading is not in full mode.
				if (!ProcessorLoading.Instance.FullMode)
				{
					GUI.Label(_s.R_Degraded, _locFile.Get("DegradedMode", "DEGRADED MODE", true), _s.STYLE_Degraded);
				}
			}
			else
			{
				// While a UI is open, tips appear only for remote control or when the open GUI
				// wants vehicle controls, and the nav bar appears unless the GUI avoids it.
				if (remoteController || GuiDisplayer.GetSingleton().IsGUIWantingVehicleControls())
				{
					if (tips != null)
					{
						HudDisplay.DrawTips(tips, false, false);
					}
				}
				if (!GuiDisplayer.GetSingleton().IsGUIAvoidingNavBar())
				{
					DrawNavBar();
				}
			}
		}

		/// <summary>
		/// Setting true opens a five second window from now; setting false moves the end back to
		/// -100 so the hints vanish at once.
		/// </summary>
		public static bool ShowMouseNow
		{
			get
			{
				return Time.realtimeSinceStartup < MouseShowUntil;
			}
			set
			{
				if (value)
				{
					MouseShowUntil = Time.realtimeSinceStartup + 5f;
				}
				else
				{
					MouseShowUntil = -100f;
				}
			}
		}

		private void ShowMouseFunctions()
		{
			if (Time.realtimeSinceStartup < MouseShowUntil)
			{
				// The last three seconds of the window fade alpha from 1 to 0, so for a window
				// ending at 15 the hints are fully opaque until 12 and gone at 15.
				float alpha = Interp.TwoPointsClamped(MouseShowUntil - 3f, MouseShowUntil, 1f, 0f, Time.realtimeSinceStartup);
				Color tint = new Color(1f, 1f, 1f, alpha);
				// Loaded once on first use; if the load returns null it is retried next frame and
				// nothing is drawn meanwhile.
				if (_mouseTex == null)
				{
					_mouseTex = UnityEngine.Resources.Load<Texture2D>("MouseButtons");
				}
				if (_mouseTex != null)
				{
					int areaHeight = 128;
					// A 128-pixel strip across the full width, placed just above the key button
					// row and the border.
					Rect area = new Rect(0f, Screen.height - ConsoleStyles.Instance.HudKeyButtonDimension - areaHeight - ConsoleStyles.Instance.BorderPixels, Screen.width, areaHeight);
					GUILayout.BeginArea(area);
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					ConsoleStyles.Instance.Styles.Hud.MouseButtonLeft.TextTintOnceOff = tint;
					ConsoleStyles.Instance.Styles.Hud.MouseButtonLeft.Layout(MouseFunctions.Left, null);
					GUI.color = tint;
					GUILayout.Label(new GUIContent("", _mouseTex), new GUIStyle());
					// The mouse image rect is in area-local coordinates; GUI.color goes back to
					// white so later GUI draws are not tinted.
					Rect mouseRect = GUILayoutUtility.GetLastRect();
					GUI.color = Color.white;
					ConsoleStyles.Instance.Styles.Hud.MouseButtonRight.TextTintOnceOff = tint;
					ConsoleStyles.Instance.Styles.Hud.MouseButtonRight.Layout(MouseFunctions.Right, null);
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.EndArea();
					// The middle button label goes in a 50-pixel strip directly above the mouse
					// image, converted to screen coordinates by adding the area origin.
					Rect middleRect = new Rect(area.x + mouseRect.x, area.y + mouseRect.y - 50f, mouseRect.width, 50f);
					ConsoleStyles.Instance.Styles.Hud.MouseButtonMiddle.TextTintOnceOff = tint;
					ConsoleStyles.Instance.Styles.Hud.MouseButtonMiddle.Rect(middleRect, MouseFunctions.Middle, null);
				}
			}
		}

		private void DrawNavBar()
		{
			// Needs Set_I_All_Movement to have been called, as both calls read the camera
			// transform from it.
			NavBar.DrawNavBar(i_All_Movement.GetCamTransform());
			// Marker text and colour follow the same order: own team gives "[|]" in green, no team
			// gives "[-]" in grey, an attackable team gives "[!]" in red, any other team gives
			// "[-]" in blue.
			NavBar.DrawObjects<MainConstruct>(i_All_Movement.GetCamTransform(), StaticConstructablesManager.constructables, (MainConstruct t) => t.CentreOfMass, (MainConstruct t) =>
			{
				if (t.GetTeam() == GAME_STATE.MyTeam)
				{
					return "[|]";
				}
				else if (t.GetTeam().HasNoLinkage)
				{
					return "[-]";
				}
				else if (GAME_STATE.AttackLogic(GAME_STATE.MyTeam, t.GetTeam()))
				{
					return "[!]";
				}
				else
				{
					return "[-]";
				}
			}, (MainConstruct t) =>
			{
				if (t.GetTeam() == GAME_STATE.MyTeam)
				{
					return Color.green;
				}
				else if (t.GetTeam().HasNoLinkage)
				{
					return Color.grey;
				}
				else if (GAME_STATE.AttackLogic(GAME_STATE.MyTeam, t.GetTeam()))
				{
					return Color.red;
				}
				else
				{
					return Color.blue;
				}
			});
		}

		private void DrawRhs()
		{
			// The panel width is the size that string needs in the padded HUD text style; the
			// finder is built once.
			if (_rhsWidthFinder == null)
			{
				_rhsWidthFinder = new SizeRequiredFinder(ConsoleStyles.Instance.Styles.Hud.TextWithPadding.Style, new GUIContent(_locFile.Get("String_HeartStoneRequired", "Dead if heart stone required ", true)));
			}
			float width = _rhsWidthFinder.FindSize();
			int pixels = ConsoleStyles.Instance.BorderPixels;
			// The panel hugs the right edge, e.g. a 1920 by 1080 screen with width 300 and border
			// 10 gives x 1610, y 10, height 1060; the flexible space pushes its content to the
			// bottom.
			GUILayout.BeginArea(new Rect(Screen.width - width - pixels, pixels, width, Screen.height - 2 * pixels));
			GUILayout.FlexibleSpace();
			PlayerData.DrawResource(team, procurementMode);
			// Vehicle sections appear only when a construct was given and it is not destroyed;
			// resource and player data draw regardless.
			if (C != null && !C.Destroyed)
			{
				ExtraVehicleInfo.DrawRHSTextDisplay(C);
				VehicleInfo.DrawVehicleInfo(C);
			}
			PlayerData.Draw(_energyFraction, _onCharge, _health);
			GUILayout.EndArea();
		}

		public void DrawInteractionIcon()
		{
			if (displayInteractIcon)
			{
				// The icon's top-left corner sits at 45% of the width and height, so it lands near
				// the screen centre.
				Rect iconRect = new Rect(Screen.width * 0.45f, Screen.height * 0.45f, ConsoleStyles.Instance.HudKeyButtonDimension, ConsoleStyles.Instance.HudKeyButtonDimension);
				GUI.DrawTexture(iconRect, interactIcon, ScaleMode.ScaleToFit);
			}
			if (_qHeldForFraction > 0f)
			{
				// The label reads "Hold Q" below a fraction of 1 and "Release Q" at 1; the bar is
				// drawn in a 200-pixel area just under the interaction icon.
				UiComposite<float> holdBar = new UiComposite<float>("holdQ", new ToolTip("", 200f), new UiBar<float>(M.m<float>((float I) => I < 1f ? _locFile.Get("Bar_Hold", "Hold Q", true) : _locFile.Get("Bar_Release", "Release Q", true)), M.m<float>((float f) => f)));
				GUILayout.BeginArea(new Rect(Screen.width * 0.45f, Screen.height * 0.45f + ConsoleStyles.Instance.HudKeyButtonDimension, 200f, 200f));
				holdBar.Draw(_qHeldForFraction);
				GUILayout.EndArea();
			}
		}

		private void DrawBuildModeCommands()
		{
			cBuild build = cBuild.GetSingleton();
			// Without a build marker the whole build overlay is skipped, including the command
			// panel at the end.
			if (build.buildMarker == null)
			{
				return;
			}
			// The volume bar appears only when the faction's allowance is finite; it fills to
			// volume / allowance, e.g. 1500 of 2000 fills 0.75.
			if (Extensions.FactionInst(team).VolumeAllowance < float.PositiveInfinity)
			{
				float volume = ((IAllConstructBlock)build.C.iMain).AllBasicsRestricted.GetVolumeOfAloveBlocksIncludingSubConstructable();
				float volumeAllowance = Extensions.FactionInst(team).VolumeAllowance;
				UiComposite<float> volumeBar = new UiComposite<float>("volumeLimit", new ToolTip(_locFile.Get("UI_VolumeLimit_Tip", "The volume limitation", true), 200f), new UiBar<float>(M.m<float>((float I) => _locFile.Format("UI_VolumeLimit_Bar", "Using {0} of {1} allowable volume", I, volumeAllowance)), M.m<float>((float I) => I / volumeAllowance)));
				GUILayout.BeginArea(new Rect(0f, ConsoleStyles.Instance.BorderPixels, Screen.width, ConsoleStyles.Instance.HudKeyDimension));
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				volumeBar.Draw(volume);
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			}
			// Each marker draws a text label to the lower right of its projected point and a 20 by
			// 20 pin centred on it; the buoy and drag markers depend on their objects being
			// active.
			if (build.buildMarker.COB.gameObject.activeSelf)
			{
				GUI.backgroundColor = Color.green;
				bool buoyOnScreen;
				Vector2 buoyPosition = SeltaVel.Core.Constants.Get.CamData.CameraTransformer.GameToScreen(build.buildMarker.COB.position, out buoyOnScreen, true);
				if (buoyOnScreen)
				{
					GUI.Label(new Rect(buoyPosition.x, buoyPosition.y, 100f, 30f), _locFile.Get("Label_Buoy", "Buoy.", true), _s.rotationCommands);
					GUI.Label(new Rect(buoyPosition.x - 10f, buoyPosition.y - 10f, 20f, 20f), "", _s.STYLE_PinPoint);
					GUI.backgroundColor = Color.white;
				}
			}
			GUI.backgroundColor = Color.blue;
			bool massOnScreen;
			Vector2 massPosition = SeltaVel.Core.Constants.Get.CamData.CameraTransformer.GameToScreen(build.buildMarker.COM.position, out massOnScreen, true);
			if (massOnScreen)
			{
				GUI.Label(new Rect(massPosition.x, massPosition.y, 100f, 30f), _locFile.Get("Label_Mass", "Mass", true), _s.rotationCommands);
				GUI.Label(new Rect(massPosition.x - 10f, massPosition.y - 10f, 20f, 20f), "", _s.STYLE_PinPoint);
				GUI.backgroundColor = Color.white;
			}
			if (build.buildMarker.Drag.gameObject.activeSelf)
			{
				GUI.backgroundColor = Color.red;
				bool dragOnScreen;
				Vector2 dragPosition = SeltaVel.Core.Constants.Get.CamData.CameraTransformer.GameToScreen(build.buildMarker.Drag.position, out dragOnScreen, true);
				if (dragOnScreen)
				{
					GUI.Label(new Rect(dragPosition.x, dragPosition.y, 100f, 30f), _locFile.Get("Label_Drag", "Drag", true), _s.rotationCommands);
					GUI.Label(new Rect(dragPosition.x - 10f, dragPosition.y - 10f, 20f, 20f), "", _s.STYLE_PinPoint);
					GUI.backgroundColor = Color.white;
				}
			}
			IWingsRestricted wings = (IWingsRestricted)build.C.Main.Wings;
			// Six lift slots are checked; slot 0 uses the localised "Lift" and slots 1 to 5 use
			// the short labels below, while a zero vector leaves a slot unmarked.
			for (int index = 0; index < 6; index++)
			{
				if (wings.GlobalLiftCom[index] != Vector3.zero)
				{
					string label = _locFile.Get("Label_Lift", "Lift", true);
					if (index == 1)
					{
						label = "d.lift";
					}
					else if (index == 2)
					{
						label = "r.lift";
					}
					else if (index == 3)
					{
						label = "l.lift";
					}
					else if (index == 4)
					{
						label = "f.lift";
					}
					else if (index == 5)
					{
						label = "b.lift";
					}
					GUI.backgroundColor = Color.yellow;
					bool liftOnScreen;
					Vector2 liftPosition = SeltaVel.Core.Constants.Get.CamData.CameraTransformer.GameToScreen(wings.GlobalLiftCom[index], out liftOnScreen, true);
					if (liftOnScreen)
					{
						GUI.Label(new Rect(liftPosition.x, liftPosition.y, 100f, 30f), label, _s.rotationCommands);
						GUI.Label(new Rect(liftPosition.x - 10f, liftPosition.y - 10f, 20f, 20f), "", _s.STYLE_PinPoint);
						GUI.backgroundColor = Color.white;
					}
				}
			}
			ProfileManager.Instance.GetModule<MBuild_Ftd>();
			// While tab is held, the W/S, A/D and Q/E labels are placed at the marker's W, D and E
			// points in green, red and blue.
			if (build.tabHeld)
			{
				GUI.backgroundColor = Color.green;
				bool onScreen;
				Vector2 position = SeltaVel.Core.Constants.Get.CamData.CameraTransformer.GameToScreen(build.buildMarker.W.position, out onScreen, true);
				if (onScreen)
				{
					GUI.Label(new Rect(position.x, position.y, 100f, 30f), _locFile.Get("Label_WS", "W/S", true), _s.rotationCommands);
				}
				GUI.backgroundColor = Color.red;
				position = SeltaVel.Core.Constants.Get.CamData.CameraTransformer.GameToScreen(build.buildMarker.D.position, out onScreen, true);
				if (onScreen)
				{
					GUI.Label(new Rect(position.x, position.y, 100f, 30f), _locFile.Get("Label_AD", "A/D", true), _s.rotationCommands);
				}
				GUI.backgroundColor = Color.blue;
				position = SeltaVel.Core.Constants.Get.CamData.CameraTransformer.GameToScreen(build.buildMarker.E.position, out onScreen, true);
				if (onScreen)
				{
					GUI.Label(new Rect(position.x, position.y, 100f, 30f), _locFile.Get("Label_QE", "Q/E", true), _s.rotationCommands);
				}
				GUI.backgroundColor = Color.white;
			}
			if (build.CardiodViewer != null)
			{
				build.CardiodViewer.OnGui(_s);
			}
			// The command panel comes last and uses the details from SetSelectedBlockDetails.
			BuildCommands.DrawBuildModeCommands(buildInfo);
		}

		public static void DrawCrosshair()
		{
			// A 50 by 50 texture centred on the screen, e.g. rect (935, 515, 50, 50) at 1920 by
			// 1080; Unscale and RevertChange must stay paired.
			UiMatrix.Unscale();
			float halfSize = 25f;
			GUI.DrawTexture(new Rect(Screen.width / 2f - halfSize, Screen.height / 2f - halfSize, 2f * halfSize, 2f * halfSize), crosshairTexture);
			UiMatrix.RevertChange();
		}

		public static void DrawCrits()
		{
			// Integer division gives the centre, e.g. 1921 wide gives 960.
			CritStore.DisplayCrits(Screen.width / 2, Screen.height / 2);
		}

		private void DisplayOtherControllingCharacters()
		{
			// Needs SetWeaponControl to have been called. Weapons within 15 units of the camera
			// get a label: ones controlled by another player show that player's display name, and
			// the local player's show "Mine!".
			Vector3 cameraPosition = CameraManager.GetSingleton().Position;
			UiMatrix.Unscale();
			// Each RotatedUi is disposed by its using block before UiMatrix.RevertChange restores
			// the scaling.
			using (RotatedUi theirsUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer))
			{
				foreach (ConstructableWeapon weapon in this.Control.listOfWeaponsWeDontControl)
				{
					if (weapon.IsAlive)
					{
						if (Vector3.Distance(weapon.GameWorldPosition, cameraPosition) < 15f)
						{
							IControllingWeapon controller = weapon.GetControlScript();
							if (controller != null)
							{
								ClientData client = SeltaVel.FromTheDepths.Multiplayer.MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(controller.NetPlayer);
								if (client != null)
								{
									theirsUi.RotatedTextOnPosition(weapon.GameWorldPosition, _locFile.Format("String_Controlled", "Controlled by {0}", client.DisplayName), _s.STYLE_Theirs, 0f);
								}
							}
						}
					}
				}
			}
			using (RotatedUi mineUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer))
			{
				foreach (ConstructableWeapon weapon in this.Control.listOfWeapons)
				{
					if (weapon.IsAlive)
					{
						if (Vector3.Distance(weapon.GameWorldPosition, cameraPosition) < 15f)
						{
							mineUi.RotatedTextOnPosition(weapon.GameWorldPosition, _locFile.Format("String_Mine", "Mine!"), _s.STYLE_Mine, 0f);
						}
					}
				}
			}
			UiMatrix.RevertChange();
		}

		private void DoCombatBars()
		{
			// The fleet strength bar is drawn only in campaign instances.
			if (InstanceSpecification.i.Header.IsAnyCampaign)
			{
				_barView.DrawYourself();
			}
		}

		public void DrawFleets()
		{
			// No boxes are drawn while GUIs are hidden or the world map menu is active.
			if (!GuiDisplayBase.displayGUIs)
			{
				return;
			}
			if (((GuiAbstractBase)SeltaVel.FromTheDepths.Planets.Map.WorldMap.Instance).MenuActive)
			{
				return;
			}
			// Only fleets within 4000 units of the local camera are outlined.
			List<Fleet> fleets = FleetManager.Instance.GetFleetsInRange(StaticPlayers.GetLocalCamera().transform.position, 4000f);
			IVectorLineWrapper lines = VectorLines.i.Current;
			Func<Force, bool> forceFilter = (Force f) => true;
			Func<Fleet, bool> fleetFilter = (Fleet F) => true;
			// During an active battle, only forces included in the battle and not withdrawn get a
			// box.
			if (SeltaVel.FromTheDepths.Game.Battle.BattleOrchestrator.Active)
			{
				forceFilter = (Force f) => !f.BattleInfo.Withdrawn && f.BattleInfo.IncludedInBattle;
				fleetFilter = (Fleet F) => false;
			}
			foreach (Fleet fleet in fleets)
			{
				if (!fleet.Deleted)
				{
					// Colour defaults to neutral, then becomes the player colour for the own team
					// or the enemy colour for an attackable faction.
					Color color = LineColors.NeutralForce;
					if (fleet.FactionId == GAME_STATE.MyTeam)
					{
						color = LineColors.EveryPlayerForce;
					}
					else if (GAME_STATE.AttackLogic(GAME_STATE.MyTeam, fleet.FactionId))
					{
						color = LineColors.EnemyForce;
					}
					foreach (Force force in fleet.forces)
					{
						if (!force.Deleted)
						{
							BoundingBox box = force.GetBoundingBox(true);
							if (force.State == enumForceState.InPlay && forceFilter(force))
							{
								// In-play flagships get width 2 and other in-play forces width 1;
								// forces in other states than in play or blueprint are not drawn.
								lines.Box(box, color, force.IsFlagship ? 2 : 1);
							}
							else if (force.State == enumForceState.Blueprint && forceFilter(force))
							{
								// Blueprint forces use the dead blueprint colour derived from the
								// fleet colour and its own line width.
								lines.Box(box, LineColors.DeadBlueprintForce(color), LineColors.DeadBlueprintForceWidth);
							}
						}
					}
				}
			}
		}
	}
}
