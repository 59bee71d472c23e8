/*
 * Selection subject for subscribed mods. It lists every subscription the retriever returns, not
 * only the player's own, and opens the mod consume window for a pick.
 */
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection.Specific;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage;
using SeltaVel.Ftd.Steam.UIs.Routines.PlanetsAndMods;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection
{
	public class SelectionSubjectMod : SelectionSubject
	{
		public override bool MineOnly
		{
			get
			{
				return false;
			}
		}

		public override string AssetType
		{
			get
			{
				return "mods";
			}
		}

		protected override void LaunchUi(ISubscription selected)
		{
			// The consume subject receives this subject's retriever, so an unsubscribe there
			// refreshes this same list.
			new SpecificModConsumeUi(new SpecificModConsumeSubject(selected, this.Retreiver)).ActivateGui(GuiActivateType.Stack);
		}

		public SelectionSubjectMod()
		{
			this.Retreiver = new ModWorkshopSubscriptions();
		}

		public override void BrowseForContent()
		{
			OpenUrl.Open("https://steamcommunity.com/workshop/browse/?appid=YOUR_APP_ID&requiredtags[]=%23mod", false);
		}
	}
}
