/*
 * Draws on-screen labels for the lore entries attached to constructs and lets the user delete or
 * hide the nearest one with a key. A lazily created singleton hooks the GUI and late-update
 * events. On every GUI pass, OnGui rebuilds the shared _commands list from the visible lore near
 * the camera's line of sight, sorts it and draws it. OnUpdate then walks that same list to refresh
 * the label drawing and handle the Delete key for the closest entry. Both passes are skipped
 * whenever ShallIDraw returns false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SeltaVel.Common.Lore;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Game
{
	/// <summary>
	/// Per-frame draw data for one lore entry: its world anchor, a label point pushed outward from
	/// the construct centre, and that label's screen position. Distance is only a sort key.
	/// </summary>
	public struct DrawCommand
	{
		public DrawCommand(Lore lore, Vector3 globalPoint, Vector3 explodePoint, float distance)
		{
			_distance = distance;
			_alpha = 0f;
			Lore = lore;
			Point = globalPoint;
			ExplodePoint = explodePoint;
			_alpha = 1f;
			// Direction from the construct centre to the anchor. An anchor exactly at the centre
			// would give a zero vector that cannot be normalised, so a fixed diagonal is used
			// instead.
			Vector3 outward = globalPoint - ExplodePoint;
			if (outward == Vector3.zero)
			{
				outward = Vector3.one;
			}
			LabelPoint = globalPoint + outward.normalized * lore.LabelDistance;
			UiPoint = Get.CamData.CameraTransformer.GameToScreen(LabelPoint, out var onScreen, true);
			OkayToDraw = onScreen;
			// The camera's own on-screen flag is not enough on its own, so points outside the
			// pixel bounds of the screen are also rejected.
			if (UiPoint.x < 0f || UiPoint.x > (float)Screen.width || UiPoint.y < 0f || UiPoint.y > (float)Screen.height)
			{
				OkayToDraw = false;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly float _distance;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float _alpha;

		public Lore Lore;

		public Vector3 Point;

		public Vector3 ExplodePoint;

		public Vector2 UiPoint;

		public bool OkayToDraw;

		public Vector3 LabelPoint;

		public float Distance => _distance;

		public float Alpha
		{
			get
			{
				return _alpha;
			}
			set
			{
				_alpha = value;
			}
		}
	}

	public class AnnotationManager
	{
		/// <summary>
		/// Created on first access. TearDown clears it, so the next access builds a new instance
		/// with fresh event registrations.
		/// </summary>
		public static AnnotationManager Instance
		{
			get
			{
				return _instance ?? (_instance = new AnnotationManager());
			}
		}

		/// <summary>
		/// Creating the instance subscribes it to the GUI and late-update events straight away, so
		/// the hooks exist as soon as the singleton does.
		/// </summary>
		private AnnotationManager()
		{
			TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Two, TearDown);
			GameEvents.OnGui.RegWithEvent(OnGui);
			GameEvents.LateUpdate.RegWithEvent(OnUpdate);
			_keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
		}

		/// <summary>
		/// Unregisters the same two handlers the constructor added, so that no stale instance keeps
		/// drawing after teardown.
		/// </summary>
		private void TearDown()
		{
			_instance = null;
			GameEvents.OnGui.UnregWithEvent(OnGui);
			GameEvents.LateUpdate.UnregWithEvent(OnUpdate);
		}

		/// <summary>
		/// An open lore tab takes priority over the check for other GUIs, so labels stay visible
		/// while lore is being edited even though a GUI is showing.
		/// </summary>
		public bool ShallIDraw()
		{
			if (!GuiDisplayBase.displayGUIs)
			{
				return false;
			}
			if (GuiDisplayer.GetSingleton().ActiveGuis.Any((IGui_GuiSystem t) => t is LoreTab || t is SingleLoreTab))
			{
				return true;
			}
			if (GuiDisplayer.GetSingleton().IsAnyGUIShowing())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Works on the list built by the latest OnGui. Only the entry flagged closest reacts to
		/// Delete: DeleteByShortcut2 removes it from its manager, otherwise HideByShortcut marks it
		/// DisabledForNow, and OnGui then skips it.
		/// </summary>
		private void OnUpdate()
		{
			if (!ShallIDraw())
			{
				return;
			}
			LoreDrawing loreDrawing = new LoreDrawing();
			foreach (DrawCommand command in _commands)
			{
				loreDrawing.DrawUpdate(command.Lore, command.LabelPoint, command.Point);
				if (!command.Lore.IsClosest)
				{
					continue;
				}
				if (command.Lore.DisablingMode.Us.HasFlag(DisableMode.DeleteByShortcut2))
				{
					if (_keyMap.IsKey(KeyInputsFtd.Delete))
					{
						command.Lore.LoreManager.Remove(command.Lore);
					}
				}
				else if (command.Lore.DisablingMode.Us.HasFlag(DisableMode.HideByShortcut) && _keyMap.IsKey(KeyInputsFtd.Delete))
				{
					command.Lore.DisabledForNow = true;
				}
			}
		}

		private void OnGui()
		{
			if (!ShallIDraw())
			{
				return;
			}
			LoreDrawing loreDrawing = new LoreDrawing();
			_commands.Clear();
			foreach (MainConstruct constructable in StaticConstructablesManager.constructables)
			{
				bool building = cBuild.GetSingleton()?.IsBuildingOn(constructable) ?? false;
				bool hasAccessToDesign = GAME_STATE.MyTeam == constructable.GetTeam();
				foreach (Lore package in constructable.Lore.Lore.Packages)
				{
					if (!constructable.Lore.AllowLore || package.DisabledForNow)
					{
						continue;
					}
					package.LoreManager = constructable.Lore;
					// Visibility: start from team access, or true when AlwaysForTeam is set.
					// Outside build mode, only DestroyedOnly entries survive, and only while the
					// game is paused (time scale 0). The Always flag overrides all of this.
					bool value = package.VisibilityOptions.CheckFlag(VisibilityFlags.AlwaysForTeam) ? true : hasAccessToDesign;
					if (!building)
					{
						if (!package.VisibilityOptions.CheckFlag(VisibilityFlags.DestroyedOnly))
						{
							value = false;
						}
						else if (!(Time.timeScale == 0f))
						{
							value = false;
						}
					}
					if (package.VisibilityOptions.CheckFlag(VisibilityFlags.Always))
					{
						value = true;
					}
					if (!value)
					{
						continue;
					}
					Vector3 anchorPosition = constructable.SafeLocalToGlobal(new Vector3(package.X, package.Y, package.Z));
					Vector3 fromCamera = anchorPosition - Get.CamData.Position;
					float cameraDistance = fromCamera.magnitude;
					float viewAngle = Vector3.Angle(Get.CamData.Rotation * Vector3.forward, fromCamera);
					// Only anchors within 180 units and 80 degrees of the view direction are
					// considered. The sort key multiplies the camera distance, floored at 2, by an
					// angle-based factor.
					if (cameraDistance < 180f && viewAngle < 80f)
					{
						float distance = Interp.TwoPointsClamped(5f, 70f, 1f, 20f, viewAngle);
						cameraDistance = Mathf.Max(cameraDistance, 2f);
						DrawCommand item = new DrawCommand(package, anchorPosition, constructable.SafePosition, cameraDistance * distance);
						if (item.OkayToDraw)
						{
							_commands.Add(item);
						}
					}
				}
			}
			if (_commands.Count <= 0)
			{
				return;
			}
			// Sorts descending by key, so the nearest entry is last. It becomes _closestLore, is
			// drawn last, and is stamped with the current frame number.
			_commands.Sort((DrawCommand x, DrawCommand y) => -x.Distance.CompareTo(y.Distance));
			_closestLore = _commands.Last().Lore;
			_closestLore.IsClosestFrame = GameTimer.Instance.FrameCounterUpdate;
			for (int i = 0; i < _commands.Count; i++)
			{
				DrawCommand drawCommand = _commands[i];
				// j is the rank counted from the nearest entry. With 5 commands, i=0 gives j=4 for
				// the farthest and i=4 gives j=0 for the nearest. Alpha comes from j through
				// Interp.TwoPointsClamped.
				int j = _commands.Count - 1 - i;
				drawCommand.Lore.Alpha = Interp.TwoPointsClamped(2f, 4f, 1f, 0.1f, j);
				loreDrawing.Draw(drawCommand.Lore, drawCommand.Point, drawCommand.UiPoint, drawCommand.LabelPoint);
			}
		}

		private static AnnotationManager _instance = null;

		private Lore _closestLore = null;

		private List<DrawCommand> _commands = new List<DrawCommand>();

		private FtdKeyMap _keyMap;
	}
}
