/*
 * Runs Steam UGC queries over this app's items: the user's subscribed list, the user's published
 * list, or the first page of items ranked by trend. Results are collected as SubscriptionInfo
 * entries. Each Request method sets RequestState to finding, builds a query that matches any tag
 * and returns long descriptions, sends it, and binds the call to the single CallResult created in
 * the constructor. OnUGCQueryCompleted copies each returned row, looks up each creator's name and
 * releases the query handle. Only then does it set RequestState to found, which is what Completed
 * reports.
 */
using Steamworks;

namespace SeltaVel.Ftd.Steam.UIs.Routines
{
    public class RetrieveItemsRoutine
    {
        public enum enumSubState
        {
            idle, finding, found, error

        }

        public RetrieveItemsRoutine()
        {
            SteamUGCQueryCompleted = CallResult<SteamUGCQueryCompleted_t>.Create(OnUGCQueryCompleted);
        }

        private CallResult<SteamUGCQueryCompleted_t> SteamUGCQueryCompleted;

        /// <summary>
        /// Starts idle, becomes finding when a request is sent, and becomes found once its result
        /// has been copied into subscribedDetails.
        /// </summary>
        public enumSubState RequestState = enumSubState.idle;

        public void FinishedWith()
        {
            SteamUGCQueryCompleted.Dispose();
        }      

        public bool Completed
        {
            get { return RequestState == enumSubState.found; }
        }

        /// <summary>
        /// Rebuilt on each completed query with one entry per returned row; a row Steam fails to
        /// return leaves a null entry.
        /// </summary>
        public SubscriptionInfo[] subscribedDetails;
        /// <summary>
        /// Total matches across all pages, which can exceed the row count of the single page held
        /// in subscribedDetails.
        /// </summary>
        public int subscribedTotalRecords;

        public void RequestSubscribedContent(int page = 1)
        {
            

            // Pages start at 1; zero or negative values are raised to 1 before the cast to uint,
            // which would otherwise turn a negative page into a huge number.
            if (page<1)
            {
                page = 1;
            }
            RequestState = enumSubState.finding;
            // Both app id arguments are the running app, so only this game's items are listed,
            // ordered newest subscription first.
            UGCQueryHandle_t handle = SteamUGC.CreateQueryUserUGCRequest(SteamUser.GetSteamID().GetAccountID(), EUserUGCList.k_EUserUGCList_Subscribed, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items,  EUserUGCListSortOrder.k_EUserUGCListSortOrder_SubscriptionDateDesc, SteamUtils.GetAppID(), SteamUtils.GetAppID(), (uint)page);
            SteamUGC.SetMatchAnyTag(handle, true);
            SteamUGC.SetReturnLongDescription(handle, true);
            SteamAPICall_t handleAPI = SteamUGC.SendQueryUGCRequest(handle);
            SteamUGCQueryCompleted.Set(handleAPI);
        }

        public void RequestPopularContent()
        {

            RequestState = enumSubState.finding;
            // Always asks for page 1; the popular list takes no page argument.
            UGCQueryHandle_t handle = SteamUGC.CreateQueryAllUGCRequest(EUGCQuery.k_EUGCQuery_RankedByTrend, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items, SteamUtils.GetAppID(), SteamUtils.GetAppID(), 1);
            SteamUGC.SetMatchAnyTag(handle, true);
            SteamUGC.SetReturnLongDescription(handle, true);
            SteamAPICall_t handleAPI = SteamUGC.SendQueryUGCRequest(handle);
            SteamUGCQueryCompleted.Set(handleAPI);
        }

        public void RequestPublishedContent(int page)
        {

            if (page < 1)
            {
                page = 1;
            }

            RequestState = enumSubState.finding;

            // Same query shape as RequestSubscribedContent, but over the items the user has
            // published.
            UGCQueryHandle_t handle = SteamUGC.CreateQueryUserUGCRequest(SteamUser.GetSteamID().GetAccountID(), EUserUGCList.k_EUserUGCList_Published, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items, EUserUGCListSortOrder.k_EUserUGCListSortOrder_SubscriptionDateDesc, SteamUtils.GetAppID(), SteamUtils.GetAppID(), (uint)page);
            SteamUGC.SetMatchAnyTag(handle, true);
            SteamUGC.SetReturnLongDescription(handle, true);
            SteamAPICall_t handleAPI = SteamUGC.SendQueryUGCRequest(handle);
            SteamUGCQueryCompleted.Set(handleAPI);
        }

        /// <summary>
        /// Per instance, but name lookups go through RetrieveUser's static cache, which every
        /// instance shares.
        /// </summary>
        RetrieveUser _user = new RetrieveUser();



        void OnUGCQueryCompleted(SteamUGCQueryCompleted_t queryResult, bool bIOFailure)
        {
            UGCQueryHandle_t handle = queryResult.m_handle;


            int resultCount = (int)queryResult.m_unNumResultsReturned;
            SteamUGCDetails_t details = new SteamUGCDetails_t();
            // The array is replaced before rows are read, but RequestState becomes found only
            // after the loop, so callers that wait for Completed see it filled.
            subscribedDetails = new SubscriptionInfo[resultCount];

            for (int i = 0; i < resultCount; i++)
            {
                bool ret = SteamUGC.GetQueryUGCResult(handle, (uint)i, out details);
                if (ret)
                {

                    subscribedDetails[i] = new SubscriptionInfo(details);
                    subscribedDetails[i].CreatorName = _user.GetName(details.m_ulSteamIDOwner);

                }
            }

            // Released only after every row is read, because GetQueryUGCResult needs the handle to
            // still be valid.
            SteamUGC.ReleaseQueryUGCRequest(handle);

            subscribedTotalRecords = (int)queryResult.m_unTotalMatchingResults;

            RequestState = enumSubState.found;
        }
    }
}
