/*
 * Mod selection for the manage tab. It lists only the player's own uploads and opens the manage
 * window, so each pick must be a WorkshopModUpload for the cast to succeed.
 */
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection
{
	public class SelectionSubjectModEdit : SelectionSubjectMod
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
			new ManageModUi(new ManageModSubject((WorkshopModUpload)selected)).ActivateGui(GuiActivateType.Stack);
		}
	}
}
