/*
 * Opens a radial overlay menu for whatever the player is pointing at, then lets clicks retarget it
 * while it stays open. InteractiveOverlay holds the current OverlayNode tree and rebuilds it from
 * a grid cast against constructs, from a force search, or from the player's head transform.
 * InteractiveOverlayGui draws that tree each frame and polls for retargeting clicks. It also keeps
 * the camera in strategic view facing the node's focus point, and restores the logged camera state
 * when it closes.
 */
using System;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces.InteractiveOverlay
{
	[Serializable]
	public class InteractiveOverlay
	{
		/// <summary>
		/// Picks the first target that exists, in this order: the construct under the screen-centre
		/// ray, a force of our own team near the crosshair, or the player's head. It opens the GUI
		/// for whichever one it finds.
		/// </summary>
		public bool AcquireTarget()
		{
			this.Node = null;
			Transform transform = CameraManager.GetSingleton().transform;
			// The ray starts at the camera and runs 10000 units along its forward axis.
			_ourCaster.Setup(transform.position, transform.forward, 10000f, 1, true);
			_ourCaster.ReturnLightBlocks = true;
			GridCastReturn gridCastReturn = _ourCaster.AllConstructs((StaticConstructablesManager.constructables));
			if (gridCastReturn.HitSomething)
			{
				IMainConstructBlock constructable = gridCastReturn.FirstHit.BlockHit.GetConstructable();
				if (constructable != null)
				{
					Node = OverlayNodeCreator.Create(constructable);
				}
			}
			// The cast result is released here, after the hit has been read and before any branch
			// that opens the GUI.
			gridCastReturn.FinishedWithForNow();
			if (Node != null)
			{
				new InteractiveOverlayGui().ActivateGui(this, GuiActivateType.Force);
			}
			else
			{
				float closestDistance = float.PositiveInfinity;
				// Unlike the mouse search in InUseAcquireTarget, this one does not filter on force
				// state.
				Force force = ForceManager.Instance.SelectForceUsingCrossHair((Force f) => f.FactionId == GAME_STATE.MyTeam, ref closestDistance);
				if (force != null)
				{
					Node = OverlayNodeCreator.Create(force);
					new InteractiveOverlayGui().ActivateGui(this, GuiActivateType.Force);
				}
				else
				{
					// This is the final fallback, so with no construct or force in view the
					// overlay still opens with player options.
					Node = OverlayNodeCreator.Create(ClientInterface.GetInterface().Get_I_All_Movement().GetHeadTransform());
					new InteractiveOverlayGui().ActivateGui(this, GuiActivateType.Force);
				}
			}
			return Node != null;
		}

		public void InUseAcquireTarget()
		{
			// Left click retargets from the mouse ray rather than the screen centre. This reads
			// Node.C and Node.f, so Node must already be non-null.
			if (Input.GetMouseButtonDown(0))
			{
				bool changedTarget = false;
				Ray mousePointingRay = CameraManager.GetSingleton().GetMousePointingRay();
				_ourCaster.Setup(mousePointingRay.origin, mousePointingRay.direction, 10000f, 1, true);
				_ourCaster.ReturnLightBlocks = true;
				GridCastReturn gridCastReturn = _ourCaster.AllConstructs((StaticConstructablesManager.constructables));
				if (gridCastReturn.HitSomething)
				{
					IMainConstructBlock constructable = gridCastReturn.FirstHit.BlockHit.GetConstructable();
					// Clicking the construct that is already the target leaves Node unchanged, so
					// the tree and its open state are not rebuilt.
					if (constructable != null && Node.C != constructable)
					{
						Node = OverlayNodeCreator.Create(constructable);
						changedTarget = true;
					}
				}
				gridCastReturn.FinishedWithForNow();
				// A miss, or a hit on the current construct, falls through to a search for one of
				// our forces that is not in play.
				if (!changedTarget)
				{
					float closestDistance = float.PositiveInfinity;
					Force force = ForceManager.Instance.SelectForceUsingMouse((Force f) => f.State != enumForceState.InPlay && f.FactionId == GAME_STATE.MyTeam, ref closestDistance);
					if (force != null && Node.f != force)
					{
						Node = OverlayNodeCreator.Create(force);
					}
				}
			}
			if (Input.GetMouseButtonDown(1))
			{
				// Right click always resets the target to the player's own options.
				Node = OverlayNodeCreator.Create(ClientInterface.GetInterface().Get_I_All_Movement().GetHeadTransform());
			}
		}

		private GridCasting _ourCaster = new GridCasting();

		public OverlayNode Node = null;
	}
	public class InteractiveOverlayGui : ThrowAwayObjectGui<InteractiveOverlay>
	{
		public override void OnGui()
		{
			if (_focus.Node != null && _focus.Node.IsOk())
			{
				Vector2 guiPosition = CameraManager.GetSingleton().WorldToGUI_DontNormaliseGuiCoords(_focus.Node.GetFocusPosition());
				// maxlevel takes the depth counted on the previous frame, and maxlevelcalc
				// restarts so this draw can count it again. GuiEntry uses maxlevel to hide shallow
				// levels.
				OverlayNode.level = 0;
				OverlayNode.maxlevel = OverlayNode.maxlevelcalc;
				OverlayNode.maxlevelcalc = 0;
				_focus.Node.GuiEntry(guiPosition.x, guiPosition.y);
				// The 20x20 close box is centred on the focus point, so the menu tree radiates out
				// from it.
				if (GUI.Button(new Rect(guiPosition.x - 10f, guiPosition.y - 10f, 20f, 20f), string.Empty, LazyLoader.InteractiveOverlay.Get().STYLE_CloseBox))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					DeactivateGui();
				}
				GUI.Box(new Rect(Screen.width - 460, Screen.height - 30, 460f, 30f), _locFile.Get("Box_RightClick", "Right click for player options. Left click on vehicles and forces"), LazyLoader.InteractiveOverlay.Get().STYLE_StandardBox);
			}
			else if (_focus.Node.GetReplacement() != null)
			{
				// When the target has gone but offers a replacement, the GUI switches to it and
				// skips drawing for this frame.
				_focus.Node = _focus.Node.GetReplacement();
			}
			else
			{
				DeactivateGui();
			}
		}

		public override void UpdateWhenActive(ITimeStep t)
		{
			// Clicks that land on overlay buttons must not also retarget the menu.
			if (GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.Over)
			{
				_focus.InUseAcquireTarget();
			}
			I_All_cInterface client = ClientInterface.GetInterface();
			if (client != null)
			{
				client.Get_I_world_cCameraControl().StartAndMaintainStrategicView();
				// This runs every update, so the camera keeps tracking the focus point as the
				// target moves.
				client.Get_I_world_cCameraControl().TurnToFace(_focus.Node.GetFocusPosition());
			}
		}

		public override void OnActivateGui()
		{
			I_All_cInterface client = ClientInterface.GetInterface();
			if (client != null)
			{
				// The camera state is logged before the view is switched, so OnDeactivateGui has a
				// state to return to.
				client.Get_I_world_cCameraControl().LogLastState();
				client.Get_I_world_cCameraControl().StartAndMaintainStrategicView();
			}
		}

		public override void OnDeactivateGui()
		{
			I_All_cInterface client = ClientInterface.GetInterface();
			// The camera is restored only while build mode is inactive.
			if (client != null && client.Get_I_All_cBuild().IsInactive())
			{
				client.Get_I_world_cCameraControl().ReturnToPreviousLoggedCameraState();
			}
		}

		public override void SetGuiSettings()
		{
			base.GuiSettings.Use1280by800 = false;
			base.GuiSettings.QGui = true;
			base.GuiSettings.DisplayNavBar = true;
			base.GuiSettings.DisplayVehicleControls = true;
		}

		/// <summary>
		/// Each Get call passes an English fallback text next to the key.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Game_FleetForceControlInterfaces_InteractiveOverlayGUI");
	}
}
