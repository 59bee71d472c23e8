/*
 * Draws in-world cues for the local team's pending mission objectives, plus warning and scuttle
 * text above constructs. A single lazily created instance registers for LateUpdate in its
 * constructor; TearDown unregisters it and clears the instance. LateUpdate advances a visibility
 * cycle and draws pulsing circles through DrawOverlay and DrawCondition, while OnGui draws text
 * labels through DoObjectives and GuiOverlay, plus warnings. Both paths refresh the shared force
 * list before GetPosition resolves force ids against it. Full conditions and the partial
 * conditions of pending group conditions are handled in both paths.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.Markers;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Missions.UI.Overlay
{
	public class StoryMissionOverlay : SingletonGui
	{
		public static ILocFile _locFile = Loc.GetFile("Missions_StoryMissionOverlay");

		private static StoryMissionOverlay _instance;

		public static StoryMissionOverlay Instance
		{
			get
			{
				// The first read constructs the overlay, which also subscribes it to events.
				return _instance ?? (_instance = new StoryMissionOverlay());
			}
		}

		private StoryMissionOverlay()
		{
			RegisterWithEvents();
			// TearDown removes this same handler, so the two must stay paired.
			GameEvents.LateUpdate.RegWithEvent(LateUpdate);
		}

		protected override void TearDown()
		{
			base.TearDown();
			// Clearing the field lets the next Instance read build a fresh overlay with fresh
			// subscriptions.
			_instance = null;
			GameEvents.LateUpdate.UnregWithEvent(LateUpdate);
		}

		public override void OnStart()
		{
			GuiDisplayer.GetSingleton().AddOpportunisticGui(this);
		}

		public override void SetGuiSettings()
		{
			base.GuiSettings.Use1280by800 = false;
			base.GuiSettings.AllowThisOpportunisticUiWithOtherUis = true;
		}

		/// <summary>
		/// Both colours are half transparent and are further scaled by the cycle's LowAlphaColor
		/// when circles are drawn.
		/// </summary>
		private Color _red = new Color(1f, 0f, 0f, 0.5f);

		private Color _cyan = new Color(0f, 1f, 1f, 0.5f);

		private VisibilityCycle _cycle = new VisibilityCycle();

		/// <summary>
		/// Starts empty, so GetPosition finds nothing until a draw pass replaces it with the
		/// current forces.
		/// </summary>
		private IReadOnlyList<WorldStateForce> _allForces = new List<WorldStateForce>();

		private bool OkayToDisplay(bool useCycle)
		{
			// All three global checks must pass. When useCycle is true, the cycle's Alpha must
			// also be above zero, so at Alpha 0 objectives are hidden but warnings still show.
			return GuiDisplayer.GetSingleton().CanIDisplayElaborateOverlays() && GAME_STATE.HasTeam && GuiDisplayBase.displayGUIs && (_cycle.Alpha > 0f || !useCycle);
		}

		public void LateUpdate()
		{
			// Real time since startup is unaffected by time scale, so the pulse keeps running.
			_cycle.Calculate(Time.realtimeSinceStartup);
			if (OkayToDisplay(true))
			{
				DrawOverlay();
			}
		}

		private void DrawOverlay()
		{
			// The force list is refreshed before any GetPosition call in this pass.
			_allForces = SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Factions.AllForces();
			ObjectId myFaction = GAME_STATE.MyTeam;
			foreach (FullCondition current in from t in SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.VictoryConditions.FullConditions
			where t.Header.FactionAffected == myFaction && t.Header.PassFail == enumPassFail.pending
			select t)
			{
				// Full conditions get circles 1.3 times the size of partial ones.
				DrawCondition(current.Settings, 1.3f);
			}
			using (IEnumerator<GroupCondition> groupEnumerator = (from t in SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.VictoryConditions.GroupConditions
			where t.Header.FactionAffected == myFaction && t.Header.PassFail == enumPassFail.pending
			select t).GetEnumerator())
			{
				while (groupEnumerator.MoveNext())
				{
					GroupCondition group = groupEnumerator.Current;
					// Only the group is filtered by faction and pending state; all of its partial
					// conditions are drawn.
					foreach (PartialCondition partialCondition in from t in SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.VictoryConditions.PartialConditions
					where t.GroupConditionId == @group.Id
					select t)
					{
						DrawCondition(partialCondition.Settings, 1f);
					}
				}
			}
		}

		public override void OnGui()
		{
			if (OkayToDisplay(false))
			{
				DoWarnings();
			}
			if (OkayToDisplay(true))
			{
				DoObjectives();
			}
		}

		private void DoWarnings()
		{
			using (RotatedUi rotatedUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer))
			{
				foreach (MainConstruct mainConstruct in StaticConstructablesManager.constructables)
				{
					// Four cases: both give the warning plus grey scuttle text on a second line,
					// either alone gives just that text, and neither draws nothing.
					bool hasWarning = mainConstruct.Warning != null && mainConstruct.Warning.State != StateCheck.Okay;
					bool isScuttling = !string.IsNullOrEmpty(mainConstruct.Scuttling.ScuttleText);
					if (hasWarning && isScuttling)
					{
						rotatedUi.RotatedTextOnPosition(mainConstruct.PartPhysics.TotalMass.GCOM, mainConstruct.Warning.MessageWithTime + "\n<color=gray>" + mainConstruct.Scuttling.ScuttleText + "</color>", 0f);
					}
					else if (hasWarning)
					{
						rotatedUi.RotatedTextOnPosition(mainConstruct.PartPhysics.TotalMass.GCOM, mainConstruct.Warning.MessageWithTime, 0f);
					}
					else if (isScuttling)
					{
						rotatedUi.RotatedTextOnPosition(mainConstruct.PartPhysics.TotalMass.GCOM, "<color=gray>" + mainConstruct.Scuttling.ScuttleText + "</color>", 0f);
					}
				}
			}
		}

		private void DoObjectives()
		{
			// Labels take the cycle's colour; it is reset to white at the end so later GUI drawing
			// is not tinted.
			GUI.color = _cycle.Color;
			_allForces = SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.Factions.AllForces();
			ObjectId myFaction = GAME_STATE.MyTeam;
			foreach (FullCondition current in from t in SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.VictoryConditions.FullConditions
			where t.Header.FactionAffected == myFaction && t.Header.PassFail == enumPassFail.pending
			select t)
			{
				GuiOverlay(current.Settings);
			}
			using (IEnumerator<GroupCondition> groupEnumerator = (from t in SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.VictoryConditions.GroupConditions
			where t.Header.FactionAffected == myFaction && t.Header.PassFail == enumPassFail.pending
			select t).GetEnumerator())
			{
				while (groupEnumerator.MoveNext())
				{
					GroupCondition group = groupEnumerator.Current;
					foreach (PartialCondition partialCondition in from t in SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.VictoryConditions.PartialConditions
					where t.GroupConditionId == @group.Id
					select t)
					{
						GuiOverlay(partialCondition.Settings);
					}
				}
			}
			GUI.color = Color.white;
		}

		/// <summary>
		/// Scans linearly, and the first force with a matching id decides the result. It returns
		/// true with the centre of mass only if the spawned construct exists, is not destroyed, has
		/// no non-Okay warning and is not scuttling. Otherwise it returns false with a zero vector,
		/// leaving such constructs to DoWarnings' text.
		/// </summary>
		private bool GetPosition(ObjectId forceId, out Vector3 gwp)
		{
			gwp = Vector3.zero;
			for (int i = 0; i < _allForces.Count; i++)
			{
				WorldStateForce worldStateForce = _allForces[i];
				if (worldStateForce.Id == forceId)
				{
					if (worldStateForce.SpawnedForce?.C != null)
					{
						MainConstruct c = worldStateForce.SpawnedForce.C;
						if (!c.Destroyed && (c.Warning == null || c.Warning.State == StateCheck.Okay) && string.IsNullOrEmpty(c.Scuttling.ScuttleText))
						{
							gwp = c.PartPhysics.TotalMass.GCOM;
							return true;
						}
					}
					return false;
				}
			}
			return false;
		}

		private void GuiOverlay(ConditionSettings vc)
		{
			using (RotatedUi rotatedUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer))
			{
				// Each force-linked condition type gets its own label, and conditions with
				// NoLinkage are skipped.
				if (vc.ConditionType == enumConditionType.captureforce)
				{
					if (vc.ForceId != ObjectId.NoLinkage)
					{
						Vector3 position;
						if (GetPosition(vc.ForceId, out position))
						{
							rotatedUi.RotatedTextOnPosition(position, _locFile.Get("String_CaptureThis", "Capture this!"), 20f);
						}
					}
				}
				else if (vc.ConditionType == enumConditionType.forcehealthbelow)
				{
					if (vc.ForceId != ObjectId.NoLinkage)
					{
						Vector3 position;
						if (GetPosition(vc.ForceId, out position))
						{
							rotatedUi.RotatedTextOnPosition(position, _locFile.Get("String_DestroyThis", "Destroy this!"), 20f);
						}
					}
				}
				else if (vc.ConditionType == enumConditionType.forceHealthAbove)
				{
					if (vc.ForceId != ObjectId.NoLinkage)
					{
						Vector3 position;
						if (GetPosition(vc.ForceId, out position))
						{
							rotatedUi.RotatedTextOnPosition(position, _locFile.Get("String_RepairThis", "Repair this!"), 20f);
						}
					}
				}
				else if (vc.ConditionType == enumConditionType.noheartstone)
				{
					if (vc.ForceId != ObjectId.NoLinkage)
					{
						Vector3 position;
						if (GetPosition(vc.ForceId, out position))
						{
							rotatedUi.RotatedTextOnPosition(position, _locFile.Get("String_DestroyHeartstone", "Destroy Heartstone!"), 20f);
						}
					}
				}
				else if (vc.ConditionType == enumConditionType.markerReached && vc.ForceId != ObjectId.NoLinkage)
				{
					// For markerReached, ForceId is used as a marker id.
					InstanceMarker marker = SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.MarkerSystem.GetMarker(vc.ForceId);
					// The marker must exist, have an in-game marker and be present.
					if (marker != null && !(marker.InGameMarker == null) && marker.InGameMarker.IsPresent)
					{
						rotatedUi.RotatedTextOnPosition(marker.InGameMarker.GlobalPosition.Position, _locFile.Get("String_Waypoint", "[Waypoint]"), 20f);
					}
				}
			}
		}

		public void DrawCondition(ConditionSettings vc, float sizeFactor)
		{
			// Capture and health-above use cyan, while health-below and heartstone use red;
			// markerReached draws no circle.
			if (vc.ConditionType == enumConditionType.captureforce)
			{
				if (vc.ForceId != ObjectId.NoLinkage)
				{
					Vector3 position;
					if (GetPosition(vc.ForceId, out position))
					{
						DrawCircleFixedSize1km(position, 30f * sizeFactor, _cyan * _cycle.LowAlphaColor);
					}
				}
			}
			else if (vc.ConditionType == enumConditionType.forcehealthbelow)
			{
				if (vc.ForceId != ObjectId.NoLinkage)
				{
					Vector3 position;
					if (GetPosition(vc.ForceId, out position))
					{
						DrawCircleFixedSize1km(position, 30f * sizeFactor, _red * _cycle.LowAlphaColor);
					}
				}
			}
			else if (vc.ConditionType == enumConditionType.forceHealthAbove)
			{
				if (vc.ForceId != ObjectId.NoLinkage)
				{
					Vector3 position;
					if (GetPosition(vc.ForceId, out position))
					{
						DrawCircleFixedSize1km(position, 30f * sizeFactor, _cyan * _cycle.LowAlphaColor);
					}
				}
			}
			else if (vc.ConditionType == enumConditionType.noheartstone)
			{
				if (vc.ForceId != ObjectId.NoLinkage)
				{
					Vector3 position;
					if (GetPosition(vc.ForceId, out position))
					{
						DrawCircleFixedSize1km(position, 30f * sizeFactor, _red * _cycle.LowAlphaColor);
					}
				}
			}
		}

		private void DrawCircleFixedSize1km(Vector3 gp, float size, Color color)
		{
			float distance = Vector3.Distance(CameraManager.GetSingleton().Position, gp);
			// The radius grows with distance and pulses with Alpha. For example, 30 × 1.3 = 39 at
			// distance 2000 with Alpha 0.5 gives 39 × 2 × 0.5 = 39.
			size *= distance / 1000f * ModulatingSize();
			IVectorLineWrapper current = VectorLines.i.Current;
			// The direction to the camera is passed so the circle faces the viewer.
			current.Circle(gp, size, color, GetDirToCamera(gp));
		}

		private float ModulatingSize()
		{
			return _cycle.Alpha;
		}

		private Vector3 GetDirToCamera(Vector3 gp)
		{
			Vector3 position = CameraManager.GetSingleton().Position;
			// Vector3.normalized yields a zero vector when the camera sits at the point.
			return (position - gp).normalized;
		}
	}
}
