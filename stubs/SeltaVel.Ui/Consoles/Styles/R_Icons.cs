// Replacement for the framework's R_Icons, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.ResourceAccess;

namespace SeltaVel.Ui.Consoles.Styles
{
	/// <summary>The icons of the console GUIs.</summary>
	public static class R_Icons
	{
		public static TexLoader MenuReturnToMainMenu = new TexLoader("Icons/MenuReturnToMainMenu");
		public static TexLoader MenuResume = new TexLoader("Icons/MenuResume");
		public static TexLoader MenuOptions = new TexLoader("Icons/MenuOptions");
		public static TexLoader MenuOpenManual = new TexLoader("Icons/MenuOpenManual");
		public static TexLoader MenuSaveVehicle = new TexLoader("Icons/MenuSaveVehicle");
		public static TexLoader MenuMissionSetup = new TexLoader("Icons/MenuMissionSetup");
		public static TexLoader MenuLoadVehicle = new TexLoader("Icons/MenuLoadVehicle");
		public static TexLoader MenuStartDesigner = new TexLoader("Icons/MenuStartDesigner");
		public static TexLoader MenuOpenBuildGuide = new TexLoader("Icons/MenuOpenBuildGuide");
		public static TexLoader MenuLoadCampaign = new TexLoader("Icons/MenuLoadCampaign");
		public static TexLoader Warning = new TexLoader("Icons/Warning");
		public static TexLoader Error = new TexLoader("Icons/Error");
		public static TexLoader MenuWorkshopVehicles = new TexLoader("Icons/MenuWorkshopVehicles");
		public static TexLoader MenuWorkshopPlanets = new TexLoader("Icons/MenuWorkshopPlanets");
		public static TexLoader MenuWorkshopMods = new TexLoader("Icons/MenuWorkshopMods");
		public static TexLoader MenuRestart = new TexLoader("Icons/MenuRestart");
		public static TexLoader MenuLearnToPlay = new TexLoader("Icons/MenuLearnToPlay");
		public static TexLoader MenuLeaderboards = new TexLoader("Icons/MenuLeaderboards");
		public static TexLoader MenuDestroyAllVehicles = new TexLoader("Icons/MenuDestroyAllVehicles");
		public static TexLoader RightArrow = new TexLoader("Icons/RightArrow");
		public static TexLoader MenuWorkshopBrowse = new TexLoader("Icons/MenuWorkshopBrowse");
		public static TexLoader MenuVideo = new TexLoader("Icons/MenuVideo");
		public static TexLoader MenuSaveCampaign = new TexLoader("Icons/MenuSaveCampaign");
		public static TexLoader MenuSaveAdventure = new TexLoader("Icons/MenuSaveAdventure");
		public static TexLoader MenuReleaseNotes = new TexLoader("Icons/MenuReleaseNotes");
		public static TexLoader MenuNewCampaign = new TexLoader("Icons/MenuNewCampaign");
		public static TexLoader MenuNewAdventure = new TexLoader("Icons/MenuNewAdventure");
		public static TexLoader MenuLoadAdventure = new TexLoader("Icons/MenuLoadAdventure");
		public static TexLoader MenuLauncher = new TexLoader("Icons/MenuLauncher");
		public static TexLoader MenuJoinMultiplayer = new TexLoader("Icons/MenuJoinMultiplayer");
		public static TexLoader MenuHostMultiplayer = new TexLoader("Icons/MenuHostMultiplayer");
		public static TexLoader MenuDestroyEnemyVehicles = new TexLoader("Icons/MenuDestroyEnemyVehicles");
		public static TexLoader MenuCustomBattle = new TexLoader("Icons/MenuCustomBattle");
		public static TexLoader MenuCredits = new TexLoader("Icons/MenuCredits");
		public static TexLoader MenuCreatePlanets = new TexLoader("Icons/MenuCreatePlanets");
		public static TexLoader MenuCreateMods = new TexLoader("Icons/MenuCreateMods");
		public static TexLoader MenuChangeProfile = new TexLoader("Icons/MenuChangeProfile");
		public static TexLoader MenuBugs = new TexLoader("Icons/MenuBugs");
		public static TexLoader LeftArrow = new TexLoader("Icons/LeftArrow");
		public static TexLoader InfoSign = new TexLoader("Icons/InfoSign");
		public static TexLoader GreenTick = new TexLoader("Icons/GreenTick");
		public static TexLoader ArrowDown = new TexLoader("Icons/ArrowDown");
		public static TexLoader Analytics = new TexLoader("Icons/Analytics");
	}
}
