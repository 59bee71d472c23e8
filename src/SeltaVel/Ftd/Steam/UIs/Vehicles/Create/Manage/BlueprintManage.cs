/*
 * Shows a list of published workshop content and opens a management screen for a selected entry.
 * The list is requested on construction and again whenever this screen rises out of the stack, so
 * it is refreshed after the stacked ManageUi closes.
 */
using SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Manage.Specific;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Selection;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Manage
{
    public class BlueprintManage : ListBase
    {
        public BlueprintManage()
        {
            MakeRequest();
        }

        public override void SetSelection(SubscriptionInfo subscriptionInfo)
        {
            selectedSubscription = subscriptionInfo;
            new ManageUi(new Specific.Manage(subscriptionInfo)).ActivateGui(GuiActivateType.Stack);
        }

        public override void OnRisenOutOfStack()
        {
            MakeRequest();
        }

        public override void MakeRequest()
        {
            Items.RequestPublishedContent(1);
        }
    }
}
