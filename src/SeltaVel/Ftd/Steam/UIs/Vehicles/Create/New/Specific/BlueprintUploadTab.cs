/*
 * Builds the form for configuring a blueprint's workshop upload: file name, title and description
 * inputs, a tag table, a preview-image picker, the terms-of-service block and a publish button.
 * Every input writes straight into the focus object's WorkshopSubmission, and each setter or
 * button handler returns without change while PublishingLocked is true. Each late update copies
 * the focus's error string into _errorString and then calls AssessState. The publish button's
 * label, fade and click handler all read that cached string. Deactivating the screen saves the
 * UserInfo profile modules.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New.Specific
{
    public class BlueprintUploadTab : SuperScreen<BlueprintUpload>
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Cached validation message from the focus. A null or empty value means there are no
        /// errors, which _hasErrors reports as false.
        /// </summary>
        private string _errorString = "";

        static BlueprintUploadTab()
        {
            _locFile = Loc.GetFile("Modding_Vehicles_BlueprintUploadTab");
        }

        public BlueprintUploadTab(ConsoleWindow window, BlueprintUpload focus) : base(window, focus)
        {
        }

        public override void OnDeactivateGui()
        {
            // Profile modules whose ModuleTypeSpecific is UserInfo are saved before the base
            // deactivation runs, so that saving happens whenever this screen is deactivated.
            ProfileManager.Instance.Save((IProfileModule t) => t.ModuleTypeSpecific == ModuleTypeSpecific.UserInfo);
            base.OnDeactivateGui();
        }

        private bool _hasErrors => !string.IsNullOrEmpty(_errorString);

        public override void LateUpdateWhenActive()
        {
            // The error string is refreshed before AssessState on each late update while the tab
            // is active. The publish button reads this cached copy rather than querying the focus
            // itself.
            _errorString = _focus.GetErrorString();
            _focus.AssessState();
        }

        public override void Build()
        {
            var inputSegment = CreateStandardSegment();
            inputSegment.SpaceAbove = 30;

            var fileNameInput = inputSegment.AddInterpretter(TextInput<BlueprintUpload>.Quick(_focus, M.m<BlueprintUpload>(I => (I).WorkshopSubmission.FileName),
                _locFile.Get("Input_CloudFilenameNoExtension", "Cloud filename (no extension)", true),
                new ToolTip(_locFile.Get("Input_CloudFilenameNoExtension_Tip", "The filename used on the Steam workshop. Doesn't need to be the same as the title of your workshop entry", true), 200),
                (I, s) =>
                {
                    if (I.PublishingLocked)
                    {
                        return;
                    }

                    // The typed text goes through CleanStringFilenameNoFullStop first and only
                    // then to ShortenString with 260, so the limit applies to the cleaned text.
                    // While locked, the typed value is dropped.
                    I.WorkshopSubmission.FileName = (Strings.ShortenString(Strings.CleanStringFilenameNoFullStop(s), 260, ""));
                }));
            fileNameInput.FadeOut = M.m<BlueprintUpload>((I) => I.PublishingLocked);

            var titleInput = inputSegment.AddInterpretter(TextInput<BlueprintUpload>.Quick(_focus, M.m<BlueprintUpload>(I => (I).WorkshopSubmission.Title),
                _locFile.Get("Input_ItemTitle", "Item title", true),
                new ToolTip(_locFile.Get("Input_ItemTitle_Tip", "The title you want to use for your entry", true), 200),
                (I, s) =>
                {
                    if (I.PublishingLocked)
                    {
                        return;
                    }

                    // Unlike the file name, the title is not cleaned; it is only passed to
                    // ShortenString with 129.
                    I.WorkshopSubmission.Title = (Strings.ShortenString(s, 129, ""));
                }));
            titleInput.FadeOut = M.m<BlueprintUpload>((I) => I.PublishingLocked);

            var descriptionInput = inputSegment.AddInterpretter(TextInput<BlueprintUpload>.Quick(_focus, M.m<BlueprintUpload>(I => (I).WorkshopSubmission.Description),
                _locFile.Get("Input_ItemDescription", "Item description", true),
                new ToolTip(_locFile.Get("Input_ItemDescription_Tip", "The description you want to use for your entry.", true), 200),
                (I, s) =>
                {
                    if (I.PublishingLocked)
                    {
                        return;
                    }

                    I.WorkshopSubmission.Description = Strings.ShortenString(s, 8000, "");
                }));
            // The description uses a text area instead of a single-line input, and its text is
            // passed to ShortenString with 8000.
            descriptionInput.UseTextArea = true;
            descriptionInput.FadeOut = M.m<BlueprintUpload>((I) => I.PublishingLocked);


            var tagsTable = CreateTableSegment(5, 30);
            tagsTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
            tagsTable.NameWhereApplicable = _locFile.Get("Table_Tags", "Tags", true);

            tagsTable.SqueezeTable = false;
            // One toggle is built per entry in WorkshopTags.AvailableBlueprintTags. Each toggle's
            // label and subject are the tag string itself, and its checked state is read back from
            // TagsList through the last lambda.
            foreach (var tag in WorkshopTags.AvailableBlueprintTags)
            {
                var toggle = tagsTable.AddInterpretter(SubjectiveToggle<string>.Quick(tag, tag,
                    new ToolTip(_locFile.Get("Table_Tags_Tip", "Add or remove this tag from your item", true), 200),
                    (s, b) =>
                    {
                        if (_focus.PublishingLocked)
                        {
                            return;
                        }

                        if (b)
                        {
                            // The Contains check keeps a tag from being added twice when the
                            // toggle reports true for a tag that is already in TagsList.
                            if (!_focus.WorkshopSubmission.TagsList.Contains(s))
                            {
                                _focus.WorkshopSubmission.TagsList.Add(s);
                            }
                        }
                        else
                        {
                            _focus.WorkshopSubmission.TagsList.Remove(s);
                        }
                    },
                    (s => _focus.WorkshopSubmission.TagsList.Contains(s))));
                // The fade reads _focus rather than the toggle's string subject, because the lock
                // state belongs to the upload, not to the tag.
                toggle.FadeOut = M.m<string>((I) => _focus.PublishingLocked);
            }

            var tagListSegment = CreateStandardSegment();
            // Shows the result of GetTags wrapped in italic markup, so the chosen tags can be
            // checked after toggling.
            tagListSegment.AddInterpretter(SubjectiveDisplay<BlueprintUpload>.Quick(_focus, M.m<BlueprintUpload>(I => "<i>" + (I).WorkshopSubmission.GetTags() + "</i>"),
                _locFile.Get("Display_Tags_Tip", "The list of tags you're using", true)));

            CreateSpace();
            CreateHeader(_locFile.Get("Header_PreviewImage", "Preview image", true));
            var screenshotButtonSegment = CreateStandardHorizontalSegment();
            screenshotButtonSegment.SqueezeSides = true;

            var pickScreenshotButton = screenshotButtonSegment.AddInterpretter(SubjectiveButton<BlueprintUpload>.Quick(_focus, _locFile.Get("Button_PickAScreenshot", "Pick a screenshot to use as a preview image", true),
                new ToolTip(_locFile.Get("Button_PickAScreenshot_Tip", "You must pick a preview image for your upload", true), 200),
                (I) =>
                {
                    if (I.PublishingLocked)
                    {
                        return;
                    }

                    I.PickPreviewImage();
                }));
            // Both screenshot buttons fade once a screenshot is set, as well as while locked.
            // Their click handlers check only the lock, not whether a screenshot exists.
            pickScreenshotButton.FadeOut = M.m<BlueprintUpload>((I) => I.WorkshopSubmission.Screenshot != null || I.PublishingLocked);

            var spawnInDesignerButton = screenshotButtonSegment.AddInterpretter(SubjectiveButton<BlueprintUpload>.Quick(_focus, _locFile.Get("Button_SpawnInDesigner", "Spawn in designer to take a picture", true),
                new ToolTip(_locFile.Get("Button_SpawnInDesigner_Tip", "Spawn this design in designer mode. Press F12 to take a screenshot. Then navigate back to this menu. Your current inputs will be preserved.", true), 200),
                (I) =>
                {
                    if (I.PublishingLocked)
                    {
                        return;
                    }

                    I.LaunchDesignerToTakeScreenshot();
                }));
            spawnInDesignerButton.FadeOut = M.m<BlueprintUpload>((I) => I.WorkshopSubmission.Screenshot != null || I.PublishingLocked);

            var previewImageSegment = CreateStandardSegment();
            previewImageSegment.SqueezeSides = true;

            // Image is read through ?. so a missing Screenshot yields null instead of throwing.
            // The display is shown only when that image is non-null, and it is scaled with a
            // WidthFactor of 0.5.
            var previewImageDisplay = previewImageSegment.AddInterpretter(new TextureDisplayScaled(M.m<Texture2D>
                   (() => _focus.WorkshopSubmission.Screenshot?.Image),
                null)
            {
                WidthFactor = 0.5f
            });
            previewImageDisplay.SetConditionalDisplayFunction(() => _focus.WorkshopSubmission.Screenshot?.Image != null);

            CreateSpace();

            // A shared helper lays out the terms-of-service content between the preview image and
            // the publish button.
            TermsOfServiceUiLayout.Display(this, _focus);



            CreateSpace();
            var publishSegment = CreateStandardHorizontalSegment();
            publishSegment.SpaceBelow = 30;
            // Label priority is in-progress first, then already-published, then the cached error
            // string, and "Publish!" only when there is no error. For example, a completed publish
            // shows "Already published!" even if _errorString is non-empty.
            var publishButton = publishSegment.AddInterpretter(new SubjectiveButton<BlueprintUpload>(_focus, M.m<BlueprintUpload>((I) =>
                    {
                        if (I.PublishInProgress)
                        {
                            return _locFile.Get("Button_Publish_InProgress", "In progress!", true);
                        }

                        if (I.PublishingComplete)
                        {
                            return _locFile.Get("Button_Publish_AlreadyPublished", "Already published!", true);
                        }

                        return _hasErrors ? _errorString : _locFile.Get("Button_Publish_Publish", "Publish!", true);
                    }),
                null,
                null,
                (I) =>
                {
                    // A click is ignored while errors exist or publishing is locked; only when
                    // neither holds does Publish run.
                    if (_hasErrors)
                    {
                        return;
                    }

                    if (I.PublishingLocked)
                    {
                        return;
                    }

                    I.Publish();
                })
            );
            // The button fades under the same two conditions that make its click handler return
            // early.
            publishButton.FadeOut = M.m<BlueprintUpload>((I) =>
                {
                    return I.PublishingLocked || _hasErrors;
                });
        }
    }
}
