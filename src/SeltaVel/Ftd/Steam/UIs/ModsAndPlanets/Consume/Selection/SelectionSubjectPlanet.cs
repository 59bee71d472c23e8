/*
 * Selection subject for subscribed planets. Each instance builds its own
 * PlanetWorkshopSubscriptions retriever, lists every subscription it returns whoever made it, and
 * opens the planet consume window for a pick.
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
	public class SelectionSubjectPlanet : SelectionSubject
	{
		public override string AssetType
		{
			get
			{
				return "planets";
			}
		}

		public override bool MineOnly
		{
			get
			{
				return false;
			}
		}

		protected override void LaunchUi(ISubscription selected)
		{
			new SpecificPlanetConsumeUi(new SpecificPlanetConsumeSubject(selected, this.Retreiver)).ActivateGui(GuiActivateType.Stack);
		}

		public SelectionSubjectPlanet()
		{
			this.Retreiver = new PlanetWorkshopSubscriptions();
		}

		public override void BrowseForContent()
		{
			// Opens the workshop listing filtered by the planet tag; SelectionTab offers this
			// button only when MineOnly is false.
			OpenUrl.Open("https://steamcommunity.com/workshop/browse/?appid=YOUR_APP_ID&requiredtags[]=%23planet", false);
		}
	}
}
