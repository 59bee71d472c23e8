/*
 * Gives blueprint upload routines shared Steam cloud helpers for writing bytes to a cloud file,
 * sharing it and recording the outcome. ShareFile sets NowSharing to Working, and the share
 * callback later sets it to Done or Failed, which subclass coroutines poll each step. Failed
 * records an error message and plays a failure sound, while subclasses write NowPublishing and set
 * Done.
 */
using SeltaVel.Core.UiSounds;
using Steamworks;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.Routines.Blueprints
{
    public class BaseBlueprintRoutine
    {
        /// <summary>
        /// One CallResult serves every share, so only one share can be awaited at a time and
        /// routines share their files one after another.
        /// </summary>
        private CallResult<RemoteStorageFileShareResult_t> RemoteStorageFileShareResult;

        public BaseBlueprintRoutine()
        {
            RemoteStorageFileShareResult = new CallResult<RemoteStorageFileShareResult_t>(OnRemoteStorageFileShareResult);
        }

        public bool Done { get; set; }

        public bool Error = false;
        public string FailureMode = "";

        protected ActionProgress NowSharing { get; private set; }

        public ActionProgress NowPublishing { get; protected set; }

        protected void Failed(string why)
        {
            Error = true;
            FailureMode = why;
            GUISoundManager.GetSingleton().PlayFailure();
        }

        /// <summary>
        /// Releases the share callback; call it once the routine is no longer needed.
        /// </summary>
        public virtual void FinishedWith()
        {
            RemoteStorageFileShareResult.Dispose();
        }

        #region RemoteStorage
        protected void ShareFile(string cloudFileName)
        {
            SteamAPICall_t ourCall = SteamRemoteStorage.FileShare(cloudFileName);
            RemoteStorageFileShareResult.Set(ourCall);
            NowSharing = ActionProgress.Working;
        }

        /// <summary>
        /// Returns Steam's write result and plays a matching success or failure sound; the whole
        /// array is written, so a null array throws.
        /// </summary>
        protected bool Write(string cloudFileName, byte[] data)
        {
            if(SteamRemoteStorage.FileWrite(cloudFileName, data, data.Length))
            {
                GUISoundManager.GetSingleton().PlaySuccess();
                return true;
            }
            GUISoundManager.GetSingleton().PlayFailure();
            return false;
        }

        #region Events
        private void OnRemoteStorageFileShareResult(RemoteStorageFileShareResult_t pCallback, bool bIOFailure)
        {
            Debug.Log("[" + RemoteStorageFileShareResult_t.k_iCallback + " - RemoteStorageFileShareResult] - " + pCallback.m_eResult + " -- " + pCallback.m_hFile);

            if (pCallback.m_eResult == EResult.k_EResultOK)
                NowSharing = ActionProgress.Done;
            else
                NowSharing = ActionProgress.Failed;
        }
        #endregion
        #endregion
    }
}
