/*
 * Builds a console screen that shows how a construct's AI mainframe tracks one detected target,
 * and graphs that tracking against the target's true values. Build creates the tracker option
 * rows, the graph and the view option rows. LateUpdateWhenActive then redraws the graph on every
 * active frame for the mode picked by the view toggles. The selected target and mainframe come
 * from the TrackIndex and MainframeIndex sliders and are worked out again through the properties
 * on each read. Each Plot method fills parallel time, value, colour and width arrays, widens the
 * shared axis limits with ExpandLimits, fills the background and draws lines or crosses, and
 * UpdateLimits then applies the limits.
 */
using System;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Detection
{
	/// <summary>
	/// Screen focused on one main construct block; Instance holds the panel constructed most
	/// recently.
	/// </summary>
	public class TrackingPanel : SuperScreen<IMainConstructBlock>
	{
		/// <summary>
		/// Chooses what LateUpdateWhenActive plots; each value leads to exactly one Plot method.
		/// </summary>
		public enum GraphMode
		{
			BearingAngularError,
			Range,
			VelocityVectorAngularError,
			Speed,
			PositionError,
			FuturePositionError
		}

		/// <summary>
		/// Localisation file for every label, tooltip and format string on this panel; each lookup
		/// also passes an English fallback.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Detection_TrackingPanel");
		/// <summary>
		/// Created by BuildGraph; LateUpdateWhenActive returns at once while it is null, so Build
		/// must run before any drawing happens.
		/// </summary>
		private ScreenSegmentGraph graph;
		/// <summary>
		/// Axis limits built up across one frame's ExpandLimits calls; they are zeroed at the start
		/// of every LateUpdateWhenActive so the first expansion treats them as unset.
		/// </summary>
		private float minX;
		private float maxX;
		private float minY;
		private float maxY;
		/// <summary>
		/// Written by the view toggles and read each frame to pick the plot; starts on bearing
		/// error.
		/// </summary>
		private GraphMode currentMode = GraphMode.BearingAngularError;

		public static TrackingPanel Instance { get; protected set; }

		/// <summary>
		/// Target entry picked by TrackIndex from the focus construct's restricted detections; it
		/// is looked up on every access, so a moved slider takes effect on the next read of any
		/// property built on it.
		/// </summary>
		public TargetTrackCollectionsAndDetections TrackCollectionsAndDetections => _focus.DetectionsRestricted.GetTrack(TrackIndex);

		/// <summary>
		/// Filtered track for the chosen target as kept by the filter set at MainframeIndex; null
		/// when the target entry or that filter set is missing.
		/// </summary>
		public Track FilterInfo => TrackCollectionsAndDetections?.GetFilterSet(MainframeIndex)?.GetTrack(TrackIndex);

		/// <summary>
		/// The tracked construct, or null when there is no entry or its construct is not an
		/// IMainConstructBlock.
		/// </summary>
		public IMainConstructBlock Target => TrackCollectionsAndDetections?.Construct as IMainConstructBlock;

		/// <summary>
		/// Prefers the mainframe that owns the target's filter set and otherwise looks up
		/// MainframeIndex in the focus construct's mainframe store, so a mainframe can still be
		/// named when no target is selected.
		/// </summary>
		public AIMainframe Mainframe
		{
			get
			{
				AIMainframe aIMainframe = null;
				if (TrackCollectionsAndDetections != null)
				{
					TrackCollection filterSet = TrackCollectionsAndDetections.GetFilterSet(MainframeIndex);
					aIMainframe = filterSet?.Mainframe;
				}
				return aIMainframe ?? _focus.iBlockTypeStorage.MainframeStore.GetWithMod(MainframeIndex);
			}
		}

		/// <summary>
		/// Bound by its name to a slider in BuildViewOptions; the value picks the entry in the
		/// restricted detections.
		/// </summary>
		[LocalIntSliderScraped(0u, "###Detection_TrackingPanel.Attribute_TrackIndex", "Track index {0}", "Cycle through the targets your construct is detecting", 0, 100, 1)]
		public VarIntClamp TrackIndex { get; set; } = new VarIntClamp(0, 0, 100, NoLimitMode.Off);

		/// <summary>
		/// Also bound by name in BuildViewOptions; it selects both the filter set and the mainframe
		/// store entry used as fallback.
		/// </summary>
		[LocalIntSliderScraped(1u, "###Detection_TrackingPanel.Attribute_MainframeIndex", "Mainframe index {0}", "View and edit data for this mainframe", 0, 19, 1)]
		public VarIntClamp MainframeIndex { get; set; } = new VarIntClamp(0, 0, 100, NoLimitMode.Off);

		/// <summary>
		/// Caps how many records each plot reads; with 50 here and a buffer whose CurrentRecord is
		/// 30, the plot uses 30 records.
		/// </summary>
		[LocalIntSliderScraped(2u, "###Detection_TrackingPanel.Attribute_ShowDetections", "Show {0} detections", "Maximum number of detections to graph simultaneously", 10, 200, 10)]
		public VarIntClamp MaxDetectionsToShow { get; set; } = new VarIntClamp(50, 10, 200, NoLimitMode.Off);

		/// <summary>
		/// Registers itself as Instance when constructed.
		/// </summary>
		public TrackingPanel(ConsoleWindow window, IMainConstructBlock focus)
			: base(window, focus)
		{
			Instance = this;
		}

		/// <summary>
		/// Creates the three groups of segments in this order: tracker options, graph, view
		/// options.
		/// </summary>
		public override void Build()
		{
			BuildTrackingOptions();
			BuildGraph();
			BuildViewOptions();
		}

		/// <summary>
		/// Builds two rows of mainframe controls: the first holds the mainframe name and the speed,
		/// bearing and range weighting sliders, the second the minimum detection points slider, the
		/// assignment mode label and the two assignment toggles. Every slider and toggle is hidden
		/// while Mainframe is null; the name display and the mode label stay visible.
		/// </summary>
		public void BuildTrackingOptions()
		{
			ScreenSegmentStandardHorizontal weightingSegment = CreateStandardHorizontalSegment();
			weightingSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Windows.ConsoleWindow.Style;
			weightingSegment.SpaceAbove = 10f;
			// Shows the no-mainframe text when Mainframe is null, so this display needs no
			// conditional hiding.
			weightingSegment.AddInterpretter(new StringDisplay(M.m<string>(() => (Mainframe != null) ? _locFile.Format("Display_Mainframe", "Mainframe <<{0}>>", Mainframe.IdSet.Name) : _locFile.Get("Return_NoMainframe", "No mainframe", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Display_Mainframe_Tip", "Change selected mainframe with the Mainframe index slider", returnWhenStringUnTranslatable: true), 200f)))).WrapText = false;
			// The subject lambda is evaluated again against the current Mainframe and yields null
			// without one, and the second lambda gives the TrackCollection property name the
			// slider edits.
			weightingSegment.AddInterpretter(Quick.SliderFromMiddleVariableSubject(M.m<TrackCollection>(() => (Mainframe != null) ? Mainframe.TrackCollection : null), (TrackCollection x) => "SpeedWeighting", null)).SetConditionalDisplayFunction(() => Mainframe != null);
			weightingSegment.AddInterpretter(Quick.SliderFromMiddleVariableSubject(M.m<TrackCollection>(() => (Mainframe != null) ? Mainframe.TrackCollection : null), (TrackCollection x) => "BearingWeighting", null)).SetConditionalDisplayFunction(() => Mainframe != null);
			weightingSegment.AddInterpretter(Quick.SliderFromMiddleVariableSubject(M.m<TrackCollection>(() => (Mainframe != null) ? Mainframe.TrackCollection : null), (TrackCollection x) => "RangeWeighting", null)).SetConditionalDisplayFunction(() => Mainframe != null);
			ScreenSegmentStandardHorizontal trackerSegment = CreateStandardHorizontalSegment();
			trackerSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Windows.ConsoleWindow.Style;
			trackerSegment.AddInterpretter(Quick.SliderFromMiddleVariableSubject(M.m<TrackCollection>(() => (Mainframe != null) ? Mainframe.TrackCollection : null), (TrackCollection x) => "MinimumDetectionPoints", null)).SetConditionalDisplayFunction(() => Mainframe != null);
			trackerSegment.AddInterpretter(new StringDisplay(M.m<string>(() => _locFile.Get("Display_TrackerMode", "Tracker assignment mode:", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Display_TrackerMode_Tip", "Determines how the mainframe allocates trackers. Regardless of setting, trackers will only be assigned to targets to which they have line-of-sight and a nonzero detection chance.", returnWhenStringUnTranslatable: true), 200f)))).WrapText = false;
			// The two mode toggles act as a pair of radio buttons: a click sets the mode, and each
			// one shows checked only when the mainframe's mode equals its own value. Their
			// delegates read Mainframe without a null check and depend on the conditional display
			// hiding them when there is no mainframe.
			trackerSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_TwoPerTarget", "Two per target", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Toggle_TwoPerTarget_Tip", "Assigns one bearing and one range-focused tracker to each target in descending order of priority (skipping targets no tracker can see), and repeats until all trackers have been assigned.", returnWhenStringUnTranslatable: true), 200f)), delegate
			{
				AIMainframe mainframe = Mainframe;
				mainframe.TrackerManagement.Mode.Us = TrackerAssignmentMode.TwoPerTarget;
			}, null, () => Mainframe.TrackerManagement.Mode.Us == TrackerAssignmentMode.TwoPerTarget)).SetConditionalDisplayFunction(() => Mainframe != null);
			trackerSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_PrimaryTarget", "Primary Target", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Toggle_PrimaryTarget_Tip", "Assigns all trackers to the highest-priority target they can see.", returnWhenStringUnTranslatable: true), 200f)), delegate
			{
				AIMainframe mainframe = Mainframe;
				mainframe.TrackerManagement.Mode.Us = TrackerAssignmentMode.PrimaryTarget;
			}, null, () => Mainframe.TrackerManagement.Mode.Us == TrackerAssignmentMode.PrimaryTarget)).SetConditionalDisplayFunction(() => Mainframe != null);
		}

		/// <summary>
		/// Adds three rows below the graph: graph mode toggles, the index and detection count
		/// sliders, and a text row with target and mainframe status and live position errors.
		/// </summary>
		public void BuildViewOptions()
		{
			ScreenSegmentStandardHorizontal graphModeSegment = CreateStandardHorizontalSegment();
			graphModeSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Windows.ConsoleWindow.Style;
			// Each mode toggle writes currentMode and is checked only for its own mode, so exactly
			// one shows selected; the graph switches on the next LateUpdateWhenActive.
			graphModeSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_BearingError", "Bearing error", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Toggle_BearingError_Tip", "View the error in degrees between the actual bearing of the target and what has been detected. You can also check how your mainframe's bearing filter is improving the accuracy.", returnWhenStringUnTranslatable: true), 200f)), delegate
			{
				currentMode = GraphMode.BearingAngularError;
			}, null, () => currentMode == GraphMode.BearingAngularError));
			graphModeSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_Range", "Range", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Toggle_Range_Tip", "View the range output from the detection components. You can also check how your mainframe's range filter is improving the accuracy.", returnWhenStringUnTranslatable: true), 200f)), delegate
			{
				currentMode = GraphMode.Range;
			}, null, () => currentMode == GraphMode.Range));
			graphModeSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_VelocityVectorError", "Velocity vector error", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Toggle_VelocityVectorError_Tip", "View the angular error in degrees between the mainframe's velocity filter direction of target movement and the actual direction of target movement", returnWhenStringUnTranslatable: true), 200f)), delegate
			{
				currentMode = GraphMode.VelocityVectorAngularError;
			}, null, () => currentMode == GraphMode.VelocityVectorAngularError));
			graphModeSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_Speed", "Speed", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Toggle_Speed_Tip", "View target speed as calculated by your mainframe's velocity filter and compare it to the target's true speed.", returnWhenStringUnTranslatable: true), 200f)), delegate
			{
				currentMode = GraphMode.Speed;
			}, null, () => currentMode == GraphMode.Speed));
			graphModeSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_PositionError", "Position error", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Toggle_PositionError_Tip", "See the error (in meters) of your position estimate. This is based on your bearing and range estimate.", returnWhenStringUnTranslatable: true), 200f)), delegate
			{
				currentMode = GraphMode.PositionError;
			}, null, () => currentMode == GraphMode.PositionError));
			graphModeSegment.AddInterpretter(new Toggle(M.m(_locFile.Get("Toggle_FuturePositionError", "Future position error", returnWhenStringUnTranslatable: true)), M.m(new ToolTip(_locFile.Get("Toggle_FuturePositionError_Tip", "See the error (in meters) of your position estimate 5 seconds in the future. This is based on your bearing and range estimate and how accurate they are over time.", returnWhenStringUnTranslatable: true), 200f)), delegate
			{
				currentMode = GraphMode.FuturePositionError;
			}, null, () => currentMode == GraphMode.FuturePositionError));
			ScreenSegmentStandardHorizontal indexSliderSegment = CreateStandardHorizontalSegment();
			indexSliderSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Windows.ConsoleWindow.Style;
			// Slider nubs bind to this panel's properties through the returned name, so renaming
			// one of these properties means changing the string as well.
			indexSliderSegment.AddInterpretter(Quick.SliderNubInt(this, (TrackingPanel x) => "TrackIndex", null));
			indexSliderSegment.AddInterpretter(Quick.SliderNubInt(this, (TrackingPanel x) => "MainframeIndex", null));
			indexSliderSegment.AddInterpretter(Quick.SliderNubInt(this, (TrackingPanel x) => "MaxDetectionsToShow", null));
			ScreenSegmentStandardHorizontal infoSegment = CreateStandardHorizontalSegment();
			infoSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Windows.ConsoleWindow.Style;
			infoSegment.SpaceBelow = 10f;
			infoSegment.SqueezeSides = true;
			// Chooses one of four messages from two tests: whether a live, undestroyed target
			// exists and whether a mainframe resolves.
			infoSegment.AddInterpretter(new StringDisplay(M.m<string>(delegate ()
			{
				if (Target != null && !Target.Destroyed)
				{
					return (!(Mainframe != null)) ? _locFile.Get("Return_NoMainframe", "No mainframe", returnWhenStringUnTranslatable: true) : _locFile.Format("Return_TrackingOf", "Tracking of {0} by {1}", Target.GetForce().Name, Mainframe.IdSet.Name);
				}
				return (!(Mainframe != null)) ? _locFile.Get("Return_ViewMainframeInformation", "No target. You need a target before you can view mainframe information.", returnWhenStringUnTranslatable: true) : _locFile.Format("Return_NoTarget", "No target. Mainframe {0}", Mainframe.IdSet.Name);
			}), M.m(new ToolTip(_locFile.Get("Tip_MainframeInformation", "Target and mainframe information", returnWhenStringUnTranslatable: true), 200f))));
			// Distance in metres between the target's true centre of mass and the track's current
			// estimated position; an empty string when the target or the track is missing, which
			// is also when the conditional display hides it.
			StringDisplay positionErrorDisplay = infoSegment.AddInterpretter(new StringDisplay(M.m<string>(delegate ()
			{
				Track filterInfo = FilterInfo;
				IMainConstructBlock target = Target;
				if (target == null || filterInfo == null)
				{
					return "";
				}
				Vector3 gCOM = target.PartPhysicsRestricted.TotalMassInterface.GCOM;
				Vector3 position = filterInfo.CurrentTrackPointPoint.Position;
				return _locFile.Format("Return_PositionEstimateError", "Instantaneous position estimate error : <<{0}m>>", Vector3.Distance(gCOM, position));
			}), M.m(new ToolTip(_locFile.Get("Return_PositionEstimateError_Tip", "Distance between estimated position and real position", returnWhenStringUnTranslatable: true), 200f))));
			positionErrorDisplay.Justify = TextAnchor.MiddleLeft;
			positionErrorDisplay.PrescribedMinWidth = new ScaledSizing(200f, Dimension.Width);
			positionErrorDisplay.SetConditionalDisplayFunction(() => Target != null && FilterInfo != null);
			// Moves both the true centre of mass and the estimate 5 seconds ahead at their current
			// velocities and measures the gap. For example, true (0,0,0) moving at (10,0,0)
			// reaches (50,0,0) and the estimate (2,0,0) at (9,0,0) reaches (47,0,0), so the
			// display shows 3 m.
			StringDisplay futurePositionErrorDisplay = infoSegment.AddInterpretter(new StringDisplay(M.m<string>(delegate ()
			{
				Track filterInfo = FilterInfo;
				IMainConstructBlock target = Target;
				if (target == null || filterInfo == null)
				{
					return "";
				}
				Vector3 gCOM = target.PartPhysicsRestricted.TotalMassInterface.GCOM;
				Vector3 position = filterInfo.CurrentTrackPointPoint.Position;
				Vector3 a = gCOM + target.PartPhysicsRestricted.iVelocities.VelocityVector * 5f;
				Vector3 b = position + filterInfo.CurrentTrackPointPoint.Velocity * 5f;
				return _locFile.Format("Return_PositionEstimateError5S", "Instantaneous position estimate error for 5s in the future : <<{0}m>>", Vector3.Distance(a, b));
			}), M.m(new ToolTip(_locFile.Get("Return_PositionEstimateError5S_Tip", "Distance between estimated position in 5s and real position in 5s assuming that the target velocity doesn't change", returnWhenStringUnTranslatable: true), 200f))));
			futurePositionErrorDisplay.Justify = TextAnchor.MiddleLeft;
			futurePositionErrorDisplay.PrescribedMinWidth = new ScaledSizing(300f, Dimension.Width);
			futurePositionErrorDisplay.SetConditionalDisplayFunction(() => Target != null && FilterInfo != null);
		}

		/// <summary>
		/// Creates the graph segment that sits between the two option groups, with space above and
		/// below.
		/// </summary>
		public void BuildGraph()
		{
			graph = CreateGraphSegment(new Vector2(0f, 1f), new Vector2(0f, 1f));
			graph.SpaceAbove = 10f;
			graph.SpaceBelow = 10f;
		}

		/// <summary>
		/// Redraws the graph on every active frame. It clears the key and resets the limits, sets
		/// the heading, units, key and tooltip for currentMode, runs the matching plot and then
		/// applies the limits that plot produced. With no selected target entry it shows an empty 0
		/// to 1 graph marked as having no target.
		/// </summary>
		public override void LateUpdateWhenActive()
		{
			base.LateUpdateWhenActive();
			if (graph == null)
			{
				return;
			}
			// Zeroed limits tell the first ExpandLimits call to start fresh rather than keep
			// growing the previous frame's range.
			minX = (maxX = (minY = (maxY = 0f)));
			// The key is rebuilt every frame because its entries depend on the mode.
			graph.Key.Clear();
			TargetTrackCollectionsAndDetections trackCollectionsAndDetections = TrackCollectionsAndDetections;
			if (trackCollectionsAndDetections != null)
			{
				graph.DisplayAxis = true;
				string text = "";
				// Each case sets the heading, the axis units (seconds on x), key entries coloured
				// like the plotted lines and the tooltip, then calls its Plot method, which widens
				// minX, maxX, minY and maxY.
				switch (currentMode)
				{
				case GraphMode.Range:
					text = _locFile.Get("Graph_TargetRange", "Target Range [m]", returnWhenStringUnTranslatable: true);
					graph.SetUnits(_locFile.Get("Unit_S", "s", returnWhenStringUnTranslatable: true), _locFile.Get("Unit_M", "m", returnWhenStringUnTranslatable: true));
					graph.Key.Add(Strings.ColorThisString(_locFile.Get("String_TrueRange", "True range", returnWhenStringUnTranslatable: true), Color.white));
					graph.Key.Add(Strings.ColorThisString(_locFile.Get("String_FilteredRange", "Filtered range", returnWhenStringUnTranslatable: true), Color.cyan));
					graph.ToolTip = _locFile.Get("Graph_TargetRange_Tip", "The crosses are actual instantaneous measurements of the range to the target (from your centre of mass to theirs). The thin white line is the true range and is shown purely for reference. The thicker cyan line is the <b>filtered range</b> and is the range that the AI uses for engaging the target.", returnWhenStringUnTranslatable: true);
					PlotRange(trackCollectionsAndDetections);
					break;
				case GraphMode.Speed:
					text = _locFile.Get("Graph_TargetSpeed", "Target Speed [m/s]", returnWhenStringUnTranslatable: true);
					graph.SetUnits(_locFile.Get("Unit_S", "s", returnWhenStringUnTranslatable: true), _locFile.Get("Unit_M/S", "m/s", returnWhenStringUnTranslatable: true));
					graph.Key.Add(Strings.ColorThisString(_locFile.Get("String_TrueSpeed", "True speed", returnWhenStringUnTranslatable: true), Color.white));
					graph.Key.Add(Strings.ColorThisString(_locFile.Get("String_FilteredSpeed", "Filtered speed", returnWhenStringUnTranslatable: true), Color.cyan));
					graph.ToolTip = _locFile.Get("1_ThinWhiteLineIs", "The thin white line is the true speed of the vehicle and is shown purely for reference. The thicker cyan line is the <b>filtered speed</b> and is the speed that the AI uses for engaging the target.", returnWhenStringUnTranslatable: true);
					PlotSpeed(trackCollectionsAndDetections);
					break;
				case GraphMode.BearingAngularError:
					text = _locFile.Format("Graph_BearingAngularError", "Bearing angular error [{0}]", "°");
					graph.SetUnits(_locFile.Get("Unit_S", "s", returnWhenStringUnTranslatable: true), "°");
					graph.Key.Add(Strings.ColorThisString(_locFile.Get("String_ErrorOfFilteredDirection", "Error of filtered direction", returnWhenStringUnTranslatable: true), Color.cyan));
					graph.ToolTip = _locFile.Get("Graph_BearingAngularError_Tip", "The crosses are the angular error in degrees between the measured direction to the target and the actual direction to the target. The cyan line is the angular error of the output of the tracking filter. Values approaching 0 degrees are obviously ideal.", returnWhenStringUnTranslatable: true);
					PlotBearingAngularError(trackCollectionsAndDetections);
					break;
				case GraphMode.PositionError:
					text = _locFile.Get("Graph_PositionError", "Position error [m]", returnWhenStringUnTranslatable: true);
					graph.SetUnits(_locFile.Get("Unit_S", "s", returnWhenStringUnTranslatable: true), _locFile.Get("Unit_M", "m", returnWhenStringUnTranslatable: true));
					graph.Key.Add(Strings.ColorThisString(_locFile.Get("String_ErrorOfFilteredPosition", "Error of filtered position", returnWhenStringUnTranslatable: true), Color.cyan));
					graph.ToolTip = _locFile.Get("Graph_PositionError_Tip", "The crosses are the error in meters of each individual detection once converted into an estimated target position. The thick cyan line is the filtered position estimation error. Values approaching 0 suggest good accuracy of bearing and range.", returnWhenStringUnTranslatable: true);
					PlotPositionError(trackCollectionsAndDetections);
					break;
				case GraphMode.FuturePositionError:
					text = _locFile.Get("Graph_PositionError5S", "Position error 5 seconds in the future based on current target velocity [m]", returnWhenStringUnTranslatable: true);
					graph.SetUnits(_locFile.Get("Unit_S", "s", returnWhenStringUnTranslatable: true), _locFile.Get("Unit_M", "m", returnWhenStringUnTranslatable: true));
					graph.Key.Add(Strings.ColorThisString(_locFile.Get("String_ErrorIn5s", "Error of predicted position in 5s", returnWhenStringUnTranslatable: true), Color.cyan));
					graph.ToolTip = _locFile.Get("Graph_PositionError5S_Tip", "The line shows the error in meters of the tracker once converted into an estimate of target position 5 seconds in the future. Values approach 0 suggest good accuracy of both measurements and an appropriate velocity estimation time in the mainframe.", returnWhenStringUnTranslatable: true);
					PlotFuturePositionError(trackCollectionsAndDetections);
					break;
				// This mode adds no key entry, since its single line needs no legend.
				case GraphMode.VelocityVectorAngularError:
					text = _locFile.Format("Graph_VelocityVectorAngularError", "Velocity vector angular error [{0}]", "°");
					graph.SetUnits(_locFile.Get("Unit_S", "s", returnWhenStringUnTranslatable: true), "°");
					graph.ToolTip = _locFile.Get("Graph_VelocityVectorAngularError_Tip", "The line shows the angular error in degrees between the filtered velocity vector of the target and the actual velocity vector of the target. Values approaching 0 degrees are obviously ideal.", returnWhenStringUnTranslatable: true);
					PlotVelocityVectorAngularError(trackCollectionsAndDetections);
					break;
				}
				// Applies the limits the Plot call produced; if the plot returned early they are
				// still 0 to 0.
				UpdateLimits();
				IMainConstructBlock target = Target;
				AIMainframe mainframe = Mainframe;
				if (target != null && mainframe != null)
				{
					// Counts the detection makers on the mainframe's node whose Them is this
					// target, and appends that count to the heading.
					int detectionMakerCount = mainframe.Node.DetectionMakers.Count((DetectionMaker tt) => tt.Them == target);
					text = string.Format(_locFile.Get("String_InstrumentsAttached", "{0}\n{1} instruments attached to this mainframe are providing detections for this target.", returnWhenStringUnTranslatable: true), text, detectionMakerCount);
					graph.TextForGraph = text;
				}
				if (Target != null)
				{
					// Turns the camera transform toward the target's safe position on every frame
					// the panel is active with a target.
					CameraManager.GetSingleton().TransformToMove.LookAt(Target.SafePosition);
				}
			}
			else
			{
				// The axis is hidden and the tooltip cleared so nothing from the last mode stays
				// on the empty graph.
				graph.DisplayAxis = false;
				graph.ToolTip = null;
				graph.TextForGraph = _locFile.Get("String_NoTarget", "No target", returnWhenStringUnTranslatable: true);
				// A fixed 0 to 1 range gives the empty graph a valid extent.
				minX = (minY = 0f);
				maxX = (maxY = 1f);
				UpdateLimits();
				FillBackground();
			}
		}

		/// <summary>
		/// Draws the filtered speed as a thick cyan line and the true speed as a thin white line,
		/// both taken from the filter history. The white line is drawn second so it sits on top.
		/// Returns without drawing when there is no filter track or the history is empty.
		/// </summary>
		private void PlotSpeed(TargetTrackCollectionsAndDetections trackCollectionsAndDetections)
		{
			Track filterInfo = FilterInfo;
			if (filterInfo == null)
			{
				return;
			}
			int count = Mathf.Min(filterInfo.History.CurrentRecord, MaxDetectionsToShow);
			if (count <= 0)
			{
				return;
			}
			float[] trueSpeeds = new float[count];
			float[] trueTimes = new float[count];
			Color[] trueColors = new Color[count];
			float[] trueWidths = new float[count];
			for (int i = 0; i < count; i++)
			{
				TrackPoint trackPoint = filterInfo.History.GetByOffsetFromCurrent(i);
				trueTimes[i] = trackPoint.Time;
				// The GT_ velocity gives the white reference line, while the estimated Velocity
				// below gives the cyan one; speed is the vector magnitude.
				trueSpeeds[i] = trackPoint.GT_Velocity.magnitude;
				trueColors[i] = Color.white;
				trueWidths[i] = 1f;
			}
			float[] filteredSpeeds = new float[count];
			float[] filteredTimes = new float[count];
			Color[] filteredColors = new Color[count];
			float[] filteredWidths = new float[count];
			for (int j = 0; j < count; j++)
			{
				TrackPoint trackPoint = filterInfo.History.GetByOffsetFromCurrent(j);
				filteredTimes[j] = trackPoint.Time;
				filteredSpeeds[j] = trackPoint.Velocity.magnitude;
				filteredColors[j] = Color.cyan;
				filteredWidths[j] = 3f;
			}
			// Both series widen the same limits so the two lines share one scale.
			ExpandLimits(trueTimes, ref minX, ref maxX);
			ExpandLimits(trueSpeeds, ref minY, ref maxY);
			ExpandLimits(filteredTimes, ref minX, ref maxX);
			ExpandLimits(filteredSpeeds, ref minY, ref maxY);
			// The background is filled before any line so it lies underneath them.
			FillBackground();
			graph.Line(filteredTimes, filteredSpeeds, filteredColors, filteredWidths);
			graph.Line(trueTimes, trueSpeeds, trueColors, trueWidths);
		}

		/// <summary>
		/// Combines three series. Measured ranges from the detection buffer become crosses in each
		/// detection's own colour and width. True ranges, computed from the true positions at those
		/// same detections, form a thin white line. The filtered range from the track history forms
		/// a thick cyan line. If the track is missing it returns before any limits are set or
		/// anything is drawn, so not even the crosses appear.
		/// </summary>
		private void PlotRange(TargetTrackCollectionsAndDetections trackCollectionsAndDetections)
		{
			// The detection buffer and the filter history are capped separately, so the series can
			// differ in length.
			int count = Mathf.Min(MaxDetectionsToShow, trackCollectionsAndDetections.DetectionBuffer.CurrentRecord);
			if (count <= 0)
			{
				return;
			}
			float[] measuredRanges = new float[count];
			float[] measuredTimes = new float[count];
			Color[] measuredColors = new Color[count];
			float[] measuredWidths = new float[count];
			for (int i = 0; i < count; i++)
			{
				DetectionPoint detection = trackCollectionsAndDetections.DetectionBuffer.GetByOffsetFromCurrent(i);
				measuredTimes[i] = detection.T_m;
				measuredRanges[i] = detection.R_usthem_m;
				measuredColors[i] = detection.Color;
				measuredWidths[i] = detection.Width;
			}
			float[] trueRanges = new float[count];
			float[] trueTimes = new float[count];
			Color[] trueColors = new Color[count];
			float[] trueWidths = new float[count];
			for (int j = 0; j < count; j++)
			{
				DetectionPoint detection = trackCollectionsAndDetections.DetectionBuffer.GetByOffsetFromCurrent(j);
				trueTimes[j] = detection.T_m;
				// True range is the distance from our position at detection time to the target's
				// true position at that moment.
				trueRanges[j] = (detection.GT_P_them_m - detection.P_us_m).magnitude;
				trueColors[j] = Color.white;
				trueWidths[j] = 1f;
			}
			Track filterInfo = FilterInfo;
			if (filterInfo == null)
			{
				return;
			}
			// Counts again against the filter history, which can hold a different number of
			// records than the detection buffer.
			count = Mathf.Min(filterInfo.History.CurrentRecord, MaxDetectionsToShow);
			float[] filteredRanges = new float[count];
			float[] filteredTimes = new float[count];
			Color[] filteredColors = new Color[count];
			float[] filteredWidths = new float[count];
			for (int k = 0; k < count; k++)
			{
				TrackPoint trackPoint = filterInfo.History.GetByOffsetFromCurrent(k);
				filteredTimes[k] = trackPoint.Time;
				filteredRanges[k] = trackPoint.Range;
				filteredColors[k] = Color.cyan;
				filteredWidths[k] = 3f;
			}
			ExpandLimits(measuredTimes, ref minX, ref maxX);
			ExpandLimits(trueTimes, ref minX, ref maxX);
			ExpandLimits(filteredTimes, ref minX, ref maxX);
			ExpandLimits(measuredRanges, ref minY, ref maxY);
			ExpandLimits(trueRanges, ref minY, ref maxY);
			ExpandLimits(filteredRanges, ref minY, ref maxY);
			FillBackground();
			// Drawing order puts the cyan filtered line lowest, the crosses above it and the white
			// true line on top.
			graph.Line(filteredTimes, filteredRanges, filteredColors, filteredWidths);
			graph.LineOfCrosses(measuredTimes, measuredRanges, measuredColors, measuredWidths);
			graph.Line(trueTimes, trueRanges, trueColors, trueWidths);
		}

		/// <summary>
		/// For each history point, plots as one cyan line the angle in degrees, from 0 to 180,
		/// between the filtered and the true velocity vectors.
		/// </summary>
		private void PlotVelocityVectorAngularError(TargetTrackCollectionsAndDetections trackCollectionsAndDetections)
		{
			Track filterInfo = FilterInfo;
			if (filterInfo == null)
			{
				return;
			}
			int count = Mathf.Min(filterInfo.History.CurrentRecord, MaxDetectionsToShow);
			if (count <= 0)
			{
				return;
			}
			float[] errors = new float[count];
			float[] times = new float[count];
			Color[] colors = new Color[count];
			float[] widths = new float[count];
			for (int i = 0; i < count; i++)
			{
				TrackPoint trackPoint = filterInfo.History.GetByOffsetFromCurrent(i);
				times[i] = trackPoint.Time;
				// Vector3.Angle returns 0 when either vector is close to zero length, so a
				// stationary target or a zero estimate shows no error.
				errors[i] = Vector3.Angle(trackPoint.Velocity, trackPoint.GT_Velocity);
				colors[i] = Color.cyan;
				widths[i] = 3f;
			}
			ExpandLimits(times, ref minX, ref maxX);
			ExpandLimits(errors, ref minY, ref maxY);
			FillBackground();
			graph.Line(times, errors, colors, widths);
		}

		/// <summary>
		/// For each history point, moves the estimated and the true positions 5 seconds ahead at
		/// their own velocities and plots the distance between them, the same measure as the live
		/// figure in the info row.
		/// </summary>
		private void PlotFuturePositionError(TargetTrackCollectionsAndDetections trackCollectionsAndDetections)
		{
			Track filterInfo = FilterInfo;
			if (filterInfo == null)
			{
				return;
			}
			int count = Mathf.Min(filterInfo.History.CurrentRecord, MaxDetectionsToShow);
			if (count <= 0)
			{
				return;
			}
			float[] errors = new float[count];
			float[] times = new float[count];
			Color[] colors = new Color[count];
			float[] widths = new float[count];
			for (int i = 0; i < count; i++)
			{
				TrackPoint trackPoint = filterInfo.History.GetByOffsetFromCurrent(i);
				times[i] = trackPoint.Time;
				// For example, an estimate of (100,0,0) at (20,0,0) reaches (200,0,0) and a truth
				// of (104,0,0) at (20,3,0) reaches (204,15,0), giving sqrt(16+225), about 15.5 m.
				errors[i] = Vector3.Distance(trackPoint.Position + trackPoint.Velocity * 5f, trackPoint.GT_Position + trackPoint.GT_Velocity * 5f);
				colors[i] = Color.cyan;
				widths[i] = 3f;
			}
			ExpandLimits(times, ref minX, ref maxX);
			ExpandLimits(errors, ref minY, ref maxY);
			FillBackground();
			graph.Line(times, errors, colors, widths);
		}

		/// <summary>
		/// Plots each detection's converted position against the target's true position as crosses,
		/// and the filtered position error from the track history as a cyan line; like PlotRange it
		/// draws nothing when the track is missing.
		/// </summary>
		private void PlotPositionError(TargetTrackCollectionsAndDetections trackCollectionsAndDetections)
		{
			int count = Mathf.Min(MaxDetectionsToShow, trackCollectionsAndDetections.DetectionBuffer.CurrentRecord);
			if (count <= 0)
			{
				return;
			}
			float[] measuredErrors = new float[count];
			float[] measuredTimes = new float[count];
			Color[] measuredColors = new Color[count];
			float[] measuredWidths = new float[count];
			for (int i = 0; i < count; i++)
			{
				DetectionPoint detection = trackCollectionsAndDetections.DetectionBuffer.GetByOffsetFromCurrent(i);
				measuredTimes[i] = detection.T_m;
				// P_them_m is the target position built from that detection's own measurement, so
				// each cross reflects a single reading before filtering.
				measuredErrors[i] = Vector3.Distance(detection.P_them_m, detection.GT_P_them_m);
				measuredColors[i] = detection.Color;
				measuredWidths[i] = detection.Width;
			}
			Track filterInfo = FilterInfo;
			if (filterInfo == null)
			{
				return;
			}
			count = Mathf.Min(filterInfo.History.CurrentRecord, MaxDetectionsToShow);
			float[] filteredErrors = new float[count];
			float[] filteredTimes = new float[count];
			Color[] filteredColors = new Color[count];
			float[] filteredWidths = new float[count];
			for (int j = 0; j < count; j++)
			{
				TrackPoint trackPoint = filterInfo.History.GetByOffsetFromCurrent(j);
				filteredTimes[j] = trackPoint.Time;
				filteredErrors[j] = Vector3.Distance(trackPoint.Position, trackPoint.GT_Position);
				filteredColors[j] = Color.cyan;
				filteredWidths[j] = 3f;
			}
			ExpandLimits(filteredTimes, ref minX, ref maxX);
			ExpandLimits(measuredTimes, ref minX, ref maxX);
			ExpandLimits(filteredErrors, ref minY, ref maxY);
			ExpandLimits(measuredErrors, ref minY, ref maxY);
			FillBackground();
			graph.Line(filteredTimes, filteredErrors, filteredColors, filteredWidths);
			graph.LineOfCrosses(measuredTimes, measuredErrors, measuredColors, measuredWidths);
		}

		/// <summary>
		/// The crosses are the angle between each detection's pointing vector and the true
		/// direction from us to the target. The cyan line measures the same angle for the filter's
		/// pointing vector, using our position as stored in each history point. Like the other
		/// detection-based plots, it draws nothing when the track is missing.
		/// </summary>
		private void PlotBearingAngularError(TargetTrackCollectionsAndDetections trackCollectionsAndDetections)
		{
			int count = Mathf.Min(MaxDetectionsToShow, trackCollectionsAndDetections.DetectionBuffer.CurrentRecord);
			if (count <= 0)
			{
				return;
			}
			float[] measuredErrors = new float[count];
			float[] measuredTimes = new float[count];
			Color[] measuredColors = new Color[count];
			float[] measuredWidths = new float[count];
			for (int i = 0; i < count; i++)
			{
				DetectionPoint detection = trackCollectionsAndDetections.DetectionBuffer.GetByOffsetFromCurrent(i);
				measuredTimes[i] = detection.T_m;
				measuredErrors[i] = Vector3.Angle(detection.PV_usthem_m, (detection.GT_P_them_m - detection.P_us_m).normalized);
				measuredColors[i] = detection.Color;
				measuredWidths[i] = detection.Width;
			}
			Track filterInfo = FilterInfo;
			if (filterInfo == null)
			{
				return;
			}
			count = Mathf.Min(filterInfo.History.CurrentRecord, MaxDetectionsToShow);
			float[] filteredErrors = new float[count];
			float[] filteredTimes = new float[count];
			Color[] filteredColors = new Color[count];
			float[] filteredWidths = new float[count];
			for (int j = 0; j < count; j++)
			{
				TrackPoint trackPoint = filterInfo.History.GetByOffsetFromCurrent(j);
				filteredTimes[j] = trackPoint.Time;
				filteredErrors[j] = Vector3.Angle(trackPoint.PointingVector, trackPoint.GT_Position - trackPoint.OurPosition);
				filteredColors[j] = Color.cyan;
				filteredWidths[j] = 3f;
			}
			ExpandLimits(measuredTimes, ref minX, ref maxX);
			ExpandLimits(filteredTimes, ref minX, ref maxX);
			ExpandLimits(measuredErrors, ref minY, ref maxY);
			ExpandLimits(filteredErrors, ref minY, ref maxY);
			FillBackground();
			graph.Line(filteredTimes, filteredErrors, filteredColors, filteredWidths);
			graph.LineOfCrosses(measuredTimes, measuredErrors, measuredColors, measuredWidths);
		}

		/// <summary>
		/// Pushes the built-up limits to the graph; LateUpdateWhenActive calls it once per frame
		/// after plotting.
		/// </summary>
		private void UpdateLimits()
		{
			graph.SetLimts(new Vector2(minX, maxX), new Vector2(minY, maxY));
		}

		/// <summary>
		/// Each Plot method calls this only once it has data, and before it draws its lines.
		/// </summary>
		private void FillBackground()
		{
			graph.FillBackground();
		}

		/// <summary>
		/// Widens [min, max] to take in every value, then rounds outward to a multiple of
		/// precision. A pair that is exactly 0 and 0 counts as unset and is swapped for large
		/// sentinels, so the first values set both bounds. For example, from unset with values
		/// 0.123 and 4.567 and a precision of 0.01, min becomes floor(12.3)*0.01 = 0.12 and max
		/// becomes ceil(456.7)*0.01 = 4.57.
		/// </summary>
		private static void ExpandLimits(float[] vals, ref float min, ref float max, float precision = 0.01f)
		{
			if (min == 0f && max == 0f)
			{
				min = 100000000f;
				max = -1000000000f;
			}
			foreach (float value in vals)
			{
				min = Mathf.Min(value, min);
				max = Mathf.Max(value, max);
			}
			min = Mathf.Floor(min / precision) * precision;
			max = Mathf.Ceil(max / precision) * precision;
		}

		private static void ShrinkMinExpandMax(float[] vals, ref float min, ref float max, float precision = 0.01f)
		{
			if (min == 0f && max == 0f)
			{
				min = -100000000f;
				max = -100000000f;
			}
			float valuesMin = 0f;
			float valuesMax = 0f;
			ExpandLimits(vals, ref valuesMin, ref valuesMax);
			min = Mathf.Max(valuesMin, min);
			max = Mathf.Max(valuesMax, max);
			min = Mathf.Floor(min / precision) * precision;
			max = Mathf.Ceil(max / precision) * precision;
		}
	}
}
