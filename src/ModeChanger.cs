/*
 * Runs game-specific work at three hooks of ModeChangerBase when the game mode or scene changes.
 * DoPrior tears down the outgoing game: it closes UIs, destroys every remaining construct, clears
 * static registries, saves profile modules and resets camera effects. DoAwake rebuilds session
 * state such as fog of war, terrain assignment, the local team and faction colours, and DoStart
 * refreshes chat, constants and music. Each hook wraps its steps in BootProfiler sections opened
 * with Add, advanced with Next and closed with StopLast.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core.Constants;
using SeltaVel.Core.HandyFlags;
using SeltaVel.Core.Id;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Terrain;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.Darkening;
using UnityEngine;

public class ModeChanger : ModeChangerBase
{
	/// <summary>
	/// Created lazily on first access; the private constructor makes this the only way to obtain
	/// one.
	/// </summary>
	public static ModeChanger Instance
	{
		get
		{
			ModeChanger result;
			if ((result = _instance) == null)
			{
				result = (_instance = new ModeChanger());
			}
			return result;
		}
	}


	private ModeChanger()
	{
	}

	protected override void DoPrior()
	{
		BootProfiler.Add("Do prior");
		base.DoPrior();
		InstanceSpecification.i?.CustomCodeObject?.OnExit();
		GuiDisplayer.GetSingleton().CloseAllUis();
		GAME_STATE.MyTeam = ObjectId.NoLinkage;
		// A copied list is walked, so the loop is unaffected if destruction alters the live
		// collection; already destroyed constructs are skipped.
		foreach (MainConstruct mainConstruct in new System.Collections.Generic.List<MainConstruct>(StaticConstructablesManager.constructables))
		{
			if (!mainConstruct.Destroyed)
			{
				mainConstruct.DestroyCompletely(DestroyReason.Wiped, true);
			}
		}
		StaticPlayers.Reset();
		StaticResourceZoneHelper.ClearOnLoad();
		StaticConstructablesManager.ClearOnLoad();
		FFSelection.data = new FleetForceData();
		// Only profile modules whose specific type is Ftd or Stats are saved.
		ProfileManager.Instance.Save((IProfileModule t) =>  t.ModuleTypeSpecific == ModuleTypeSpecific.Ftd || t.ModuleTypeSpecific == ModuleTypeSpecific.Stats);
		// Skipped under unit testing, as terrain assignment is in DoAwake.
		if (!Get.IsUnitTesting)
		{
			CameraManager.GetSingleton().CamEffects.SetNoise(0f);
			CameraManager.GetSingleton().CamEffects.SetColorFading(0f);
		}
		GAME_STATE.MyTeam = ObjectId.NoLinkage;
		if (SteamWrapper.Initialized)
		{
			StatsLogger.StoreStats();
		}
		BootProfiler.StopLast();
	}

	protected override void DoAwake()
	{
		BootProfiler.Add("Do awake");
		HandyFlag.CareAboutTerrainHeight = true;
		BootProfiler.Next("base do awake");
		base.DoAwake();
		BootProfiler.Next("end scene change");
		PauseDarkeningGui.Instance.EndSceneChange();
		BootProfiler.Next("SetFowAfterGameChange");
		FoWManager.Instance.SetFowAfterGameChange();
		BootProfiler.Next("AssignExistingToMapBoardSections");
		if (!Get.IsUnitTesting)
		{
			TerrainJobHandler.Instance.terrainPool.AssignExistingToMapBoardSections();
		}
		BootProfiler.Next("GAMESTATE.MyTeam");
		// Offline, the team is the instance's first active player faction; online, it comes from
		// this client's multiplayer team data.
		if (SeltaVel.Core.Net.IsDisconnected)
		{
			GAME_STATE.MyTeam = InstanceSpecification.i.GetFirstActivePlayerFactionId(true);
		}
		else
		{
			GAME_STATE.MyTeam = MultiplayerManager.Instance.Players.GetMyClientData().TeamInfo.FactionId;
		}
		BootProfiler.Next("ResetFleetColorsAndArt");
		FactionSpecifications.i.Factions.ForEach(delegate(FactionSpecificationFaction t)
		{
			t.ResetFleetColorsAndArt();
		});
		BootProfiler.Next("UpdateFactionWithChanges");
		if (ProfileManager.Instance.ProfileValid())
		{
			ProfileManager.Instance.GetModule<MCustomisation_Ftd>().UpdateFactionWithChanges();
		}
		BootProfiler.Next("SetLevel");
		BootProfiler.StopLast();
	}

	protected override void DoStart()
	{
		BootProfiler.Add("Do start base");
		base.DoStart();
		ChatGUI.Instance.SceneChanged();
		BootProfiler.Next("RecalculateTheFinalSetOfAttributes");
		ConfigurableConstantsNow.Instance.RecalculateTheFinalSetOfAttributes();
		AdvMusicPlayer.GetSingleton().TriggerAgain("Scene change", 1f);
		BootProfiler.StopLast();
	}

	private static ModeChanger _instance = null;
}
