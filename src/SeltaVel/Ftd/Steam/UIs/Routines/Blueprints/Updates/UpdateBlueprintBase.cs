/*
 * Updates an existing Steam Workshop item through a published-file update handle. BeginPublish
 * opens the handle, lets a subclass fill it through UpdateOurHandle and commits it when that
 * returns true; the commit callback then sets NowPublishing to Done or Failed. Subclasses pick
 * what changes: title, description and tags only, the blueprint file, or the preview image. The
 * file and preview routines first write and share the new data through the base class helpers, and
 * each routine is a coroutine that polls NowSharing and NowPublishing once per step, ending with
 * Done true or a localised failure message.
 */
using System;
using System.Collections;
using System.Text;
using SeltaVel.Core.Help;
using SeltaVel.Core.UiSounds;
using Steamworks;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.Routines.Blueprints.Updates
{
    public abstract class UpdateBlueprintBase:BaseBlueprintRoutine
    {
        /// <summary>
        /// Set for each commit in BeginPublish, and disposed after the base share callback in
        /// FinishedWith.
        /// </summary>
        public CallResult<RemoteStorageUpdatePublishedFileResult_t> RemoteStorageUpdatePublishedFileResult;
        /// <summary>
        /// Fills the update handle with this routine's changes; returning false cancels the commit
        /// and marks publishing Failed.
        /// </summary>
        protected abstract bool UpdateOurHandle(PublishedFileUpdateHandle_t handle);

        #region Events
        /// <summary>
        /// Marks Done only when the commit succeeded; an IO failure or a rejected update ends as
        /// Failed. The result also appears in the log.
        /// </summary>
        private void OnRemoteStorageUpdatePublishedFileResult(RemoteStorageUpdatePublishedFileResult_t pCallback, bool bIOFailure)
        {
            NowPublishing = (bIOFailure || pCallback.m_eResult != EResult.k_EResultOK) ? ActionProgress.Failed : ActionProgress.Done;

            Debug.Log("[" + RemoteStorageUpdatePublishedFileResult_t.k_iCallback + " - RemoteStorageUpdatePublishedFileResult] - " + pCallback.m_eResult + " -- " + pCallback.m_nPublishedFileId + " -- " + pCallback.m_bUserNeedsToAcceptWorkshopLegalAgreement);
        }
        #endregion
        #region ExternalInterface

        /// <summary>
        /// Describes the existing item; its SteamInfo gives the published file ID and the cloud
        /// file name that each update targets.
        /// </summary>
        public SubscriptionInfo Details { get; }

        protected UpdateBlueprintBase(SubscriptionInfo details)
        {
            Details = details;
            RemoteStorageUpdatePublishedFileResult = new CallResult<RemoteStorageUpdatePublishedFileResult_t>(OnRemoteStorageUpdatePublishedFileResult);
        }

        public override void FinishedWith()
        {
            base.FinishedWith();
            RemoteStorageUpdatePublishedFileResult.Dispose();
        }

        /// <summary>
        /// Sets Working first so a poller never sees an earlier Done. When UpdateOurHandle returns
        /// false, NowPublishing is already Failed before this returns, so a polling loop stops on
        /// its first pass; otherwise the result comes later from the commit callback.
        /// </summary>
        public bool BeginPublish(PublishedFileId_t publishedFileId)
        {
            NowPublishing = ActionProgress.Working;
            var handle = SteamRemoteStorage.CreatePublishedFileUpdateRequest(publishedFileId);

            bool worked = UpdateOurHandle(handle);

            if (worked)
            {
                SteamAPICall_t ourCall = SteamRemoteStorage.CommitPublishedFileUpdate(handle);
                RemoteStorageUpdatePublishedFileResult.Set(ourCall);
            }
            else
            {
                NowPublishing = ActionProgress.Failed;
            }

            return worked;
        }
        #endregion
    }

    public abstract class UpdateBlueprintBasics : UpdateBlueprintBase
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Routines_UpdateBlueprintBasics");

        protected UpdateBlueprintBasics(SubscriptionInfo details) : base(details)
        {
        }

        /// <summary>
        /// Changes only item details, so there is no write or share stage; it commits straight away
        /// and waits for the commit result. BeginPublish's return value is ignored because a false
        /// result already shows up as Failed.
        /// </summary>
        public IEnumerator UpdateDataRoutine()
        {
            BeginPublish(Details.SteamInfo.m_nPublishedFileId);

            while (true)
            {
                if (NowPublishing == ActionProgress.Done)
                {
                    Done = true;
                    GUISoundManager.GetSingleton().PlaySuccess();
                    yield break;
                }
                if (NowPublishing != ActionProgress.Working)
                {
                    Failed(_locFile.Get("String_ReplacementBlueprintFailed", "Publishing of the replacement blueprint failed"));
                    yield break;
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Edits the title, description and tags of an existing item, comparing each with Details so
    /// that only changed fields are sent.
    /// </summary>
    public class UpdateBlueprintDescription : UpdateBlueprintBasics
    {
        private readonly string _title;
        public string _description;
        private readonly System.Collections.Generic.List<string> _tags;

        public UpdateBlueprintDescription(SubscriptionInfo details, string title, string description, System.Collections.Generic.List<string> tags) : base(details)
        {
            _title = title;
            _description = description;
            _tags = tags;
        }

        #region Overrides of UpdateBlueprintBase

        protected override bool UpdateOurHandle(PublishedFileUpdateHandle_t handle)
        {
            var changeDescription = new StringBuilder();
            // Each differing field is set on the handle and adds a note line. When the title and
            // tags differ but the description matches, the change note reads "Changed title" and
            // then "Changed tags", each on its own line.
            if (Details.Title != _title)
            {
                SteamRemoteStorage.UpdatePublishedFileTitle(handle, _title);
                changeDescription.AppendLine("Changed title");
            }

            if (Details.Description != _description)
            {
                SteamRemoteStorage.UpdatePublishedFileDescription(handle, _description);
                changeDescription.AppendLine("Changed description");
            }

            // Tags are compared as one string: the new list is joined by Strings.CommaSeparate and
            // matched against Steam's stored tag string, and any difference sends the whole list.
            if (Details.SteamInfo.m_rgchTags != Strings.CommaSeparate(_tags, s => s, false))
            {
                SteamRemoteStorage.UpdatePublishedFileTags(handle, _tags);
                changeDescription.AppendLine("Changed tags");
            }

            // No change note is set when nothing differs.
            if (changeDescription.Length > 0)
                SteamRemoteStorage.UpdatePublishedFileSetChangeDescription(handle, changeDescription.ToString());

            // Returns true even when nothing changed, so the commit still goes to Steam.
            return true;
        }

        #endregion
    }

    /// <summary>
    /// this will replace the blueprint data of the existing file in the workshop with a rewritten version
    /// </summary>
    public class UpdateBlueprintRoutine: UpdateBlueprintBase
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Routines_UpdateBlueprintRoutine");

        public UpdateBlueprintRoutine(SubscriptionInfo details) : base(details)
        {
        }

        /// <summary>
        /// Points the item at its existing cloud file name, which UpdateDataRoutine has already
        /// overwritten with the new data.
        /// </summary>
        protected override bool UpdateOurHandle(PublishedFileUpdateHandle_t handle)
        {
            bool worked = SteamRemoteStorage.UpdatePublishedFileFile(handle, Details.SteamInfo.m_pchFileName);
            return worked;
        }

        /// <summary>
        /// Order matters: convert, write over the item's cloud file, share it, then commit. Each
        /// stage ends the routine on failure, and Done is set only after the commit callback
        /// reports success.
        /// </summary>
        public IEnumerator UpdateDataRoutine(Assets.Scripts.Persistence.BlueprintFile file)
        {
            byte[] fileAsBytes;
            try
            {
                fileAsBytes = file.GetBlueprintAsBytes();
            }
            catch (Exception)
            {
                Failed(_locFile.Format("String_SelectedBlueprintFile", "Failed to turn the selected blueprint file ({0}) into a byte-array for uploading", file.TempGetFilePath()));
                yield break;
            }

            if (!Write(Details.SteamInfo.m_pchFileName, fileAsBytes))
            {
                Failed(_locFile.Get("String_ReplacementBlueprintData", "Failed to write the replacement blueprint data to the steam cloud"));
                yield break;
            }

            ShareFile(Details.SteamInfo.m_pchFileName);

            while(true)
            {
                if (NowSharing == ActionProgress.Done)
                    break;
                if (NowSharing != ActionProgress.Working)
                {
                    Failed(_locFile.Get("String_ShareReplacementBlueprint", "Failed to share the replacement blueprint"));
                    GUISoundManager.GetSingleton().PlayFailure();
                    yield break;
                }
                yield return null;
            }

            // NowSharing is Done at this point, so the commit starts only after the new data has
            // been shared.
            BeginPublish(Details.SteamInfo.m_nPublishedFileId);

            while(true)
            {
                if (NowPublishing == ActionProgress.Done)
                {
                    Done = true;
                    GUISoundManager.GetSingleton().PlaySuccess();
                    yield break;
                }
                if (NowPublishing != ActionProgress.Working)
                {
                    Failed(_locFile.Get("String_PublishingBlueprintFailed", "Publishing of the replacement blueprint failed"));
                    yield break;
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// this will update the screenshot associated with the blueprint
    /// </summary>
    public class UpdateScreenshotRoutine : UpdateBlueprintBase
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Routines_UpdateScreenshotRoutine");

        /// <summary>
        /// Supplies the bytes for the new preview image.
        /// </summary>
        public SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots.Screenshot Screenshot;

        public UpdateScreenshotRoutine(SubscriptionInfo details, SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots.Screenshot screenshot) : base(details)
        {
            Screenshot = screenshot;
        }

        /// <summary>
        /// The preview path is derived from the blueprint's cloud file name: a file named craft
        /// gives craft_preview.png.
        /// </summary>
        protected override bool UpdateOurHandle(PublishedFileUpdateHandle_t handle)
        {
            bool worked = SteamRemoteStorage.UpdatePublishedFilePreviewFile(handle, Details.SteamInfo.m_pchFileName + "_preview.png");
            return worked;
        }

        /// <summary>
        /// Writes and shares the screenshot under Details.PreviewFileName, then commits the update
        /// whose preview path UpdateOurHandle sets.
        /// </summary>
        public IEnumerator UpdatePreviewRoutine()
        {
            if(!Write(Details.PreviewFileName, Screenshot.GetImageAsBytes()))
            {
                Failed(_locFile.Get("String_WriteReplacementPreviewImage", "Failed to write the replacement preview image to steam cloud"));
                yield break;
            }

            ShareFile(Details.PreviewFileName);

            while(true)
            {
                if (NowSharing == ActionProgress.Done)
                    break;
                if (NowSharing != ActionProgress.Working)
                {
                    Failed(_locFile.Get("String_ShareReplacementPreviewImage", "Failed to share the replacement preview image"));
                    GUISoundManager.GetSingleton().PlayFailure();
                    yield break;
                }
                yield return null;
            }

            BeginPublish(Details.SteamInfo.m_nPublishedFileId);

            while(true)
            {
                if (NowPublishing == ActionProgress.Done)
                {
                    Done = true;
                    GUISoundManager.GetSingleton().PlaySuccess();
                    yield break;
                }
                if (NowPublishing != ActionProgress.Working)
                {
                    Failed(_locFile.Get("String_PublishChangedPreviewImage", "Failed to publish the changed preview image"));
                    GUISoundManager.GetSingleton().PlayFailure();
                    yield break;
                }
                yield return null;
            }
        }
    }
}
