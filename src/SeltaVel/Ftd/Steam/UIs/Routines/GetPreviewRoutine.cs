/*
 * Downloads workshop preview images from Steam and hands them to callers as Unity textures. One
 * Outputs per UGC handle is kept in Requests, so each handle is downloaded at most once per
 * routine. UGCDownloadPreview starts the download and binds the Steam call to that Outputs'
 * CallResult. When Steam dispatches the result, the Outputs reads the whole file, decodes it into
 * a texture and invokes the callback it was built with. FinishedWith disposes every CallResult and
 * destroys any loaded texture.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.Routines
{
    public class GetPreviewRoutine
    {
        /// <summary>
        /// Holds the state of one download: the pending call result, the callback given by the
        /// first requester, and the decoded image once it arrives.
        /// </summary>
        public class Outputs
        {
            public CallResult<RemoteStorageDownloadUGCResult_t> RemoteStorageDownloadUGCResultPreview { get; }

            public Action<UnityEngine.Texture2D> Callback;
            public UnityEngine.Texture2D Image;

            public Outputs(Action<Texture2D> onFound)
            {
                Callback = onFound;
                RemoteStorageDownloadUGCResultPreview = CallResult<RemoteStorageDownloadUGCResult_t>.Create(OnRemoteStorageDownloadUGCResultPreview);
            }

            void OnRemoteStorageDownloadUGCResultPreview(RemoteStorageDownloadUGCResult_t pCallback, bool bIOFailure)
            {
                Debug.Log("[" + RemoteStorageDownloadUGCResult_t.k_iCallback + " - RemoteStorageDownloadUGCResult] - " + pCallback.m_eResult + " -- " + pCallback.m_hFile + " -- " + pCallback.m_nAppID + " -- " + pCallback.m_nSizeInBytes + " -- " + pCallback.m_pchFileName + " -- " + pCallback.m_ulSteamIDOwner);
                // An I/O failure or any result other than OK returns here without calling
                // Callback, so the requester is never answered and Image stays null.
                if (bIOFailure || pCallback.m_eResult != EResult.k_EResultOK)
                    return;
                UGCReadPreview(pCallback.m_hFile, pCallback.m_nSizeInBytes);
            }

            void UGCReadPreview(UGCHandle_t fileHandle, int size)
            {
                byte[] bytes = new byte[size];
                // Reads the whole file in one call starting at offset 0, and the close action ends
                // the handle's read after it.
                SteamRemoteStorage.UGCRead(fileHandle, bytes, size, 0, EUGCReadAction.k_EUGCRead_Close);
                Debug.Log("UGCRead " + fileHandle);
                // The 4x4 size only gives a starting texture; LoadImage replaces its size and
                // pixels with those decoded from the downloaded bytes.
                Image = new Texture2D(4, 4);
                Image.LoadImage(bytes);

                Callback(Image);
            }

            public void FinishedWith()
            {
                RemoteStorageDownloadUGCResultPreview.Dispose();
                if (Image!=null)
                {
                    UnityEngine.Object.Destroy(Image);
                }
            }
        }

        Dictionary<UGCHandle_t, Outputs> Requests = new Dictionary<UGCHandle_t, Outputs> ();

        public void UGCDownloadPreview(UGCHandle_t UGChandle, Action<Texture2D> onFound)
        {
            Outputs output;

            // A known handle is never downloaded twice. If its image is already decoded, the new
            // caller gets it at once; otherwise the new onFound is not stored, and only the first
            // caller's callback fires when the download ends.
            if (Requests.TryGetValue (UGChandle, out output))
            {                
                if (output.Image!=null)
                {
                    onFound(output.Image);
                }
            }
            else
            {
                Outputs newOutput = new Outputs(onFound);
                Requests.Add(UGChandle, newOutput);

                // The returned call handle must be bound with Set, or Steam's result never reaches
                // this Outputs.
                SteamAPICall_t ugcDownloadAPI = SteamRemoteStorage.UGCDownload(UGChandle, 0);
                newOutput.RemoteStorageDownloadUGCResultPreview.Set(ugcDownloadAPI);
            }
        }

        public void FinishedWith()
        {
            foreach (KeyValuePair<UGCHandle_t, Outputs> output in Requests)
            {
                output.Value.FinishedWith();
            }
        }
    }
}
