/*
 * Draws a scrolling debug overlay of live engine statistics, rebuilt on every DisplayContent call:
 * terrain generation states, time and weather, planet file details, frame rate, fleet, force and
 * construct counts, projectile models, thread timing, force-pool counters, the global reference
 * frame and camera altitude. Each line is a localised string fetched by key from one file, with
 * the second argument supplying the English text and {n} placeholders filled from the object
 * array. Values are read from the engine singletons at draw time, so nothing is kept between
 * frames except the scroll position.
 */
using System.Linq;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Effects.Regulation;
using SeltaVel.Environments;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.Overlays;
using UnityEngine;
using static SeltaVel.Common.Forces.ForcePools;

public class Overlay : OverlayAbstract
{
	/// <summary>
	/// Loaded once by the static constructor, before any Overlay member is used, and shared by all
	/// instances.
	/// </summary>
	public static ILocFile _locFile;

	static Overlay()
	{
		_locFile = Loc.GetFile("Menu_MainMenu_Overlay");
	}

	protected override void DisplayContent()
	{
		// _scroll is fed back in on each call, so the scroll position survives between GUI passes;
		// this BeginScrollView is paired with the EndScrollView at the end.
		_scroll = GUILayout.BeginScrollView(_scroll, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Get("Label_TerrainGeneration", "Terrain Generation"), _s.STYLE_Header, new GUILayoutOption[0]);
		// The terrain array is counted four ways per draw; the processing figure counts both
		// Generating and HeightmapSet, so the three state counts need not sum to the total if
		// other states exist.
		GUILayout.Label(_locFile.Format("Label_Terrains", "{0} Terrains. {1} Idle, {2} Finished, {3} Processing.", new object[]
		{
			TerrainJobHandler.Instance.terrainPool.Terrains.Length,
			TerrainJobHandler.Instance.terrainPool.Terrains.Count((TerrainParent t) => t.State == TerrainParent.TerrainGenerationState.Idle),
			TerrainJobHandler.Instance.terrainPool.Terrains.Count((TerrainParent t) => t.State == TerrainParent.TerrainGenerationState.Finished),
			TerrainJobHandler.Instance.terrainPool.Terrains.Count((TerrainParent t) => t.State == TerrainParent.TerrainGenerationState.Generating || t.State == TerrainParent.TerrainGenerationState.HeightmapSet)
		}), _s.STYLE_Standard, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Format("Label_TimeHrs", "Time {0} hrs", new object[]
		{
			FtdEnvironmentManager.Instance.TimeOfDay
		}), _s.STYLE_Header, new GUILayoutOption[0]);
		// With no current weather, the line is left out rather than shown with an empty name.
		if (FtdEnvironmentManager.Instance.CurrentWeather != null)
		{
			GUILayout.Label(_locFile.Format("Label_Weather", "Weather {0}", new object[]
			{
				FtdEnvironmentManager.Instance.CurrentWeather.Name
			}), _s.STYLE_Header, new GUILayoutOption[0]);
		}
		GUILayout.Label(_locFile.Format("Label_GameTime", "Game Time {0}", new object[]
		{
			Conversions.FloatToTimeString(GameTimer.Instance.GameTime)
		}), _s.STYLE_Header, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Format("Label_PlanetName", "Planet name: {0} (file name <color=cyan>{1}</color> identifier <color=cyan>{2}</color> version <color=cyan>{3}</color>). Is built in: {4}.", new object[]
		{
			Planet.i.File.Header.Name,
			Planet.i.File.FileName,
			Planet.i.File.Header.PlanetIdentifier,
			Planet.i.File.Header.VersionIdentifier,
			PlanetLoader.PlanetIsBuiltIn
		}), _s.STYLE_Standard, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Get("Label_CurrentInstance", "Current Instance"), _s.STYLE_Header, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Format("Label_FrameRate", "Frame rate: {0} FPS", new object[]
		{
			Rounding.R1(ProcessorLoading.Instance.FrameRateNotPaused)
		}), _s.STYLE_Header, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Format("Label_Fleets", "Fleets: {0}", new object[]
		{
			FleetManager.Instance.fleets.Count
		}), _s.STYLE_Header, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Format("Label_Forces", "Forces: {0}", new object[]
		{
			ForceManager.Instance.forces.Count
		}), _s.STYLE_Header, new GUILayoutOption[0]);
		// Three counts: live constructables plus two MainConstruct counters.
		GUILayout.Label(_locFile.Format("Label_Constructions", "Constructions in play: {0} ({1} more constructs constructed vs garbage collected) ({2} collected)", new object[]
		{
			StaticConstructablesManager.constructables.Count,
			MainConstruct.CreatedVsCollected,
			MainConstruct.Collected
		}), _s.STYLE_Header, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Get("Label_AdvancedProjectiles", "Advanced Projectiles:"), _s.STYLE_Header, new GUILayoutOption[0]);
		// One phrase per shell model, joined by CommaSeparate; each states whether the model is
		// being made and how many of its shells are in play.
		GUILayout.Label(Strings.CommaSeparate(ShellModelMasterList.Instance.Shells, (ShellModelPartsAndMesh t) => _locFile.Format("Label_Shells", "{0}: {1} shells in play", new object[]
		{
			t.IsBeingMade ? _locFile.Get("String_IsBeingMade", "Is being made") : _locFile.Get("String_IsNotBeingMade", "Is not being made"),
			t.ShellsInPlay
		}), true), _s.STYLE_Standard, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Get("Label_Threading", "Threading"), _s.STYLE_Header, new GUILayoutOption[0]);
		// Timers are in seconds and are multiplied by 1000 before R0, so 0.0123 s becomes 12.3 and
		// is shown as milliseconds.
		GUILayout.Label(_locFile.Format("Label_MainThreadCallBackTime", "{0} ms of thread time, {1} ms of main thread wait time, {2} ms of main thread call back time and {3} ms of wasted time", new object[]
		{
			Rounding.R0((float)ManagedThread.SecondsInThread * 1000f),
			Rounding.R0((float)ManagedThread.SecondsInMainThreadWaiting * 1000f),
			Rounding.R0((float)Callbacks.SecondsInCallbacks * 1000f),
			Rounding.R0((float)ManagedThread.SecondsWastedElsewhere * 1000f)
		}), _s.STYLE_Standard, new GUILayoutOption[0]);
		// Counters come from three pools in ForcePools, reachable through the static using
		// directive.
		GUILayout.Label(_locFile.Format("Label_ForcePoolingSpecialsMade", "Force pooling specials made {0} (COM) {1} (HULL) {2} (GLOBAL)", new object[]
		{
			ComForcePool.SpecialsMade,
			MainHullLocal.SpecialsMade,
			Global.SpecialsMade
		}), _s.STYLE_Standard, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Format("Label_GlobalFrame", "Global frame of reference is at {0}", new object[]
		{
			PlanetList.MainFrame.Coords.UniversalPosition.ToString()
		}), _s.STYLE_Standard, new GUILayoutOption[0]);
		GUILayout.Label(_locFile.Format("Label_CameraAltitude", "Camera is at an altitude of {0}m", new object[]
		{
			Rounding.R0(Get.CamData.Position.y)
		}), _s.STYLE_Standard, new GUILayoutOption[0]);
		GUILayout.EndScrollView();
	}

	private Vector2 _scroll;
}
