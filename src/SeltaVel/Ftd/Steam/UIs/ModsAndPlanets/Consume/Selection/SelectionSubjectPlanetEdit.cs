/*
 * Planet selection for the manage tab. MineOnly true narrows the list to the player's own uploads,
 * and a pick opens the manage window after a cast to WorkshopPlanetUpload.
 */
using SeltaVel.Core.UserInterfaces;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection
{
	public class SelectionSubjectPlanetEdit : SelectionSubjectPlanet
	{
		public override bool MineOnly
		{
			get
			{
				return true;
			}
		}

		protected override void LaunchUi(ISubscription selected)
		{
			new ManagePlanetUi(new ManagePlanetSubject((WorkshopPlanetUpload)selected)).ActivateGui(GuiActivateType.Stack);
		}
	}
}
