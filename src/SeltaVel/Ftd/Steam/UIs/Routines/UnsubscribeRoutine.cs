/*
 * Unsubscribes the user from a workshop file through Steam remote storage and logs Steam's result
 * when the call completes. One CallResult is created in the constructor and reused, so each
 * unsubscribe rebinds it to the newest call.
 */
using Steamworks;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.Routines
{
    public class UnsubscribeRoutine
    {
        private CallResult<RemoteStorageUnsubscribePublishedFileResult_t> RemoteStorageUnsubscribePublishedFileResult;

        public UnsubscribeRoutine()
        {
            RemoteStorageUnsubscribePublishedFileResult = CallResult<RemoteStorageUnsubscribePublishedFileResult_t>.Create(OnRemoteStorageUnsubscribePublishedFileResult);
        }

        

        public void UnsubscribePublishedFile(PublishedFileId_t publishedFileId)
        {
            SteamAPICall_t handle = SteamRemoteStorage.UnsubscribePublishedFile(publishedFileId);
            // Binding the returned handle is what routes Steam's answer to the logging callback
            // below.
            RemoteStorageUnsubscribePublishedFileResult.Set(handle);
        }

        void OnRemoteStorageUnsubscribePublishedFileResult(RemoteStorageUnsubscribePublishedFileResult_t pCallback, bool bIOFailure)
        {
            Debug.Log("[" + RemoteStorageUnsubscribePublishedFileResult_t.k_iCallback + " - RemoteStorageUnsubscribePublishedFileResult] - " + pCallback.m_eResult + " -- " + pCallback.m_nPublishedFileId);
        }
    }
}
