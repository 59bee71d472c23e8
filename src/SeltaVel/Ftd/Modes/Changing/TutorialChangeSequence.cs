/*
 * Enters a tutorial driven by a TutorialFramework. The constructor stamps the segment guid on the
 * framework and calls LogStart. Before the change the game type becomes tutorial and the state
 * file is deleted. On awake a TutorialViewer is created, a default instance is set up and
 * configured, and the framework is attached and started. At start the build complexity is set to
 * Technical and music stops.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.LearningMaterial.Tutorials;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.PlayerProfiles;
using SeltaVel.Game;
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Changing
{
	public class TutorialChangeSequence : ModeChangeSequence
	{
		private readonly TutorialFramework _framework;
		private readonly bool _infResource;

		public TutorialChangeSequence(TutorialFramework framework, bool infResource, Guid segmentGuid)
		{
			this._framework = framework;
			// The segment guid is set before LogStart so that call already sees it.
			_framework.SegmentGuid = segmentGuid; 
			_framework.LogStart();

			this._infResource = infResource;
		}

		public override void PriorToChange()
		{
			GAME_STATE.SetGameType(enumGameType.tutorial);
			GAME_STATE.DeleteGameStateFile();
		}

		public override void AwakeFromChange()
		{
			GameObject Go = new GameObject();
			TutorialViewer tutorialViewer = Go.AddComponent<TutorialViewer>();

			CoordFrameController.Instance.SetMainFrameUniverseCoords(Planet.i.File.Header.GetDefaultWorldPosition());
			Planet.i.SetupADefaultInstance();

			// Automatic detection accuracy is forced to zero and locked against change, and the
			// relationship matrix, detection lines and paths are hidden.
			GameConfigAttribute gcs = Ftd.Planets.Instances.InstanceSpecification.i.GameConfiguration.GetAttribute<AutomaticDetectionAccuracyAttribute>();
			gcs.Modified = true;
			gcs.AllowModification = false;
			gcs.Value = 0.0f;
			Ftd.Planets.Instances.InstanceSpecification.i.Header.CommonSettings.DisplayRelationshipMatrix = false;
			CommonUiThings.DisplayingDetectionLines = false;
			CommonUiThings.DisplayingPaths = false;
			
			if (_infResource)
			{
				ResourceManager.SetResourcesInfinite(Ftd.Planets.Instances.InstanceSpecification.i.GetFirstActivePlayerFactionId());
			}

			// The framework must be on the viewer before the two calls below, which reach it
			// through the viewer's Framework property.
			tutorialViewer.Framework = _framework;

			tutorialViewer.Framework.BanOperationsAndFlagCommensurateUis();
			tutorialViewer.Framework.InitialiseTutorial();
		}

		public override void StartFromChange()
		{
			ProfileManager.Instance.GetModule<MBuild_Ftd>().DisplayedComplexity = Complexity.Technical;
			AdvMusicPlayer.GetSingleton().StopMusic();
		}
	}
}
