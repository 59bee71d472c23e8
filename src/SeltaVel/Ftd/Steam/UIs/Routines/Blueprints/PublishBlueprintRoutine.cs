/*
 * Publishes a new blueprint to the Steam Workshop as a coroutine. It writes and shares the preview
 * image, then writes and shares the blueprint data, and then publishes an item that names both
 * cloud files. Each stage polls a progress value once per yield, and the first failure records a
 * localised message through Failed and ends the routine. On a successful publish, the callback
 * opens the item's community page, marks publishing Done and subscribes the user to the new item,
 * so Done becomes true only after the publish result arrives.
 */
using System.Collections;
using System.Collections.Generic;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Steamworks;
using UnityEngine;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New.Specific;

namespace SeltaVel.Ftd.Steam.UIs.Routines.Blueprints
{
    using System.Runtime.CompilerServices;

    public class PublishBlueprintRoutine:BaseBlueprintRoutine
    {
        #region Variables

        public static ILocFile _locFile = Loc.GetFile("Modding_Routines_PublishBlueprintRoutine");

        #region Steam Callbacks
        /// <summary>
        /// Publish and subscribe each have their own callback, separate from the base class's share
        /// callback.
        /// </summary>
        CallResult<RemoteStoragePublishFileResult_t> RemoteStoragePublishFileResult;
        CallResult<RemoteStorageSubscribePublishedFileResult_t> RemoteStorageSubscribePublishedFileResult;
        #endregion
        #endregion

        #region Constructor / Destructor
        public PublishBlueprintRoutine()
        {
            RemoteStoragePublishFileResult = new CallResult<RemoteStoragePublishFileResult_t>(OnRemoteStoragePublishFileResult);
            RemoteStorageSubscribePublishedFileResult = new CallResult<RemoteStorageSubscribePublishedFileResult_t>(OnRemoteStorageSubscribePublishedFileResult);
        }

        public override void FinishedWith()
        {
            RemoteStoragePublishFileResult.Dispose();
            RemoteStorageSubscribePublishedFileResult.Dispose();
        }
        #endregion
        #region InternalInterface

        #region Publish Blueprint

        /// <summary>
        /// Stepped by a coroutine runner, so each yield return null waits one step while Steam
        /// works. The preview and the blueprint must both be written and shared before
        /// PublishWorkshopFile, which refers to them by cloud file name.
        /// </summary>
        public IEnumerator Publish(WorkshopSubmission submission)
        {
            if(!Write(submission.PreviewFileName, submission.GetImageAsBytes()))
            {
                Failed(_locFile.Get("String_WritePreviewImage", "Failed to write the preview image to the cloud"));
                yield break;
            }

            ShareFile(submission.PreviewFileName);

            // Done moves on, Working keeps waiting, and any other value counts as a failed share.
            while(true)
            {
                if (NowSharing == ActionProgress.Done)
                    break;
                if(NowSharing != ActionProgress.Working)
                {
                    Failed(_locFile.Get("String_SharePreviewFile", "Failed to share the preview file"));
                    yield break;
                }
                yield return null;
            }

            if(!Write(submission.FileName, submission.GetBlueprintAsBytes()))
            {
                Failed(_locFile.Get("String_WriteBlueprintData", "Failed to write the blueprint data to the cloud"));
                yield break;
            }

            // ShareFile sets NowSharing back to Working, so the Done left by the preview share
            // does not end this wait early.
            ShareFile(submission.FileName);

            while(true)
            {
                if (NowSharing == ActionProgress.Done)
                    break;
                if(NowSharing != ActionProgress.Working)
                {
                    Failed(_locFile.Get("String_ShareBlueprintData", "Failed to share the blueprint data"));
                    yield break;
                }
                yield return null;
            }

            // The returned bool is ignored; the outcome comes only through NowPublishing.
            PublishWorkshopFileWithPreviewImage(submission);

            while(true)
            {
                if (NowPublishing == ActionProgress.Done)
                {
                    GUISoundManager.GetSingleton().PlaySuccess();
                    Done = true;
                    yield break;
                }
                if(NowPublishing != ActionProgress.Working)
                {
                    Failed(_locFile.Get("String_PublishWorkshopItem", "Failed to publish the workshop item"));
                    yield break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Sets NowPublishing to Working before the request so the poll in Publish waits for the
        /// callback, and always returns true. The item is public and uses the submission's title,
        /// description and tag list.
        /// </summary>
        private bool PublishWorkshopFileWithPreviewImage(WorkshopSubmission submission)
        {
            NowPublishing = ActionProgress.Working;
            SteamAPICall_t ourCall = SteamRemoteStorage.PublishWorkshopFile(
                submission.FileName,
                submission.PreviewFileName,
                SteamUtils.GetAppID(),
                submission.Title,
                submission.Description,
                ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic,
                submission.TagsList,
                EWorkshopFileType.k_EWorkshopFileTypeFirst
                );
            RemoteStoragePublishFileResult.Set(ourCall);

            return true;
        }
        #region Events
        private void OnRemoteStoragePublishFileResult(RemoteStoragePublishFileResult_t pCallback, bool bIOFailure)
        {
            // On an OK result, the new item's ID is used to open its community page and to
            // subscribe; any other result sets Failed.
            if(pCallback.m_eResult == EResult.k_EResultOK)
            {
                PublishedFileId_t id = pCallback.m_nPublishedFileId;
                Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=" + id.m_PublishedFileId);
                NowPublishing = ActionProgress.Done;
                // Subscribing starts after Done is set, so Publish may finish before the
                // subscription completes.
                SubscribePublishedFile(id);
            }
            else
            {
                NowPublishing = ActionProgress.Failed;
            }
        }

        private void SubscribePublishedFile(PublishedFileId_t mPublishedFileId)
        {
            SteamAPICall_t ourCall = SteamRemoteStorage.SubscribePublishedFile(mPublishedFileId);
            RemoteStorageSubscribePublishedFileResult.Set(ourCall);
        }

        private void OnRemoteStorageSubscribePublishedFileResult(RemoteStorageSubscribePublishedFileResult_t pCallback, bool bIOFailure)
        {
        }

        #endregion
        #endregion
        #endregion
    }
}
