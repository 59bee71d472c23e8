/*
 * Downloads a Steam user-generated blueprint file and turns it into a BlueprintFileModel.
 * UGCDownload starts the request and sets State to Working; when Steam's callback fires, the bytes
 * are read in one call and handed to SteamWorkshopSaver.GetSubmission, whose status decides
 * FileIsReady or FileIsBroken. Callers poll State and the two flags, can show progress through
 * GetPercentageDownloaded while waiting, and call FinishedWith to release the callback.
 */
using System;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Consume;
using Steamworks;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.Routines.Blueprints
{
    public class BlueprintDownloadRoutine
    {
        private CallResult<RemoteStorageDownloadUGCResult_t> RemoteStorageDownloadUGCResult;
        /// <summary>
        /// Kept from UGCDownload so that GetPercentageDownloaded can query progress for the same
        /// file.
        /// </summary>
        private UGCHandle_t handleToCloudFile;

        public BlueprintDownloadRoutine()
        {
            RemoteStorageDownloadUGCResult = new CallResult<RemoteStorageDownloadUGCResult_t>(OnRemoteStorageDownloadUGCResult);
        }

        public ActionProgress State = ActionProgress.Idle;
        public SteamWorkshopSaver.Status ReturnType { get; private set; }
        public BlueprintFileModel FileModel { get; private set; }
        public bool FileIsBroken { get; private set; }
        public bool FileIsReady { get; private set; }

        public void UGCDownload(UGCHandle_t UGChandle)
        {
            handleToCloudFile = UGChandle;
            State = ActionProgress.Working;
            // The result arrives later through the CallResult, not from this call.
            SteamAPICall_t ourCall = SteamRemoteStorage.UGCDownload(UGChandle, 0);
            RemoteStorageDownloadUGCResult.Set(ourCall);
        }

        public void FinishedWith()
        {
            RemoteStorageDownloadUGCResult.Dispose();
        }

        public float GetPercentageDownloaded()
        {
            int downloaded;
            int expected;

            bool status = SteamRemoteStorage.GetUGCDownloadProgress(handleToCloudFile, out downloaded, out expected);

            // Gives a fraction from 0 to 1, not a percentage: 512 of 2048 bytes returns 0.25. When
            // Steam reports no progress for the handle, the result is 0.
            return status ? ((float)downloaded / (float)expected) : 0;
        }

        #region EventHandling
        /// <summary>
        /// Marks Done before reading, so State is Done even when the data turns out broken; check
        /// FileIsReady or FileIsBroken to tell outcomes apart. A failed download sets neither.
        /// </summary>
        private void OnRemoteStorageDownloadUGCResult(RemoteStorageDownloadUGCResult_t pCallback, bool bIOFailure)
        {
            State = ActionProgress.Done;

            Debug.Log("[" + RemoteStorageDownloadUGCResult_t.k_iCallback + " - RemoteStorageDownloadUGCResult] - " + pCallback.m_eResult + " -- " + pCallback.m_hFile + " -- " + pCallback.m_nAppID + " -- " + pCallback.m_nSizeInBytes + " -- " + pCallback.m_pchFileName + " -- " + pCallback.m_ulSteamIDOwner);

            if (bIOFailure || pCallback.m_eResult != EResult.k_EResultOK)
                return;

            byte[] loadedData = UGCRead(pCallback.m_hFile, pCallback.m_nSizeInBytes);

            BlueprintFileModel outmodel;
            SteamWorkshopSaver.Status ret = SteamWorkshopSaver.GetSubmission(loadedData, pCallback.m_pchFileName, out outmodel);

            FileModel = outmodel;

            // ReturnType and FileModel are set before the switch for whatever status GetSubmission
            // returns, including the broken ones, so callers can read the exact reason.
            ReturnType = ret;

            switch (ret)
            {
                case SteamWorkshopSaver.Status.OldFileLoaded:
                    FileIsReady = true;
                    break;
                case SteamWorkshopSaver.Status.NewFileLoaded:
                    FileIsReady = true;
                    break;
                // CouldNotSave leaves both flags false, just as a failed download does.
                case SteamWorkshopSaver.Status.CouldNotSave:
                    break;
                case SteamWorkshopSaver.Status.TooOldToLoad:
                    FileIsBroken = true;
                    break;
                case SteamWorkshopSaver.Status.NewFileBroken:
                    FileIsBroken = true;
                    break;
                default:
                    // Any other status throws from inside the Steam callback.
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
        #region UGCHandling

        private byte[] UGCRead(UGCHandle_t fileHandle, int size)
        {
            // The buffer matches the size Steam reported for the download; reading with the close
            // action also closes the file handle after this single read.
            byte[] buffer = new byte[size];
            SteamRemoteStorage.UGCRead(fileHandle, buffer, size, 0, EUGCReadAction.k_EUGCRead_Close);

            Debug.Log("UGCRead " + fileHandle);

            return buffer;
        }
        #endregion
    }
}
