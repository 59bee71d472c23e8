/*
 * Makes a knowledge segment runnable by filling in its three delegates. FnToStart launches the
 * content, FnTrueWhenEnded reports whether the player has left it, and FnTrueWhenCompleted reports
 * whether it was finished. Subclasses implement Build and call one protected helper per content
 * kind. Each helper returns false when it cannot wire the segment. KnowledgeProgression calls
 * FnToStart and then polls the other two delegates every late update. Designer and mission
 * segments first switch to the planet file passed to the constructor.
 */
using System;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Ftd.LearningMaterial.Tutorials;
using SeltaVel.Ftd.Modes;
using SeltaVel.Ftd.Modes.Changing;
using SeltaVel.Ftd.Modes.MainMenu.Ui;
using SeltaVel.Ftd.Modes.Missions.UI.New;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Types.BuildGuides;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
	public abstract class KnowledgeGuideBuilderBase
	{
		/// <summary>
		/// This is the planet file that designer and mission segments run on. EnsureNeter compares
		/// its header against the active planet's header.
		/// </summary>
		private readonly PlanetFile _neter;

		public abstract void Build(IKnowledgeGuideBuild guide);

		protected KnowledgeGuideBuilderBase(PlanetFile neter)
		{
			_neter = neter;
		}

		/// <summary>
		/// This helper always succeeds and ignores startCode. Each start creates a new T and begins
		/// a tutorial mode change. The segment reads NotDone while the game is still in tutorial
		/// mode or while any mode change is in progress.
		/// </summary>
		protected bool BuildMeASegmentForTutorialScene<T>(KnowledgeSegment segment, bool infResource = true)
			where T : TutorialFramework, new()
		{
			segment.FnToStart = delegate
			{
				ModeChanger.Instance.InitiateChangeSequence(new TutorialChangeSequence(new T(), infResource, segment.Guid));
			};
			segment.FnTrueWhenEnded = delegate
			{
				if (GAME_STATE.GetGameType() == enumGameType.tutorial || ModeChanger.Instance.IsChanging)
				{
					return DoneStrength.NotDone;
				}
				return DoneStrength.Done;
			};
			segment.FnTrueWhenCompleted = (() => TutorialViewer.i != null && TutorialViewer.i.IsCompleted());
			return true;
		}

		private void EnsureNeter()
		{
			// A reload happens only when the planet identifier or the version identifier differs;
			// a match on both keeps the current planet. A reload loads everything before handing
			// the planet to PlanetLoader.
			if (Planet.i.File.Header.PlanetIdentifier != _neter.Header.PlanetIdentifier || Planet.i.File.Header.VersionIdentifier != _neter.Header.VersionIdentifier)
			{
				Planet thisPlanet = _neter.LoadPlanetWithHeader();
				thisPlanet.Load(ThingsToLoad.All);
				PlanetLoader.UseThisPlanet(thisPlanet, true);
			}
		}

		protected bool BuildMeASegmentForBuildGuide(KnowledgeSegment segment, string name)
		{
			// If the lookup fails, the delegates stay unset, a warning is logged and false is
			// returned.
			BuildGuideDefinition guide = Configured.i.BuildGuides.Find(name, out bool result);
			if (result)
			{
				// All three delegates capture gui, but only FnToStart assigns it, so the ended and
				// completed checks rely on start having run first. Each start replaces gui with a
				// new GuideUi: Fresh primes it and any other code marks it NotInUse.
				GuideUi gui = null;
				segment.FnToStart = delegate(SegmentStartCode startCode)
				{
					gui = new GuideUi(guide);
					if (startCode == SegmentStartCode.Fresh)
					{
						gui.CurrentKnowledgeGuideState = KnowledgeGuideState.Primed;
					}
					else
					{
						gui.CurrentKnowledgeGuideState = KnowledgeGuideState.NotInUse;
					}
					gui.ActivateGui(GuiActivateType.AddToStory);
				};
				segment.FnTrueWhenEnded = delegate
				{
					// The segment has ended once the guide is neither active nor stacked. Tired is
					// reported separately from Done, so KnowledgeProgression skips the quit prompt
					// for it.
					if (!gui.MenuActiveOrInStack)
					{
						if (gui.CurrentKnowledgeGuideState == KnowledgeGuideState.Tired)
						{
							return DoneStrength.Tired;
						}
						return DoneStrength.Done;
					}
					return DoneStrength.NotDone;
				};
				segment.FnTrueWhenCompleted = (() => gui.CurrentKnowledgeGuideState == KnowledgeGuideState.Done);
			}
			else
			{
				AdvLogger.LogWarning("Did not find build guide of name " + name);
			}
			return result;
		}

		protected bool BuildMeASegmentForManualPage(KnowledgeSegment segment, Guid guidOfPage)
		{
			HelpPageDefinition definition;
			// Unlike the build guide, subject and ui are created once here and reused by every
			// start. Here only AlreadyDone gives NotInUse. A missing page returns false without a
			// log.
			if (Configured.i.HelpPages.Find(guidOfPage, out definition))
			{
				ManTabSubject subject = new ManTabSubject
				{
					CurrentKnowledgeGuideState = KnowledgeGuideState.Primed
				};
				FullscreenManualUi ui = new FullscreenManualUi(subject);
				subject.PageSelected(definition);
				segment.FnToStart = delegate(SegmentStartCode startCode)
				{
					if (startCode == SegmentStartCode.AlreadyDone)
					{
						subject.CurrentKnowledgeGuideState = KnowledgeGuideState.NotInUse;
					}
					else
					{
						subject.CurrentKnowledgeGuideState = KnowledgeGuideState.Primed;
					}
					ui.ActivateGui(GuiActivateType.AddToStory);
				};
				segment.FnTrueWhenEnded = delegate
				{
					if (!ui.MenuActive)
					{
						if (subject.CurrentKnowledgeGuideState == KnowledgeGuideState.Tired)
						{
							return DoneStrength.Tired;
						}
						return DoneStrength.Done;
					}
					return DoneStrength.NotDone;
				};
				segment.FnTrueWhenCompleted = delegate
				{
					if (subject.CurrentKnowledgeGuideState == KnowledgeGuideState.Done)
					{
						return true;
					}
					return false;
				};
				return true;
			}
			return false;
		}

		protected bool BuildMeASegmentForDesigner(KnowledgeSegment segment, Core.Id.ObjectId designerId)
		{
			// The designer is looked up on whichever planet is active at build time, before
			// EnsureNeter runs at start.
			var designer = Planet.i.Designers.GetInstance(designerId);
			if(designer != null)
			{
				var stub = new KnowledgeGuideStub();
				segment.FnToStart = (startCode) =>
				{
					stub.KnowledgeGuideStatus = KnowledgeGuideState.Primed;
					EnsureNeter();
					ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest()
					{
						DesignerId = designer.Header.Id,
						KnowledgeStub = stub
					});
				};
				segment.FnTrueWhenEnded = () =>
				{
					// The segment has ended only after a return to the main menu game type, with
					// no mode change running and MainMenuUi showing.
					if(GAME_STATE.GetGameType() != enumGameType.mainmenu || ModeChanger.Instance.IsChanging || !IsMainMenuActive())
					{
						return DoneStrength.NotDone;
					}
					return DoneStrength.Done;
				};
				segment.FnTrueWhenCompleted = (() => stub.KnowledgeGuideStatus == KnowledgeGuideState.Done);
			}
			return designer != null;
		}

		protected bool BuildMeASegmentForStoryMission(KnowledgeSegment segment, Core.Id.ObjectId missionId)
		{
			var mission = Planet.i.Missions.GetInstance(missionId);
			if(mission != null)
			{
				segment.FnToStart = (startCode) =>
				{
					EnsureNeter();
					new MissionUi(new Mission(mission.Header.Id, MissionInMind.Continue)).ActivateGui(GuiActivateType.AddToStory);
				};
				segment.FnTrueWhenEnded = () =>
				{
					if(GAME_STATE.GetGameType() != enumGameType.mainmenu || ModeChanger.Instance.IsChanging || !IsMainMenuActive())
					{
						return DoneStrength.NotDone;
					}
					return DoneStrength.Done;
				};
				// Completion comes from the planet's persistent record for the mission, not from
				// any UI state.
				segment.FnTrueWhenCompleted = () => Planet.i.InstancePersistenceStorage.GetPeristentInfo(mission.Header.Id, InstanceType.Mission).PriorPerformance.Completed;
			}
			return mission != null;
		}

		protected bool BuildMeASegmentForExternalLink(KnowledgeSegment segment, string url)
		{
			// This helper always returns true. The stub and ui are made once and shared by every
			// start.
			var stub = new CompletionStub();
			var ui = new CompletionUi(stub);

			segment.FnToStart = (startCode) =>
			{
				// Fresh primes the stub and AlreadyDone marks it NotInUse; any other code keeps
				// its previous state. The URL is opened again on every start.
				if(startCode == SegmentStartCode.Fresh)
				{
					stub.CurrentState = KnowledgeGuideState.Primed;

				}
				else if(startCode == SegmentStartCode.AlreadyDone)
				{
					stub.CurrentState = KnowledgeGuideState.NotInUse;
				}
				OpenUrl.Open(url, false);
				ui.ActivateGui(GuiActivateType.AddToStory);
			};
			segment.FnTrueWhenCompleted = () => stub.CurrentState == KnowledgeGuideState.Done;
			segment.FnTrueWhenEnded = () =>
			{
				if(!ui.MenuActive)
				{
					if(stub.CurrentState == KnowledgeGuideState.Tired)
					{
						return DoneStrength.Tired;
					}
					return DoneStrength.Done;
				}
				return DoneStrength.NotDone;
			};
			return true;
		}

		private bool IsMainMenuActive()
		{
			return GuiDisplayer.GetSingleton().IsTypeShowing(typeof(MainMenuUi));
		}
	}
}
