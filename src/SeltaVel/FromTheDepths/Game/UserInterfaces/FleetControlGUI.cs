using SeltaVel.Core;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Timing;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.GridCasts;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.HudSystem;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	/// <summary>
	/// The strategic fleet interface singleton, where the player sees all fleets and issues commands.
	/// Opened by the fleet key, the overlay and the map camera; it is the game's viewport: while it is
	/// open the camera looks straight down from an altitude that the mouse wheel changes (scrolled out
	/// past the map's threshold, the map opens in its place), the player's forces are listed on the
	/// left with the selected forces' buttons beside them, and the order button on the sea gives the
	/// selection a move order.
	/// </summary>
	public class FleetControlGUI : ViewportGUI
	{
		private static FleetControlGUI _instance = null;

		public static FleetControlGUI Instance
		{
			get
			{
				// Created lazily on first access.
				return _instance ?? (_instance = new FleetControlGUI());
			}
		}

		/// <summary>
		/// Outside battles the list holds the player's fleets within the distance at which in-game
		/// markers are drawn around the camera.
		/// </summary>
		private static float ListRange => Mathf.Sqrt(GameConstants.InGameDrawDistanceForMarkers_Squared);

		private readonly ForceDisplayPanel _forceDisplayPanel = new ForceDisplayPanel();

		private readonly ForceButtonPanel _forceButtonPanel = new ForceButtonPanel();

		private readonly SizeRequiredFinder _panelSizer;

		private readonly GridCasting _caster = new GridCasting();

		private FleetControlGUI() : base()
		{
			// The viewport shows the game world itself, so orders are placed in the identity frame:
			// where the camera's mouse ray meets the sea.
			_orderDrawer = new FrameOrderDrawer(new DummyFrame())
			{
				ShiftAddsAdditionalWaypoint = true,
				CrossSizeInWorld = 10
			};
			if (!Core.Constants.Get.IsUnitTesting)
			{
				_panelSizer = new SizeRequiredFinder(LazyLoader.ForceList.Get().STYLE_ForceName, new GUIContent(TacticalMapControlActiveGUI._locFile.Get("GUI_ShipName", "[Flagship] the ship name here and some buttons", true)));
			}
		}

		public override void UpdateWhenActive(ITimeStep t)
		{
			if (BattleOrchestrator.Active)
			{
				FFSelection.LoadUpBattleForces();
			}
			else
			{
				FFSelection.GetFleetsAndForcesInRange(ListRange);
			}

			// The list works on forces, so a fleet selection made on the map is carried over to
			// their flagships.
			if (FFSelection.data.View == enumForceFleetView.fleet)
			{
				FFSelection.data.ChangeView(enumForceFleetView.force, ViewChange.FleetsToFlagshipsForcesToFleets);
			}

			HandleCamera();
			MiddleMouseDragging();
			ScrollingAltitudeUpAndDown();

			// As on the map, a click that has just closed another screen gives no order.
			if (MenuActive && StrategicAndTacticalActions.ControlDisbleTime.Since > 0.2f)
			{
				HandleMoveOrders();
				if (Input.GetKeyDown(orderButton) && GuiDisplayBase.MouseOverGuiElement == MouseOverGuiElementStatus.NoElement)
				{
					ClickOnVehicle();
				}
			}
		}

		public override void OnGui()
		{
			FFSelection.data.Sanitise();
			DisplayViewpointMovement();

			_panelSizer.FindSizes(out float width, out float height);
			// The force list is capped at 20 rows or half the screen, as on the map.
			Rect forceList = ConsoleStyles.Instance.GetRect(RectPosition.left, width, Mathf.Min(height * 20f, Screen.height * 0.5f));
			_forceDisplayPanel.DisplayForces(forceList);
			// The selected forces' buttons (AI modes and the like) stand to the right of the list.
			_forceButtonPanel.ClearForces();
			foreach (Force f in FFSelection.data.SelectedForces)
			{
				_forceButtonPanel.AddForce(f);
			}
			_forceButtonPanel.DisplayPanel(forceList.x + forceList.width, forceList.y);

			// The game's time controls, as on the map (the time manager serves both screens).
			if (!Net.IsClient)
			{
				MapTimeManager.Instance.GUIEntry();
			}

			_orderDrawer.GUI_DrawOrderText();
		}

		/// <summary>
		/// A left click on a vehicle in the view answers as a click on its force's symbol on the map: an own force is
		/// selected, an enemy becomes the selected forces' target. The vehicle is found as the interactive overlay's click
		/// finds it, by the game's grid cast along the mouse's ray.
		/// </summary>
		private void ClickOnVehicle()
		{
			Ray ray = CameraManager.GetSingleton().GetMousePointingRay();
			_caster.Setup(ray.origin, ray.direction, 10000f, 1, true);
			_caster.ReturnLightBlocks = true;
			GridCastReturn hit = _caster.AllConstructs(StaticConstructablesManager.constructables);
			IMainConstructBlock vehicle = hit.HitSomething ? hit.FirstHit.BlockHit.GetConstructable() : null;
			hit.FinishedWithForNow();
			if (vehicle != null)
			{
				TacticalMapControlActiveGUI.ButtonPressedOnForce(vehicle.GetForce());
			}
		}

		private void HandleMoveOrders()
		{
			OrderInfo orderInfo = StrategicAndTacticalActions.HandleMoveOrders();
			_orderDrawer.DisplayErrorMessage(orderInfo.ErrorString);
			_orderDrawer.SetExtraOrderText(orderInfo.DescriptionString);
			if (orderInfo.fnGiveOrder != null)
			{
				orderInfo.fnGiveOrder.Invoke(_orderDrawer);
			}
		}
	}
}
