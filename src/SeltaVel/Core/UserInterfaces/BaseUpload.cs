/*
 * Publishes an item to the Steam Workshop through the Steamworks UGC API and reports progress as
 * text for the interface. For a new item, Submit refreshes the temporary workshop folder and asks
 * Steam to create an item. The creation callback either records an error and a failure state or
 * calls Update, which sets title, description, tags, content and preview on an update handle and
 * submits it; SubmitChanges reaches Update directly when the item id is already known. The
 * submission callback subscribes to the item and marks the upload Done, while GetStateInfo and
 * GetProgresString turn State and the handle's byte counts into button text. BaseFileChecker holds
 * a folder path and makes one attempt to load its preview image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Steam;
using SeltaVel.Ftd.Steam.UIs.Routines;
using Steamworks;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace SeltaVel.Core.UserInterfaces
{
    /// <summary>
    /// Subclasses supply CopyDir, called just before the temporary workshop folder is handed to
    /// Steam as content, and PreviewFilePath. Outgoing describes the local content to upload, and
    /// Incoming the installed copy found by GetInstallInfo.
    /// </summary>
    public abstract class BaseUpload<TFileChecker> : ISubscription where TFileChecker : IFileChecker, new()
    {
        #region BaseUpload

        public static ILocFile _locFile = Loc.GetFile("SteamClient_ModWorkshop_BaseUpload");
        public WorkshopUploadState State { get; protected set; }

        public string ErrorString { get; private set; }

        public string ChangeNotes { get; set; }

        /// <summary>
        /// Points the upload at an existing item, so SubmitChanges can update it without creating a
        /// new one.
        /// </summary>
        public void SetPublishedFileId(PublishedFileId_t id)
        {
            _pushlishedFileId = id;
        }

        public string Description { get; set; }

        public SteamUGCDetails_t SteamInfo { get; set; }

        public bool ContentDownloaded { get; private set; }

        public bool IsPlanetOrMod { get; private set; }

        private string _title = "";

        /// <summary>
        /// Values longer than 60 characters are shortened with Remove before they are stored.
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                if (_title.Length > 60)
                {
                    _title = _title.Remove(59);
                }
            }
        }

        public string TitleAndAuthor => $"{Title} [<i>{Author}</i>]";
        public TFileChecker Outgoing = new TFileChecker();
        public TFileChecker Incoming = new TFileChecker();

        public SteamName Author = new SteamName();

        public bool Mine { get; set; } = true;

        public List<string> Tags = new List<string>();
        /// <summary>
        /// Set by SetPublishedFileId or by the create-item callback. Update and the subscription
        /// call use it, and SubmitChanges sends nothing while it equals Invalid.
        /// </summary>
        public PublishedFileId_t _pushlishedFileId;
        /// <summary>
        /// Set only in Update; GetProgress reports no upload while it is Invalid.
        /// </summary>
        protected UGCUpdateHandle_t _updateHandle;
        protected CallResult<CreateItemResult_t> CreateItemCallResult;
        protected CallResult<SubmitItemUpdateResult_t> SubmitItemUpdateCallResult;
        protected CallResult<RemoteStorageSubscribePublishedFileResult_t> SubscribeCallResult;
        protected abstract void CopyDir();
        protected abstract string PreviewFilePath { get; }

        protected BaseUpload()
        {
            State = WorkshopUploadState.Idle;
            ErrorString = "";
            ChangeNotes = "";
            // Each CallResult binds its handler to whatever Steam call handle is later passed to
            // Set, so the handler runs when that call completes.
            CreateItemCallResult = new CallResult<CreateItemResult_t>(this.OnCreateItemCallResult);
            SubmitItemUpdateCallResult = new CallResult<SubmitItemUpdateResult_t>(this.OnSubmitItemUpdateCallResult);
            SubscribeCallResult =
                new CallResult<RemoteStorageSubscribePublishedFileResult_t>(this.OnSubscribeCallResult);
        }

        /// <summary>
        /// Handles the reply to CreateItem. The new id is stored before any check, so a later
        /// update can target it. An unsigned legal agreement, a timeout or a logged-out user leave
        /// a retryable state, and the agreement case also opens the agreement page. Insufficient
        /// privilege gives FailedCancel, which disables further attempts. Any other result goes on
        /// to Update.
        /// </summary>
        private void OnCreateItemCallResult(CreateItemResult_t pCallback, bool bIOFailure)
        {
            this._pushlishedFileId = pCallback.m_nPublishedFileId;
            AdvLogger.LogInfo("Create Item Result: " + pCallback.m_eResult.ToString());
            if (pCallback.m_bUserNeedsToAcceptWorkshopLegalAgreement)
            {
                State = WorkshopUploadState.FailedAllowRestart;
                ErrorString = _locFile.Get("Error_HaventSigned", "You haven't signed the workshop agreement");

                OpenUrl.Open("http://steamcommunity.com/sharedfiles/workshoplegalagreement");
            }
            else if (pCallback.m_eResult == EResult.k_EResultInsufficientPrivilege)
            {
                State = WorkshopUploadState.FailedCancel;
                ErrorString = _locFile.Get("Error_YoureBanned", "You're banned from the workshop");
            }
            else if (pCallback.m_eResult == EResult.k_EResultTimeout)
            {
                State = WorkshopUploadState.FailedAllowRestart;
                ErrorString = _locFile.Get("Error_RequestTimedout", "Request timedout- you can try again");
            }
            else if (pCallback.m_eResult == EResult.k_EResultNotLoggedOn)
            {
                State = WorkshopUploadState.FailedAllowRestart;
                ErrorString = _locFile.Get("Error_ArentLogged", "You aren't logged into steam");
            }
            else
            {
                Update();
            }
        }

        /// <summary>
        /// Both checks must pass before GetStateInfo enables the button; for example, a 2-character
        /// title fails before the description is looked at.
        /// </summary>
        public bool CanIUploadNewSubmission(out string reason)
        {
            if (Title.Length < 3)
            {
                reason = _locFile.Get("Error_NotAValidTitle", "Not a valid title for the planet");
                return false;
            }

            if (Description.Length < 16)
            {
                reason = _locFile.Get("Error_DescriptionTooShort", "Description too short");
                return false;
            }

            reason = "";
            return true;
        }

        /// <summary>
        /// The temp folder is refreshed and OnSubmit runs before any Steam call, so subclass work
        /// is done before Update later copies content into that folder.
        /// </summary>
        public void Submit()
        {
            Get.ProfilePaths.FreshenWorkshopTempDir();
            OnSubmit();
            State = WorkshopUploadState.Progressing;
            SteamAPICall_t hAPICall = SteamUGC.CreateItem(SteamUtils.GetAppID(), EWorkshopFileType.k_EWorkshopFileTypeCommunity);
            this.CreateItemCallResult.Set(hAPICall);
        }

        protected virtual void OnSubmit()
        {
        }

        /// <summary>
        /// Updates an existing item without the create step. With no known id, it still refreshes
        /// the folder and runs OnSubmit, but leaves State unchanged and sends nothing.
        /// </summary>
        public void SubmitChanges()
        {
            Get.ProfilePaths.FreshenWorkshopTempDir();
            OnSubmit();
            if (_pushlishedFileId != PublishedFileId_t.Invalid)
            {
                State = WorkshopUploadState.Progressing;
                this.Update();
            }
        }

        /// <summary>
        /// On success, the user is subscribed to the item, State becomes Done and the workshop page
        /// is shown. Any other result sets a retryable failure with a generic message.
        /// </summary>
        private void OnSubmitItemUpdateCallResult(SubmitItemUpdateResult_t pCallback, bool bIOFailure)
        {
            Debug.Log("Item Update Result: " + pCallback.m_eResult.ToString());
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                SteamAPICall_t callResult = SteamUGC.SubscribeItem(_pushlishedFileId);
                this.SubscribeCallResult.Set(callResult);
                State = WorkshopUploadState.Done;
                {
                    SteamHelp.ViewOnWorkshop(pCallback.m_nPublishedFileId);
                }

                return;
            }

            State = WorkshopUploadState.FailedAllowRestart;
            ErrorString = _locFile.Get("Error_ContentFailed", "Submitting your content failed for an unknown reason");
        }

        private void OnSubscribeCallResult(RemoteStorageSubscribePublishedFileResult_t pCallback, bool bIOFailure)
        {
            Debug.Log("Item Subscribe Result: " + pCallback.m_eResult.ToString());
        }

        /// <summary>
        /// Gives -1 in fProgress when there is no handle or Steam reports it invalid. Otherwise it
        /// gives the fraction of bytes processed, such as 250 of 1000 giving 0.25, or 0 before
        /// Steam knows the total.
        /// </summary>
        public EItemUpdateStatus GetProgress(out float fProgress)
        {
            if (this._updateHandle != UGCUpdateHandle_t.Invalid)
            {
                UInt64 punBytesProcessed;
                UInt64 punBytesTotal;
                EItemUpdateStatus itemUpdateProgress = SteamUGC.GetItemUpdateProgress(this._updateHandle,
                    out punBytesProcessed,
                    out punBytesTotal);
                if (itemUpdateProgress == EItemUpdateStatus.k_EItemUpdateStatusInvalid)
                {
                    fProgress = -1f;
                }
                else
                {

                    fProgress = punBytesTotal > 0u ? (float) punBytesProcessed / (float) punBytesTotal : 0f;
                }


                return itemUpdateProgress;
            }

            fProgress = -1f;
            return EItemUpdateStatus.k_EItemUpdateStatusInvalid;
        }

        /// <summary>
        /// A -1 from GetProgress means nothing is uploading. Otherwise the fraction is scaled to a
        /// percentage through Rounding.R0 and prefixed with the phase name when the status is one
        /// of the five known phases.
        /// </summary>
        public string GetProgresString()
        {
            var a = -1f;
            var status = this.GetProgress(out a);
            if (a == -1f)
            {
                return _locFile.Get("Return_NoUploadInProgress", "No upload in progress");
            }

            var s = Rounding.R0(a * 100f) + "%";
            if (status == EItemUpdateStatus.k_EItemUpdateStatusCommittingChanges)
            {
                return _locFile.Format("Return_Committing", "Committing {0}", s);
            }

            if (status == EItemUpdateStatus.k_EItemUpdateStatusPreparingConfig)
            {
                return _locFile.Format("Return_PreparingConfig", "Preparing config {0}", s);
            }

            if (status == EItemUpdateStatus.k_EItemUpdateStatusPreparingContent)
            {
                return _locFile.Format("Return_PreparingContent", "Preparing content {0}", s);
            }

            if (status == EItemUpdateStatus.k_EItemUpdateStatusUploadingContent)
            {
                return _locFile.Format("Return_UploadingContent", "Uploading content {0}", s);
            }

            if (status == EItemUpdateStatus.k_EItemUpdateStatusUploadingPreviewFile)
            {
                return _locFile.Format("Return_UploadingImage", "Uploading image {0}", s);
            }

            return s;
        }

        /// <summary>
        /// Tells whether publishing is blocked. For a fresh item, Done also blocks, so a finished
        /// new item is not created again; for changes to an existing item, Done allows another
        /// upload.
        /// </summary>
        public bool LockedForPublishing(bool fresh)
        {
            if (fresh)
            {
                return this.State is WorkshopUploadState.Progressing || this.State is WorkshopUploadState.Done || this.State is WorkshopUploadState.FailedCancel;
            }

            return this.State is WorkshopUploadState.Progressing || this.State is WorkshopUploadState.FailedCancel;
        }

        public bool GetStateBool(bool fresh)
        {
            GetStateInfo(fresh, out var b);
            return b;
        }

        /// <summary>
        /// Chooses the button text and, through b, whether the button is enabled. Title and
        /// description are checked before State, so invalid text disables the button in every
        /// state. Idle and retryable failures enable it, FailedCancel and Progressing disable it,
        /// and Done enables it only when updating, matching LockedForPublishing.
        /// </summary>
        public string GetStateInfo(bool fresh, out bool b)
        {
            if (!this.CanIUploadNewSubmission(out var reason))
            {
                b = false;
                return reason;
            }

            if (this.State == WorkshopUploadState.Idle)
            {
                b = true;
                return fresh
                    ? _locFile.Get("String_CreateItem", "Create item")
                    : _locFile.Get("String_Upload", "Upload changes");
            }

            if (this.State == WorkshopUploadState.FailedAllowRestart)
            {
                b = true;
                return _locFile.Format("Return_FailedTryAgain", "Failed ({0})- Try again", ErrorString);
            }

            if (this.State == WorkshopUploadState.FailedCancel)
            {
                b = false;
                return _locFile.Format("Return_Failed", "Failed ({0})", ErrorString);
            }

            if (this.State == WorkshopUploadState.Progressing)
            {
                b = false;
                return _locFile.Format("Return_Progressing", "Progressing ({0})", GetProgresString());
            }

            if (this.State == WorkshopUploadState.Done)
            {
                if (fresh)
                {
                    b = false;
                    return _locFile.Get("Return_Done", "Done!");
                }

                b = true;
                return _locFile.Get("Return_DoneClick", "Done! (Click to do it again)");
            }

            b = false;
            return _locFile.Get("Return_UnknownState", "Unknown state");
        }

        /// <summary>
        /// Asks Steam where the item is installed. ContentDownloaded reflects only whether Steam
        /// returned install info, and Incoming is pointed at the folder only if it exists on disk.
        /// </summary>
        public void GetInstallInfo()
        {
            string folderPath = "";
            ulong sizeOnDisk;
            uint cchFolderSize = (uint) 260;
            uint punTimeStamp;
            if (SteamUGC.GetItemInstallInfo(_pushlishedFileId, out sizeOnDisk, out folderPath, cchFolderSize,
                out punTimeStamp))
            {
                ContentDownloaded = true;

                if (Directory.Exists(folderPath))
                    Incoming.SetFolderPath(folderPath);

            }
            else
            {
                ContentDownloaded = false;
            }

            // Set from the folder check even when install info failed, where folderPath stays empty.
            IsPlanetOrMod = Directory.Exists(folderPath);
        }

        /// <summary>
        /// Splits on commas only and keeps empty entries: "a,,b" gives a, an empty string and b,
        /// and SanitiseAndGetTags later drops the empty one.
        /// </summary>
        public void SetTags(string t)
        {
            this.Tags = t.Split(","[0]).ToList();
        }

        public List<string> SanitiseAndGetTags()
        {
            this.Tags = this.Tags.Where(tt => tt != "").ToList();
            return this.Tags;
        }

        /// <summary>
        /// Rejoins the tags with commas, the reverse of SetTags; an empty list gives an empty
        /// string.
        /// </summary>
        public string GetTags()
        {
            string joinedTags = "";
            foreach (string tag in this.Tags)
            {
                if (joinedTags != "")
                    joinedTags += ",";
                joinedTags += tag;
            }

            return joinedTags;
        }

        

        /// <summary>
        /// Builds and submits one item update. StartItemUpdate must come first, since every setter
        /// works on the handle it returns. CopyDir runs before SetItemContent so the temp folder is
        /// filled before Steam is pointed at it. Content and preview are set only when the outgoing
        /// folder exists; otherwise the update carries just metadata. Visibility is always set to
        /// public.
        /// </summary>
        protected void Update()
        {
            _updateHandle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), _pushlishedFileId);
            SteamUGC.SetItemTitle(this._updateHandle, this.Title);
            SteamUGC.SetItemDescription(this._updateHandle, this.Description);
            SteamUGC.SetItemTags(this._updateHandle, this.SanitiseAndGetTags());
            if (this.Outgoing.FolderExists)
            {
                this.CopyDir();

                SteamUGC.SetItemContent(this._updateHandle, Get.ProfilePaths.WorkshopTempDir().ToString());
                if (this.Outgoing.ImageExists)
                {
                    SteamUGC.SetItemPreview(this._updateHandle, PreviewFilePath);
                }
            }

            SteamUGC.SetItemVisibility(this._updateHandle, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic);
            SteamAPICall_t hAPICall = SteamUGC.SubmitItemUpdate(this._updateHandle, this.ChangeNotes);
            this.SubmitItemUpdateCallResult.Set(hAPICall);
        }

        #endregion
    }

    public abstract class BaseFileChecker : IFileChecker
    {
        public abstract string ImagePath { get; }

        public abstract void SetFolderPath(string path);

        public string FolderPath { get; protected set; }

        public bool FolderExists => Directory.Exists(FolderPath);

        /// <summary>
        /// _triedToGetImage is set before reading, so only one load is attempted; after that, calls
        /// return whatever _image holds or null.
        /// </summary>
        public Texture2D GetImage()
        {
            if (_image == null)
            {
                if (ImageExists)
                {
                    if (!this._triedToGetImage)
                    {
                        this._triedToGetImage = true;
                        try
                        {
                            this._image = new Texture2D(4, 4);
                            this._image.LoadImage(File.ReadAllBytes(ImagePath));
                            return _image;
                        }
                        catch (Exception e)
                        {
                            AdvLogger.LogException("Failed to load the preview image", e);
                            return null;
                        }
                    }

                    return null;
                }

                return null;
            }

            return _image;
        }

        /// <summary>
        /// Files of 1,000,000 bytes or more count as absent, so GetImage and Update skip oversized
        /// previews.
        /// </summary>
        public bool ImageExists
        {
            get
            {
                return File.Exists(ImagePath) && new System.IO.FileInfo(ImagePath).Length < 1000000;
            }
        }

        public Texture2D _image = null;
        public bool _triedToGetImage = false;
    }
}
