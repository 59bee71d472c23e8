/*
 * Draws a sensor overlay for the construct of interest, chosen by ViewType: in-world text labels
 * for heat sources or detection equipment, and a sensor cardioid for the other detection types.
 * LateUpdateFunction rebuilds _currentCardiod each frame and draws vector lines. OnGuiNoResize
 * then draws that cardioid's GUI and the text labels, so the cardioid shown is the one built in
 * the same frame. When the configured automatic detection accuracy is below 1, both passes also
 * walk every ordered pair of distinct constructs, drawing an arrow in one pass and a
 * position-error label in the other, so cost grows with the square of the construct count.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Layouts;
using UnityEngine;
using SeltaVel.Ftd.Detection.Datas;

namespace SeltaVel.Ftd.Avatar.Items
{
	public class HeatSensorUi : ViewOverlayGui
	{
		public static ILocFile _locFile = Localisation.Loc.GetFile("Avatar_Items_HeatSensorUI");


		public DetectionViewType ViewType = DetectionViewType.Heat;
		
		private GameConfigAttribute _detectionAccuracy;
		
		private ICardiodView _currentCardiod;
		
		private SO_DetectionView _s = null;


		/// <summary>
		/// Caches the style asset and the accuracy setting on first use; both drawing passes read
		/// them, so they rely on this having run.
		/// </summary>
		protected override void FirstUsed()
		{
			_s = LazyLoader.DetectionView.Get();
			_detectionAccuracy = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<AutomaticDetectionAccuracyAttribute>();
		}

		protected override void OnGuiNoResize()
		{
			_currentCardiod?.OnGui(LazyLoader.HUD.Get());
			using (RotatedUi rotatedUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer))
			{
				if (ViewType == DetectionViewType.Heat)
				{
					MainConstruct constructOfInterest = GetConstructOfInterest();
					if (constructOfInterest != null)
					{
						foreach (IHotObject hotObject in constructOfInterest.HotObjects.Modules)
						{
							// Only hot objects tied to a block get a label, since the label is
							// placed at that block's world position.
							if (hotObject.HasABlockAssociated)
							{
								rotatedUi.RotatedTextOnPosition(hotObject.Block.GameWorldPosition, $"{hotObject.SourceString} ({hotObject.TemperatureString})", 0f);
							}
						}
						// The construct's own label sits at its centre of mass and reports the
						// heat metric as measured from the camera position.
						rotatedUi.RotatedTextOnPosition(constructOfInterest.PartPhysicsRestricted.TotalMassInterface.GCOM, $"{constructOfInterest.GetName()} ({constructOfInterest.GetHeatMetric(CameraManager.GetSingleton().Position)})", 0f);
					}
				}
				else if (ViewType == DetectionViewType.Equipment)
				{
					MainConstruct constructOfInterest = GetConstructOfInterest();
					if (constructOfInterest != null)
					{
						foreach (AiDetectionComponent aiDetectionComponent in constructOfInterest.BlockTypeStorage.DetectionComponents.Blocks)
						{
							// Style follows state: a non-empty error string wins, then a positive
							// detection count, then just the name when nothing is detected.
							string errorString = aiDetectionComponent.ErrorString;
							if (!string.IsNullOrEmpty(errorString))
							{
								rotatedUi.RotatedTextOnPosition(aiDetectionComponent.GameWorldPosition, $"{aiDetectionComponent.Name} ({errorString})", this._s.STYLE_BrokenEquipment, 0f);
							}
							else
							{
								int count = aiDetectionComponent.OurDetections.Count;
								if (count > 0)
								{
									rotatedUi.RotatedTextOnPosition(aiDetectionComponent.GameWorldPosition, _locFile.Format("String_TargetsDetected", "{0} with {1} targets detected", new object[]
									{
										aiDetectionComponent.Name,
										aiDetectionComponent.OurDetections.Count
									}), this._s.STYLE_Equipment, 0f);
								}
								else
								{
									rotatedUi.RotatedTextOnPosition(aiDetectionComponent.GameWorldPosition, $"{aiDetectionComponent.Name}", this._s.STYLE_EquipmentNothing, 0f);
								}
							}
						}
					}
				}
			}
			if (_detectionAccuracy.Value < 1f)
			{
				foreach (MainConstruct from in StaticConstructablesManager.constructables)
				{
					foreach (MainConstruct mainConstruct in StaticConstructablesManager.constructables)
					{
						// Each pair is visited in both directions, so A to B and B to A are drawn
						// separately.
						if (!(from == mainConstruct))
						{
							DrawDetectionInfo(from, mainConstruct);
						}
					}
				}
			}
		}

		private void DrawLine(MainConstruct from, MainConstruct to)
		{
			// Pairs that the team rules do not treat as hostile are skipped.
			if (!GAME_STATE.AttackLogic(from.GetTeam(), to.GetTeam()))
			{
				return;
			}
			Vector3 fromCentre = from.CentreOfMass;
			Vector3 toCentre = to.CentreOfMass;
			// The arrow runs from the source's centre of mass 40% of the way toward the target,
			// green for the player's own team and red otherwise.
			Vector3 pos = Vector3.Lerp(fromCentre, toCentre, 0.4f);
			VectorLines.i.Current.Arrow(fromCentre, pos, (from.GetTeam() == GAME_STATE.MyTeam) ? Color.green : Color.red, 2f, false, 2f);
			foreach (AIMainframe aimainframe in from.BlockTypeStorage.MainframeStore.Blocks)
			{
				// This lookup does not depend on the loop variable, so when a track exists it is
				// drawn with the first mainframe's track collection and the loop stops; with no
				// mainframes nothing is drawn.
				TargetTrackCollectionsAndDetections track = from.Detections.GetTrack(to);
				if (track != null)
				{
					DetectionInfoOverlayer.Draw(from, track, aimainframe.TrackCollection.GetTrack(to));
					break;
				}
			}
		}

		private void DrawDetectionInfo(MainConstruct from, MainConstruct to)
		{
			if (!GAME_STATE.AttackLogic(from.GetTeam(), to.GetTeam()))
			{
				return;
			}
			Vector3 fromCentre = from.CentreOfMass;
			Vector3 toCentre = to.CentreOfMass;
			Vector3 pos = Vector3.Lerp(fromCentre, toCentre, 0.4f);
			bool onScreen;
			// Projects the same 40% point as DrawLine, so the label sits at the arrow tip; points
			// off screen draw nothing.
			Vector2 screenPoint = Get.CamData.CameraTransformer.GameToScreen(pos, out onScreen, true);
			if (onScreen)
			{
				GUIContent content = null;
				// A construct with no AI mainframe gets a fixed label instead of an error figure.
				if (from.BlockTypeStorage.MainframeStore.Count == 0)
				{
					content = new GUIContent(_locFile.Get("GUI_NoDetect", "No Detect [no AI]", true));
				}
				else
				{
					foreach (AIMainframe aimainframe in from.BlockTypeStorage.MainframeStore.Blocks)
					{
						// The first mainframe that both tracks the target and has a matching
						// detection supplies the label, showing position error rounded by
						// Rounding.R0; if none qualifies, content stays null and nothing is drawn.
						Track track = aimainframe.TrackCollection.GetTrack(to);
						if (track != null)
						{
							TargetTrackCollectionsAndDetections detections = from.Detections.GetTrack(to);
							if (detections != null)
							{
								string errorText = string.Format(_locFile.Get("String_Error", "{0}m error", true), Rounding.R0(track.CurrentTrackPointPoint.PositionError));
								content = new GUIContent(errorText);
								break;
							}
						}
					}
				}
				if (content != null)
				{
					GUIStyle style = (from.GetTeam() == GAME_STATE.MyTeam) ? this._s.STYLE_Info : this._s.STYLE_InfoEnemy;
					// GetRect is used only to measure the label so it can be centred on the screen
					// point.
					Rect rect = GUILayoutUtility.GetRect(content, style);
					GUI.Label(new Rect(screenPoint.x - rect.width / 2f, screenPoint.y - rect.height / 2f, rect.width, rect.height), content, style);
					return;
				}
			}
		}

		protected override void LateUpdateFunction()
		{
			MainConstruct constructOfInterest = GetConstructOfInterest();
			// Reset every frame so a missing construct or the Equipment view leaves no cardioid
			// for OnGuiNoResize to draw.
			this._currentCardiod = null;
			if (constructOfInterest != null)
			{
				if (ViewType == DetectionViewType.Equipment)
				{
					// The Equipment view draws each detection component's field of regard instead
					// of a cardioid.
					DrawEquipment(constructOfInterest);
				}
				else
				{
					if (ViewType == DetectionViewType.Heat)
					{
						this._currentCardiod = new HeatCardoidView(constructOfInterest);
					}
					else if (ViewType == DetectionViewType.Visible)
					{
						this._currentCardiod = new VisibleCardiodView(constructOfInterest);
					}
					else if (ViewType == DetectionViewType.Radar)
					{
						this._currentCardiod = new RadarCardiodView(constructOfInterest);
					}
					else if (ViewType == DetectionViewType.PassiveRadar)
					{
						this._currentCardiod = new PassiveRadarCardiodView(constructOfInterest);
					}
					else if (ViewType == DetectionViewType.Sonar)
					{
						this._currentCardiod = new SonarCardiodView(constructOfInterest);
					}
					else if (ViewType == DetectionViewType.PassiveSonar)
					{
						this._currentCardiod = new PassiveSonarCardiodView(constructOfInterest);
					}
					if (_currentCardiod != null)
					{
						_currentCardiod.DrawCardiod();
					}
				}
			}
			// Same accuracy gate as the label pass, so arrows and error labels appear together.
			if (_detectionAccuracy.Value < 1f)
			{
				foreach (MainConstruct from in StaticConstructablesManager.constructables)
				{
					foreach (MainConstruct mainConstruct in StaticConstructablesManager.constructables)
					{
						if (!(from == mainConstruct))
						{
							DrawLine(from, mainConstruct);
						}
					}
				}
			}
		}

		private void DrawEquipment(MainConstruct C)
		{
			foreach (AiDetectionComponent aiDetectionComponent in C.BlockTypeStorage.DetectionComponents.Blocks)
			{
				// Each field of regard is scaled by that component's instrument probability
				// factor.
				aiDetectionComponent.GetFieldOfRegardInfo().DrawIt(VectorLines.i.Current, aiDetectionComponent.ParametersAndMaths.InstrumentProbabilityFactor);
			}
		}
	}
}
