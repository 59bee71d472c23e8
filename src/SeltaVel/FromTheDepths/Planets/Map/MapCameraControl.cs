/*
 * Keeps the strategic map camera's state as a map-relative centre (x and y, each clamped to
 * -0.5..0.5) and a zoom height (clamped to 0.2..20), and turns that state into a top-down camera
 * transform above the map plane. Activate logs the current camera state and starts the strategic
 * view, and Deactivate restores that logged state, so the two are used as a pair. ReactToControls,
 * the pan methods and the centring methods change the stored state, and UpdateCameraPlacement
 * applies it to the camera. Zooming in past the lower height limit can hand control to the
 * top-down fleet view. Static helpers cast the mouse or screen-centre ray onto the map's top plane
 * and convert the hit to game-world or universal positions through MapToWorld.
 */
using SeltaVel.Core;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
	public class MapCameraControl : I_MapCameraControl
	{
		public static MapCameraControl Instance
		{
			get
			{
				// The ?? assignment builds the instance on the first read and returns that same
				// object on every later read.
				return MapCameraControl._instance ?? (MapCameraControl._instance = new MapCameraControl());
			}
		}

		/// <summary>
		/// The private constructor leaves Instance as the only way to get the object; the
		/// view-options module is read once here, and ReactToControls later reads TopDownViewLocked
		/// from it.
		/// </summary>
		private MapCameraControl()
		{
			this._viewOptions = ProfileManager.Instance.GetModule<MViewAndControl>();
		}

		/// <summary>
		/// The order matters: LogLastState records the camera before focus is cancelled and the
		/// strategic view starts, so Deactivate can return to it. When there is no client
		/// interface, nothing happens.
		/// </summary>
		public void Activate()
		{
			I_All_cInterface clientInterface = ClientInterface.GetInterface();
			if (clientInterface != null)
			{
				clientInterface.Get_I_world_cCameraControl().LogLastState();
				clientInterface.Get_I_world_cCameraControl().CancelExternalCameraFocus();
				clientInterface.Get_I_world_cCameraControl().StartAndMaintainStrategicView();
			}
		}

		/// <summary>
		/// Unlike Activate, this does not log state, so the state logged on activation stays the
		/// one that Deactivate restores.
		/// </summary>
		public void Maintain()
		{
			I_All_cInterface clientInterface = ClientInterface.GetInterface();
			if (clientInterface != null)
			{
				clientInterface.Get_I_world_cCameraControl().StartAndMaintainStrategicView();
			}
		}

		public void Deactivate()
		{
			I_All_cInterface clientInterface = ClientInterface.GetInterface();
			if (clientInterface != null)
			{
				clientInterface.Get_I_world_cCameraControl().ReturnToPreviousLoggedCameraState();
			}
		}

		/// <summary>
		/// Height 0 goes through RelativeMapToGlobalOnMap to local y 0.5*20 = 10, which is 3010
		/// globally. GameonMapToGame then maps that back to relative y 0, which is universal y 0.
		/// The camera therefore lands at sea-level height under the current map centre.
		/// </summary>
		public void DeactivateToViewportGUI()
		{
			CameraManager cameraManager = CameraManager.GetSingleton();
			cameraManager.TransformToMove.position = MapToWorld.GameonMapToGame(MapToWorld.RelativeMapToGlobalOnMap(new Vector3(this.relativeX, 0f, this.relativeY)));
		}

		public float GetHeight()
		{
			return this.relativeHeight;
		}

		/// <summary>
		/// The step grows with height, so pans cover more of the map when zoomed out. For example,
		/// n = 0.05 at height 5 moves 0.05*5/150 ≈ 0.0017. A zero input returns before the clamp.
		/// </summary>
		public void ChangeX(float n)
		{
			if (n == 0f)
			{
				return;
			}
			this.relativeX += n * this.relativeHeight / 150f;
			this.relativeX = Mathf.Clamp(this.relativeX, -0.5f, 0.5f);
		}

		public void ChangeY(float n)
		{
			if (n == 0f)
			{
				return;
			}
			this.relativeY += n * this.relativeHeight / 150f;
			this.relativeY = Mathf.Clamp(this.relativeY, -0.5f, 0.5f);
		}

		/// <summary>
		/// The y from RelativeMapToGlobalOnMap is overwritten. With the defaults the camera sits at
		/// 3000 + 10 + 5*20 = 3110, and a pitch of 90 degrees makes it look straight down.
		/// </summary>
		public void UpdateCameraPlacement()
		{
			Transform transformToMove = CameraManager.GetSingleton().TransformToMove;
			Vector3 position = MapToWorld.RelativeMapToGlobalOnMap(new Vector3((float)this.relativeX, (float)this.relativeHeight, (float)this.relativeY));
			position.y = MapConstants.mapCentre.y + MapConstants.mapHeight / 2f + this.relativeHeight * 20f;
			transformToMove.position = position;
			transformToMove.rotation = Quaternion.Euler(90f, 0f, 0f);
		}

		/// <summary>
		/// Returns true only when it has just switched to the top-down fleet view; in that case the
		/// map GUI has already been deactivated.
		/// </summary>
		public bool ReactToControls()
		{
			FtdKeyMap keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
			float panX = keyMap.GetAxis(KeyInputsFtd.MapX, KeyInputsFtd.NegativeX);
			float panY = keyMap.GetAxis(KeyInputsFtd.MapY, KeyInputsFtd.NegativeY);
			// Keyboard panning scales with the square root of height: at height 4, a full axis
			// value of 1 moves 0.002 per call.
			this.relativeX += panX * 0.001f * Mathf.Sqrt(this.relativeHeight);
			this.relativeY += panY * 0.001f * Mathf.Sqrt(this.relativeHeight);
			float scroll = 0f;
			// The wheel is read unless the status is DontAffectCamera.
			if (GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.DontAffectCamera)
			{
				scroll = Input.GetAxis("Mouse ScrollWheel");
			}
			float zoomAxis = keyMap.GetAxis(KeyInputsFtd.MapZin, KeyInputsFtd.MapZout);
			// The zoom keys replace any wheel input with a fixed target of ±0.03.
			if (zoomAxis < 0f)
			{
				scroll = -0.03f;
			}
			if (zoomAxis > 0f)
			{
				scroll = 0.03f;
			}
			// MSW moves 10% of the way to the target on each call, so zooming eases in and out.
			// Height is multiplied by (1 - MSW), so a positive MSW zooms in: 0.03 turns height 5
			// into 4.85.
			MapCameraControl.MSW = Mathf.Lerp(MapCameraControl.MSW, scroll, 0.1f);
			this.relativeHeight *= 1f - MapCameraControl.MSW;
			// While the middle button is held, the map point first grabbed stays under the cursor.
			// Vector3.zero means no grab yet, so the first frame only records the hook. After
			// that, mouse - drag equals the old hook, which therefore keeps the grabbed point.
			if (Input.GetKey(KeyCode.Mouse2))
			{
				Vector3 mapRelativeMousePosition = this.GetMapRelativeMousePosition();
				Vector3 drag = Vector3.zero;
				if (this.hookRelativePosition != Vector3.zero)
				{
					drag = mapRelativeMousePosition - this.hookRelativePosition;
					this.relativeX -= drag.x;
					this.relativeY -= drag.z;
				}
				this.hookRelativePosition = mapRelativeMousePosition - drag;
			}
			else
			{
				this.hookRelativePosition = Vector3.zero;
			}
			this.relativeX = Mathf.Clamp(this.relativeX, -0.5f, 0.5f);
			this.relativeY = Mathf.Clamp(this.relativeY, -0.5f, 0.5f);
			// Below height 0.2, with the top-down lock on and no lobby UI showing, control passes
			// to the fleet view at altitude min(2300, SensibleMaximumAltitude + 200). Height is
			// reset to the floor, and both MSW values are zeroed so zoom momentum does not carry
			// over.
			if (this.relativeHeight < 0.2f && !GuiDisplayer.GetSingleton().IsTypeShowingOrInStack(typeof(LobbyUi)) && this._viewOptions.TopDownViewLocked)
			{
				WorldMap.Instance.DeactivateGui(GuiDeactivateType.Standard);
				float altitude = Mathf.Min(2300f, WorldSpecification.i.BoardLayout.SensibleMaximumAltitude + 200f);
				ViewportGUI.TopDownViewAltitude = altitude;
				FleetControlGUI.Instance.ActivateGui(GuiActivateType.TopDown);
				this.relativeHeight = 0.2f;
				MapCameraControl.MSW = 0f;
				ViewportGUI.MSW = 0f;
				return true;
			}
			// The ceiling of 20 is applied only here, after the top-down check, so heights below
			// 0.2 can still trigger the switch above.
			this.relativeHeight = Mathf.Clamp(this.relativeHeight, 0.2f, 20f);
			return false;
		}

		public void CentreOnUs()
		{
			// Only x and z are used as the map centre; the relative y is dropped.
			Vector3 relative = MapToWorld.MakeRelative(CameraManager.GetSingleton().GlobalPosition.GetCoord().UniversalPosition);
			this.relativeX = relative.x;
			this.relativeY = relative.z;
		}

		public void GUI_EdgeScrollMap()
		{
			// The border drawer must draw first so that its XCamShift and YCamShift describe this
			// frame. The Y shift is negated before panning.
			this._boarderDrawer.Draw();
			this.ChangeX(0.01f * this._scrollSpeed * this._boarderDrawer.XCamShift);
			this.ChangeY(-0.01f * this._scrollSpeed * this._boarderDrawer.YCamShift);
		}

		public void CentreOnUniversePosition(Vector3d universalPosition)
		{
			Vector3 relative = MapToWorld.MakeRelative(universalPosition);
			this.relativeX = relative.x;
			this.relativeY = relative.z;
		}

		public void CentreOnGameWorldPosition(Vector3 gp)
		{
			this.CentreOnUniversePosition(PlanetList.MainFrame.FramePositionToUniversalPosition(gp));
		}

		public Vector3 GetMapRelativeMousePosition()
		{
			Vector3 mapGlobalMousePosition = MapCameraControl.GetMapGlobalMousePosition();
			return MapToWorld.GlobalOnMapToRelativeOnMap(mapGlobalMousePosition);
		}

		/// <summary>
		/// Projects the mouse ray onto the horizontal plane at mapCentre.y + mapHeight/2 = 3010.
		/// Dividing the direction by |direction.y| gives a step one unit tall, which is then scaled
		/// by the distance. For a ray straight down from y 3110, the distance is 100 and the hit is
		/// at y 3010. Vector3.zero is returned for a horizontal ray, or when the ray does not point
		/// down from above 0 or up from below 0.
		/// </summary>
		public static Vector3 GetMapGlobalMousePosition()
		{
			Ray ray = CameraManager.GetSingleton().foregroundCamera.ScreenPointToRay(Input.mousePosition);
			Vector3 result = Vector3.zero;
			if (ray.direction.y != 0f)
			{
				float distance = Mathf.Abs(ray.origin.y) - (MapConstants.mapCentre.y + MapConstants.mapHeight / 2f);
				Vector3 hit = ray.origin + ray.direction / Mathf.Abs(ray.direction.y) * distance;
				if (ray.direction.y < 0f && ray.origin.y > 0f)
				{
					result = hit;
				}
				else if (ray.direction.y > 0f && ray.origin.y < 0f)
				{
					result = hit;
				}
			}
			return result;
		}

		public static Vector3 GetMapGlobalCrosshairPosition()
		{
			// Uses the same plane projection as GetMapGlobalMousePosition, aimed at the screen
			// centre. Screen.width / 2 is integer division before the cast.
			Ray ray = CameraManager.GetSingleton().foregroundCamera.ScreenPointToRay(new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2), 0f));
			Vector3 result = Vector3.zero;
			if (ray.direction.y != 0f)
			{
				float distance = Mathf.Abs(ray.origin.y) - (MapConstants.mapCentre.y + MapConstants.mapHeight / 2f);
				Vector3 hit = ray.origin + ray.direction / Mathf.Abs(ray.direction.y) * distance;
				if (ray.direction.y < 0f && ray.origin.y > 0f)
				{
					result = hit;
				}
				else if (ray.direction.y > 0f && ray.origin.y < 0f)
				{
					result = hit;
				}
			}
			return result;
		}

		public static Vector3 GetGameWorldMousePosition()
		{
			Vector3 mapGlobalMousePosition = MapCameraControl.GetMapGlobalMousePosition();
			// Vector3.zero is the no-hit result from the projection, and it is passed through
			// instead of being converted.
			if (mapGlobalMousePosition != Vector3.zero)
			{
				return MapToWorld.GameonMapToGame(mapGlobalMousePosition);
			}
			return Vector3.zero;
		}

		public static Vector3d GetUniverseMousePosition()
		{
			return PlanetList.MainFrame.FramePositionToUniversalPosition(GetGameWorldMousePosition());
		}

		public static Vector3 GetGameWorldCrosshairPosition()
		{
			Vector3 mapGlobalCrosshairPosition = MapCameraControl.GetMapGlobalCrosshairPosition();
			if (mapGlobalCrosshairPosition != Vector3.zero)
			{
				return MapToWorld.GameonMapToGame(mapGlobalCrosshairPosition);
			}
			return Vector3.zero;
		}

		/// <summary>
		/// This is the profile module captured in the constructor.
		/// </summary>
		private MViewAndControl _viewOptions;

		/// <summary>
		/// Zoom height: ReactToControls keeps it within 0.2..20. It scales panning speed and camera
		/// altitude.
		/// </summary>
		public float relativeHeight = 5f;

		/// <summary>
		/// Relative x and y both start at -0.5, the lower bound of their range.
		/// </summary>
		private float relativeX = -0.5f;

		private float relativeY = -0.5f;

		/// <summary>
		/// The map-relative point grabbed with the middle mouse button; Vector3.zero means no grab
		/// is active.
		/// </summary>
		private Vector3 hookRelativePosition = Vector3.zero;

		private float _scrollSpeed = 5f;

		private readonly BoarderDrawer _boarderDrawer = new BoarderDrawer();

		private static MapCameraControl _instance = null;

		/// <summary>
		/// The smoothed zoom rate, shared statically. It is zeroed when switching to the top-down
		/// view.
		/// </summary>
		public static float MSW = 0f;
	}
}
