/*
 * Builds the list of the user's subscribed workshop items of one workshop type, chosen by the
 * subclass through Type. Refresh runs at most once per three seconds. It fetches the subscribed
 * file ids, sizes Subscriptions to match and sends one details request per valid id. Each
 * OnUGCDetailsRequestCallback counts itself, drops items of other types, unsubscribes items Steam
 * reports as missing, and puts a new T into the slot whose index holds its id. Subscriptions
 * therefore fills in asynchronously, keeping null slots for skipped or pending items.
 */
using System;
using Steamworks;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Core;

namespace SeltaVel.Ftd.Steam.UIs.Routines.PlanetsAndMods
{
    public abstract class RetriveListBase<T, TFileChecker> : IRetriever
        where T : SeltaVel.Core.UserInterfaces.BaseUpload<TFileChecker>, SeltaVel.Core.UserInterfaces.ISubscription, new()
        where TFileChecker : SeltaVel.Core.UserInterfaces.IFileChecker, new()
    {

        private SeltaVel.Core.Widgets.RealTime _refreshTime;
        /// <summary>
        /// _callbacksMade counts every details callback, including ones later skipped by type or as
        /// missing, and StillBusy compares it with the subscription count.
        /// </summary>
        private int _totalNumberOfSubscriptions, _callbacksMade;
        private PublishedFileId_t[] _subscriptionFileIds;
        /// <summary>
        /// One CallResult per subscription index; slots for invalid ids stay null because no
        /// request is sent for them.
        /// </summary>
        private CallResult<SteamUGCRequestUGCDetailsResult_t>[] UGCDetailsRequest;
        private RetrieveUser _user;

        protected abstract enumWorkshopType Type { get; }

        public bool StillBusy
        {
            get
            {
                return _callbacksMade < _totalNumberOfSubscriptions;
            }
        }


        public SeltaVel.Core.UserInterfaces.ISubscription[] Subscriptions { get; private set; } = new T[0];

        public void Refresh()
        {
            // Calls within three seconds of the last refresh do nothing and leave the previous
            // Subscriptions in place.
            if (_refreshTime.Since > 3)
            {
                _refreshTime.Now();


                _totalNumberOfSubscriptions = (int)SteamUGC.GetNumSubscribedItems();
                _callbacksMade = 0;
                // The id array is sized from the count Steam returned just before, and that same
                // count caps how many ids GetSubscribedItems writes.
                _subscriptionFileIds = new PublishedFileId_t[_totalNumberOfSubscriptions];
                SteamUGC.GetSubscribedItems(_subscriptionFileIds, (uint)_totalNumberOfSubscriptions);

                // A fresh array of nulls replaces the old list at once, so readers see only null
                // entries until callbacks fill them.
                Subscriptions = new T[_totalNumberOfSubscriptions];

                UGCDetailsRequest = new CallResult<SteamUGCRequestUGCDetailsResult_t>[_totalNumberOfSubscriptions];
                for (int i = 0; i < _totalNumberOfSubscriptions; i++)
                {
                    // An invalid id sends no request, so its slot stays null and no callback
                    // arrives for it.
                    if (_subscriptionFileIds[i] != PublishedFileId_t.Invalid)
                    {
                        SteamAPICall_t ugcDetailsRequestAPI = SteamUGC.RequestUGCDetails(_subscriptionFileIds[i], 0);
                        UGCDetailsRequest[i] = new CallResult<SteamUGCRequestUGCDetailsResult_t>(OnUGCDetailsRequestCallback);
                        UGCDetailsRequest[i].Set(ugcDetailsRequestAPI);
                    }
                }
            }
        }

        public void OnUGCDetailsRequestCallback(SteamUGCRequestUGCDetailsResult_t pCallback, bool bIOFailure)
        {
            _callbacksMade++;

            // Items of another workshop type still count toward _callbacksMade, but their slots
            // stay null.
            if (WorkshopTags.IdentifyWorkshopType(pCallback) != Type) return;


            // A file Steam can no longer find is unsubscribed instead of listed, and its slot
            // stays null.
            if (pCallback.m_details.m_eResult == EResult.k_EResultFileNotFound)
            {      
                SteamUGC.UnsubscribeItem(pCallback.m_details.m_nPublishedFileId);
                return;
            }


            // The callback carries only the file id, so the slot is found by matching it against
            // the ids filled in Refresh; for example, a result for the id at index 2 fills
            // Subscriptions[2].
            for (int i = 0; i < _totalNumberOfSubscriptions; i++)
            {
                if (_subscriptionFileIds[i] == pCallback.m_details.m_nPublishedFileId)
                {
                    // Mine is true when the owner's Steam ID equals the signed-in user's. Author
                    // comes from RetrieveUser and can show its placeholder text until the persona
                    // name arrives.
                    T newSubscription = new T
                    {
                        Title = pCallback.m_details.m_rgchTitle,
                        Description = pCallback.m_details.m_rgchDescription,
                        Mine = (pCallback.m_details.m_ulSteamIDOwner.Equals(SteamUser.GetSteamID().m_SteamID)),
                        Author = _user.GetName(pCallback.m_details.m_ulSteamIDOwner)
                    };
                    newSubscription.SetTags(pCallback.m_details.m_rgchTags);
                    newSubscription.SetPublishedFileId(pCallback.m_details.m_nPublishedFileId);
                    newSubscription.GetInstallInfo();
                    newSubscription.SteamInfo = pCallback.m_details;

                    UnityEngine.Debug.Log("Found a home for " + pCallback.m_details.m_rgchTitle);

                    Subscriptions[i] = newSubscription;
                    return;
                }
            }
            // Reached only when no slot holds this file id; the item is then left out of
            // Subscriptions.
            UnityEngine.Debug.Log("Did not find a home for " + pCallback.m_details.m_rgchTitle);
        }


    }
}
