/*
 * Holds one workshop subscription with the shared item list and its own download and unsubscribe
 * routines, and exposes the actions that the inspect tab's buttons call. The tab reads
 * DownloadRoutine's state on every refresh to decide which buttons to show, so the actions here
 * drive what the screen shows.
 */
using SeltaVel.Ftd.Steam.UIs.Routines;
using SeltaVel.Ftd.Steam.UIs.Routines.Blueprints;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Inspect
{
    public class ConsumeInspectSubject
    {
        public SubscriptionInfo Subscription { get; }
        public RetrieveItemsRoutine Items { get; }
        public UnsubscribeRoutine UnsubscribeRoutine { get; private set; }
        public BlueprintDownloadRoutine DownloadRoutine { get; private set; } = new BlueprintDownloadRoutine();

        public ConsumeInspectSubject(SubscriptionInfo subscription, RetrieveItemsRoutine items)
        {
            Subscription = subscription;
            Items = items;
        }
    


        public void Download()
        {
            DownloadRoutine.UGCDownload(Subscription.SteamInfo.m_hFile);
        }
        public void ViewOnWorkshop()
        {
            Core.UnityCallbacks.OpenUrl.Open(Subscription.WebAddress);
        }
        public void Unsubscribe()
        {
            // A new routine is created for each unsubscribe and kept in the property.
            UnsubscribeRoutine = new UnsubscribeRoutine();
            UnsubscribeRoutine.UnsubscribePublishedFile(Subscription.SteamInfo.m_nPublishedFileId);
            // Items is the same RetrieveItemsRoutine that the selection list holds, so this
            // refresh request goes to the list screen's data.
            Items.RequestSubscribedContent();
        }

        public void CancelDownload()
        {         
            // The current routine is released before it is replaced.
            DownloadRoutine.FinishedWith();
            // It is replaced rather than reset, so every tab lambda that reads DownloadRoutine
            // picks up the new instance the next time it runs.
            DownloadRoutine = new BlueprintDownloadRoutine();
        }
    }
}
