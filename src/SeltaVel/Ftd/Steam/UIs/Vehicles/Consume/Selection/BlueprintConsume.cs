/*
 * Lists the player's subscribed workshop items, requesting them on construction and again through
 * MakeRequest. Selecting an item opens an inspect window from the right stack and passes along
 * this list's Items, so an unsubscribe there refreshes this list.
 */
using SeltaVel.Ui.Displayer;
using Steamworks;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Selection
{
    public class BlueprintConsume : ListBase
    {
        public BlueprintConsume()
        {
            MakeRequest();
        }

        public override void SetSelection(SubscriptionInfo subscriptionInfo)
        {
            selectedSubscription = subscriptionInfo;

            new Inspect.ConsumeInspectUi(new Inspect.ConsumeInspectSubject(subscriptionInfo, Items)).ActivateGui(GuiActivateType.FromRightStack);
        }

        /// <summary>
        /// Nothing is refreshed when the list rises back out of the stack.
        /// </summary>
        public override void OnRisenOutOfStack() { }

        public override void MakeRequest()
        {
            Items.RequestSubscribedContent();
        }
    }
}
