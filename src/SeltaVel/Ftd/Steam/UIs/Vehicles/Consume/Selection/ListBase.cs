/*
 * Shared state for a workshop list screen: the item query routine, the current selection and a
 * preview downloader. Subclasses decide which query to run and how selection works. MouseOver
 * starts or reuses a preview download and stores the texture on the subscription once it arrives.
 */
using Steamworks;
using SeltaVel.Ftd.Steam.UIs.Routines;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Selection
{
    public abstract class ListBase
    {
        public  RetrieveItemsRoutine Items = new RetrieveItemsRoutine();
        public  SubscriptionInfo selectedSubscription = null;

        public abstract void SetSelection(SubscriptionInfo subscriptionInfo);

        public GetPreviewRoutine _preview = new GetPreviewRoutine();

        public void MouseOver(SubscriptionInfo subscription)
        {
            // The texture is set on the subscription only when Steam finishes, so tooltips built
            // after that point show the image.
            _preview.UGCDownloadPreview(subscription.SteamInfo.m_hPreviewFile, (tex) =>
            subscription.Texture = tex
            );
        }

        public void FinishedWith()
        {
            // Disposes the preview call results and destroys their textures, so call it when the
            // list closes.
            _preview.FinishedWith();
        }

        public abstract void OnRisenOutOfStack();

        public abstract void MakeRequest();
    }
}
