/*
 * Holds an editable copy of a published workshop item's title, description, tags and preview
 * texture, and starts coroutines that upload text, replace the blueprint or replace the
 * screenshot. Each *EditingLocked getter polls its routine. It returns true while the routine is
 * running. On Done or Error it releases the routine and clears the field, and the text path also
 * asks Steam for fresh details, whose callback replaces PublishedInfo. Because those getters have
 * side effects, the UI polling them (FadeOut delegates, button handlers) is what finishes
 * routines. ManageTab binds console widgets to a Manage, and ManageUi wraps that tab in a one-tab
 * window.
 */
namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Manage.Specific
{
    using SeltaVel.Core;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Timing;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Consoles.Interpretters.Simple;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
    using SeltaVel.Ui.Tips;
    using System;
    using Interpretters = SeltaVel.Ui.Consoles.Interpretters;
    using Segments = SeltaVel.Ui.Consoles.Segments;
    using Styles = SeltaVel.Ui.Consoles.Styles;
    using Timing = SeltaVel.Core.Timing;
    using UnityCallbacks = SeltaVel.Core.UnityCallbacks;

    public class Manage
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        /// <summary>
        /// Bound to OnUGCQueryCompleted in the constructor and armed with a call handle in
        /// TriggerRefreshSteamData.
        /// </summary>
        private Steamworks.CallResult<Steamworks.SteamUGCQueryCompleted_t> SteamUGCQueryCompleted;
        /// <summary>
        /// These three fields are non-null from the start of their routine until a lock getter sees
        /// Done or Error.
        /// </summary>
        private Routines.Blueprints.Updates.UpdateBlueprintRoutine _blueprintUpdate;
        private Routines.Blueprints.Updates.UpdateScreenshotRoutine _screenshotUpdate;
        private Routines.Blueprints.Updates.UpdateBlueprintDescription _basicsUpdate;

        public SubscriptionInfo PublishedInfo { get; private set; }

        public string Title { get; set; } = "";

        public string Description { get; set; } = "";

        public System.Collections.Generic.List<string> Tags { get; set; } = new System.Collections.Generic.List<string>();

        public ContentDeletor Deletor { get; set; }

        static Manage()
        {
            _locFile = Localisation.Loc.GetFile("SteamClient_Manage");
        }

        /// <summary>
        /// The first SetPublishedInfo call runs while PublishedInfo is still null, so it is always
        /// accepted. publishedInfo must be non-null because its SteamInfo is read here and below.
        /// </summary>
        public Manage(SubscriptionInfo publishedInfo)
        {
            SetPublishedInfo(publishedInfo);
            this.SteamUGCQueryCompleted = new Steamworks.CallResult<Steamworks.SteamUGCQueryCompleted_t>(new Steamworks.CallResult<Steamworks.SteamUGCQueryCompleted_t>.APIDispatchDelegate(this.OnUGCQueryCompleted));
            this.Deletor = new ContentDeletor(publishedInfo.SteamInfo.m_nPublishedFileId);
        }

        /// <summary>
        /// Once info is held, an update for a different file id is ignored. An existing texture
        /// overwrites whatever the incoming info carries, so a refresh keeps the preview already
        /// shown.
        /// </summary>
        private void SetPublishedInfo(SubscriptionInfo publishedInfo)
        {
            if (this.PublishedInfo != null)
            {
                if (this.PublishedInfo.SteamInfo.m_nPublishedFileId != publishedInfo.SteamInfo.m_nPublishedFileId)
                {
                    return;
                }
                if (this.PublishedInfo.Texture != null)
                {
                    publishedInfo.Texture = this.PublishedInfo.Texture;
                }
            }
            this.PublishedInfo = publishedInfo;
            // Title and Description are reset to the published values, discarding any unconfirmed
            // edits in these properties.
            this.Title = this.PublishedInfo.Title;
            this.Description = this.PublishedInfo.Description;
            // Tags come from a comma split, e.g. "Tank,Air" gives ["Tank","Air"]; an empty tag
            // string gives one empty entry before sanitising.
            System.Collections.Generic.List<string> tags = System.Linq.Enumerable.ToList<string>(this.PublishedInfo.SteamInfo.m_rgchTags.Split(new char[] { ',' }));
            WorkshopTags.SanitiseTagsListForBlueprints(ref tags);
            this.Tags = tags;
        }

        /// <summary>
        /// Applies the result only when exactly one item came back and could be read; the query
        /// handle is released in every case.
        /// </summary>
        private void OnUGCQueryCompleted(Steamworks.SteamUGCQueryCompleted_t queryResult, bool bIOFailure)
        {
            global::Steamworks.UGCQueryHandle_t handle = queryResult.m_handle;
            int modNumber = (int)queryResult.m_unNumResultsReturned;
            global::Steamworks.SteamUGCDetails_t details;
            details = default(global::Steamworks.SteamUGCDetails_t);

            if (modNumber == 1)
            {
                // Index 0 is the single result requested by TriggerRefreshSteamData.
                bool resultRead = global::Steamworks.SteamUGC.GetQueryUGCResult(handle, 0U, out details);

                if (resultRead)
                {
                    SubscriptionInfo singleResponse = new SubscriptionInfo(details);
                    // The creator name is looked up separately from the owner's SteamID.
                    singleResponse.CreatorName = new global::SeltaVel.Ftd.Steam.UIs.Routines.RetrieveUser().GetName(details.m_ulSteamIDOwner);
                    this.SetPublishedInfo(singleResponse);
                }
            }
            global::Steamworks.SteamUGC.ReleaseQueryUGCRequest(handle);
        }

        public void TriggerRefreshSteamData()
        {
            // Requests details for just this item's file id; the result arrives later through
            // OnUGCQueryCompleted.
            global::Steamworks.UGCQueryHandle_t ugcqueryHandle_t = global::Steamworks.SteamUGC.CreateQueryUGCDetailsRequest(new global::Steamworks.PublishedFileId_t[]
            {
                this.PublishedInfo.SteamInfo.m_nPublishedFileId
            }, 1U);
            global::Steamworks.SteamAPICall_t handle = global::Steamworks.SteamUGC.SendQueryUGCRequest(ugcqueryHandle_t);
            this.SteamUGCQueryCompleted.Set(handle, null);
        }

        /// <summary>
        /// Both Error and Done release the routine and refresh from Steam. Only Done clears
        /// ChangesMadeToText, so after an error the edits stay flagged and Confirm can be pressed
        /// again.
        /// </summary>
        public bool DataEditingLocked
        {
            get
            {
                if (_basicsUpdate == null)
                {
                    return false;
                }
                else if (_basicsUpdate.Error)
                {
                    _basicsUpdate.FinishedWith();
                    _basicsUpdate = null;
                    TriggerRefreshSteamData();
                    return false;
                }
                else if (_basicsUpdate.Done)
                {
                    _basicsUpdate.FinishedWith();
                    _basicsUpdate = null;
                    TriggerRefreshSteamData();
                    ChangesMadeToText = false;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Same release pattern as DataEditingLocked, but with no Steam refresh and no flag to
        /// clear.
        /// </summary>
        public bool BlueprintEditingLocked
        {
            get
            {
                if (_blueprintUpdate == null)
                {
                    return false;
                }
                else if (_blueprintUpdate.Error)
                {
                    _blueprintUpdate.FinishedWith();
                    _blueprintUpdate = null;
                    return false;
                }
                else if (_blueprintUpdate.Done)
                {
                    _blueprintUpdate.FinishedWith();
                    _blueprintUpdate = null;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// On Done, the uploaded image is copied onto PublishedInfo.Texture before the routine is
        /// released, so the preview shows it without a refresh.
        /// </summary>
        public bool ScreenshotEditingLocked
        {
            get
            {
                if (_screenshotUpdate == null)
                {
                    return false;
                }
                else if (_screenshotUpdate.Error)
                {
                    _screenshotUpdate.FinishedWith();
                    _screenshotUpdate = null;
                    return false;
                }
                else if (_screenshotUpdate.Done)
                {
                    this.PublishedInfo.Texture = _screenshotUpdate.Screenshot.Image;
                    _screenshotUpdate.FinishedWith();
                    _screenshotUpdate = null;
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Set by edits in ManageTab and cleared only by a successful text upload; it gates the
        /// Confirm button.
        /// </summary>
        public bool ChangesMadeToText { get; set; }

        /// <summary>
        /// Opens the item's Steam community page, built from its published file id.
        /// </summary>
        public void ViewInBrowser()
        {
            UnityCallbacks.OpenUrl.Open("http://steamcommunity.com/sharedfiles/filedetails/?id=" + this.PublishedInfo.SteamInfo.m_nPublishedFileId.m_PublishedFileId);
        }

        /// <summary>
        /// Shows a file browser over the player's blueprint folder. The callback ignores a
        /// cancelled pick (b false) or an empty selection, and starts an upload only for a file
        /// that exists. _blueprintUpdate is assigned inside the callback, so the lock engages only
        /// after a pick.
        /// </summary>
        public void BeginReplaceBlueprint()
        {
            Assets.Scripts.Persistence.BlueprintFolder source = Assets.Scripts.Persistence.GameFolders.GetPlayerBlueprintFolderOnly();
            Ui.TreeSelection.TreeSelectorGuiElement<Assets.Scripts.Persistence.BlueprintFile, Assets.Scripts.Persistence.BlueprintFolder> newDisplay;
            newDisplay = Assets.Scripts.Gui.FtdGuiUtils.GetFileBrowserFor(source);

            Ui.Special.PopUps.GuiPopUp.Instance.Add(new Ui.Special.PopUps.PopupTreeView(_locFile.Get("Popup_PickABlueprint", "Pick a blueprint"), newDisplay, delegate (string s, bool b)
            {
                if (!b || string.IsNullOrEmpty(s))
                {
                    return;
                }

                Assets.Scripts.Persistence.BlueprintFile file;
                file = source.GetFile(s, true);

                if (file != null && file.Exists)
                {
                    _blueprintUpdate = new Routines.Blueprints.Updates.UpdateBlueprintRoutine(this.PublishedInfo);
                    Timing.CoroutineLaunch.StartThisCoroutine(_blueprintUpdate.UpdateDataRoutine(file));
                }
            }));
        }

        public void BeginReplaceScreenshot()
        {
            new global::SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots.ScreenshotSelectorUi(new global::SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots.ScreenshotSelector(this.OnNewScreenshotSelected))
            .ActivateGui(Ui.Displayer.GuiActivateType.ActivateStack);
        }

        /// <summary>
        /// A null screenshot or a screenshot without an image is ignored, leaving no routine and no
        /// lock.
        /// </summary>
        private void OnNewScreenshotSelected(global::SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots.Screenshot obj)
        {
            if (obj == null || obj.Image == null)
            {
                return;
            }
            _screenshotUpdate = new Routines.Blueprints.Updates.UpdateScreenshotRoutine(this.PublishedInfo, obj);
            Timing.CoroutineLaunch.StartThisCoroutine(_screenshotUpdate.UpdatePreviewRoutine());
        }

        /// <summary>
        /// Hands the current Title, Description and Tags to the routine; DataEditingLocked stays
        /// true until it reports Done or Error.
        /// </summary>
        public void BeginTextUpload()
        {
            _basicsUpdate = new Routines.Blueprints.Updates.UpdateBlueprintDescription(this.PublishedInfo, this.Title, this.Description, this.Tags);
            Timing.CoroutineLaunch.StartThisCoroutine(_basicsUpdate.UpdateDataRoutine());
        }
    }

    public class ManageTab : SuperScreen<Manage>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ManageTab()
        {      
            _locFile = Localisation.Loc.GetFile("Modding_Vehicles_ManageTab");
        }

        public ManageTab(ConsoleWindow window, Manage focus)
            : base(window, focus)
        {
        }

        /// <summary>
        /// Builds the title and description inputs, a tag toggle table, the tag list, the preview
        /// image and two rows of buttons, in that order.
        /// </summary>
        public override void Build()
        {
            Segments.ScreenSegmentStandard seg = base.CreateStandardSegment();
            // Input is ignored while a text upload runs. The flag is set only when the text
            // differs, and the stored title passes through ShortenString with 129.
            seg.AddInterpretter(TextInput<Manage>.Quick(_focus, I => I.Title, _locFile.Get("Input_Title", "Title"), null, delegate(Manage I, string s)
            {
                if (I.DataEditingLocked)
                {
                    return;
                }

                if (I.Title != s)
                {
                    I.ChangesMadeToText = true;
                    I.Title = s.ShortenString(129, "");
                }
            })).FadeOut = M.m(delegate (Manage I) { return I.DataEditingLocked; });

            // Same rule as the title, with 8000 for ShortenString.
            seg.AddInterpretter(TextInput<Manage>.Quick(_focus, I => I.Description, _locFile.Get("Input_Description", "Description"), null, delegate(Manage I, string s)
            {
                if (I.DataEditingLocked)
                {
                    return;
                }

                if (I.Description != s)
                {
                    I.ChangesMadeToText = true;
                    I.Description = s.ShortenString(8000, "");
                }
            })).FadeOut = M.m(delegate (Manage I) { return I.DataEditingLocked; });


            Segments.ScreenSegmentTable segTable = base.CreateTableSegment(5, 30);
            segTable.BackgroundStyleWhereApplicable = Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
            segTable.NameWhereApplicable = _locFile.Get("Table_Tags", "Tags");

            segTable.SqueezeTable = false;

            // One toggle per available tag; state is read through IsTagSelected and changes go
            // through OnTagToggled.
            for (int i = 0; i < WorkshopTags.AvailableBlueprintTags.Count; i++)
            {
                string str = WorkshopTags.AvailableBlueprintTags[i];

                segTable.AddInterpretter(Interpretters.Subjective.Choices.SubjectiveToggle<string>.Quick(str, str, new ToolTip(_locFile.Get("Table_Tags_Tip", "Add or remove this tag from your item"), 200f), OnTagToggled, IsTagSelected)).FadeOut = M.m<string>(IsTagFadedOut);
            }

            Segments.ScreenSegmentStandard segContents = base.CreateStandardSegment();
            // Shows the tags currently held in italics, comma separated.
            segContents.AddInterpretter(SubjectiveDisplay<Manage>.Quick(_focus,
                I => "<i>" + Strings.CommaSeparate(I.Tags, s => s, false) + "</i>",
                _locFile.Get("Display_Tags_Tip", "The list of tags you're using")));

            base.CreateSpace();

            base.CreateHeader(_locFile.Get("Header_PreviewImage", "Preview image"));
            Segments.ScreenSegmentStandard screenshot = base.CreateStandardSegment();
            screenshot.SqueezeSides = true;

            // Drawn at half width and only while a preview texture exists.
            TextureDisplayScaled tds = screenshot.AddInterpretter(new TextureDisplayScaled(M.m<UnityEngine.Texture2D>(GetPreviewTexture), null){WidthFactor = 0.5f});
            tds.SetConditionalDisplayFunction(HasPreviewTexture);

            base.CreateSpace();

            Segments.ScreenSegmentStandardHorizontal viewingOptions = base.CreateStandardHorizontalSegment();
            // Does nothing while a text upload runs or when nothing has changed; faded whenever
            // there are no changes.
            viewingOptions.AddInterpretter(Interpretters.Subjective.Buttons.SubjectiveButton<Manage>.Quick(_focus, _locFile.Get("Button_ConfirmText", "Confirm text changes"), new ToolTip(_locFile.Get("Button_ConfirmText_Tip", "Confirm and upload changes to title, description and tags"), 200f),
                delegate (Manage I)
            {
                    if (I.DataEditingLocked || !I.ChangesMadeToText)
                    {
                        return;
                    }
                    I.BeginTextUpload();
                })).FadeOut = M.m(delegate (Manage I) { return !I.ChangesMadeToText; });

            // Reading the lock here may also finish a completed routine before the check.
            viewingOptions.AddInterpretter(Interpretters.Subjective.Buttons.SubjectiveButton<Manage>.Quick(_focus, _locFile.Get("Button_ReplaceBlueprint", "Replace blueprint"), new ToolTip(_locFile.Get("Button_ReplaceBlueprint_Tip", "Pick another blueprint to replace this the uploaded one with"), 200f),
                delegate (Manage I)
                {
                    if (I.BlueprintEditingLocked)
                    {
                        return;
                    }
                    I.BeginReplaceBlueprint();
                })).FadeOut = M.m(delegate (Manage I) { return I.BlueprintEditingLocked; });

            viewingOptions.AddInterpretter(Interpretters.Subjective.Buttons.SubjectiveButton<Manage>.Quick(_focus, _locFile.Get("Button_ReplaceScreenshot", "Replace screenshot"), new ToolTip(_locFile.Get("Button_ReplaceScreenshot_Tip", "Pick another screenshot to replace this one with"), 200f),
                delegate (Manage I)
                {
                    if (I.ScreenshotEditingLocked)
                    {
                        return;
                    }
                    I.BeginReplaceScreenshot();
                })).FadeOut = M.m(delegate (Manage I) { return I.ScreenshotEditingLocked; });


            Segments.ScreenSegmentStandardHorizontal extraContents = base.CreateStandardHorizontalSegment();
            extraContents.SpaceBelow = 30f;
            // The delete button closes this window through the callback it is given.
            extraContents.AddInterpretter(_focus.Deletor.GetButton(delegate () { base.Window.CloseWindow(); } ));
            extraContents.AddInterpretter(Interpretters.Subjective.Buttons.SubjectiveButton<Manage>.Quick(_focus, _locFile.Get("Button_ViewInBrowser", "View in browser"), new ToolTip(_locFile.Get("Button_ViewInBrowser_Tip", "Open a web browser and view the submission in the steam workshop"), 200f), delegate (Manage I)
            {
                I.ViewInBrowser();
            }));
        }

        /// <summary>
        /// Ignored while a text upload runs. Adding a tag already present leaves the flag alone,
        /// but removing always sets it, even for an absent tag.
        /// </summary>
        private void OnTagToggled(string s, bool b)
        {
            if (_focus.DataEditingLocked)
            {
                return;
            }

            if (b)
            {
                if (!_focus.Tags.Contains(s))
                {
                    _focus.Tags.Add(s);
                    _focus.ChangesMadeToText = true;
                }
            }
            else
            {
                _focus.Tags.Remove(s);
                _focus.ChangesMadeToText = true;
            }
        }
        private bool IsTagSelected(string s)
        {
            return _focus.Tags.Contains(s);
        }
        /// <summary>
        /// The tag argument is unused; every toggle fades together while text is locked.
        /// </summary>
        private bool IsTagFadedOut(string I)
        {
            return _focus.DataEditingLocked;
        }

        private UnityEngine.Texture2D GetPreviewTexture()
        {
            return _focus.PublishedInfo.Texture;
        }

        private bool HasPreviewTexture()
        {
            return _focus.PublishedInfo.Texture != null;
        }
    }

    /// <summary>
    /// Console window hosting the single ManageTab for one item.
    /// </summary>
    public class ManageUi : ConsoleUi<Manage>
	{
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ManageUi()
        {  
            _locFile = Localisation.Loc.GetFile("Modding_Vehicles_ManageUI");
        }

        public ManageUi(Manage focus)
            : base(focus)
        {
	    }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			// The title is formatted from the item title at build time, so later title changes do
			// not update it.
			ConsoleWindow window = base.NewWindow(WindowStyle.Vanilla, _locFile.Format("WindowTitle", "Manage item ({0})", _focus.PublishedInfo.Title), WindowSizing.GetRhs(-1f, -1f));
			window.DisplayTextPrompt = false;
            window.DisplayStoreForLaterButton = false;

            SuperScreen[] screens = new SuperScreen[1];
            ManageTab settings = new ManageTab(window, _focus);

            screens[0] = settings;

			window.SetMultipleTabs(screens);
			return window;
		}

    }
}
