/*
 * Keeps static main-menu options, a queued mission id and a knowledge guide stub, and clears both
 * whenever the scene changes.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public static class MainMenuSpecialOptions
	{
		public static ObjectId MissionId;
		public static KnowledgeGuideStub KnowledgeStub;
		public static bool IsAMissionQueued
		{
			get
			{
				// NoLinkage marks that no mission is queued.
				return MainMenuSpecialOptions.MissionId != ObjectId.NoLinkage;
			}
		}
		static MainMenuSpecialOptions()
		{
			MainMenuSpecialOptions.MissionId = ObjectId.NoLinkage;
			MainMenuSpecialOptions.KnowledgeStub = null;
			// The static constructor hooks up the reset handler the first time the class is used.
			GameEvents.SceneChange.RegWithEvent(new System.Action(MainMenuSpecialOptions.ClearSpecialOptions), true);
		}
		private static void ClearSpecialOptions()
		{
			MainMenuSpecialOptions.MissionId = ObjectId.NoLinkage;
			MainMenuSpecialOptions.KnowledgeStub = null;
		}
	}
}
