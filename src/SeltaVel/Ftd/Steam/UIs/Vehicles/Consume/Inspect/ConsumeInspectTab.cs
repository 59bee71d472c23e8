/*
 * Builds the one tab of the inspect window: the subscription's description, tags and preview
 * image, then a row of buttons whose visibility follows the download routine's state. While the
 * state is Idle, it offers Download, View on workshop and Unsubscribe. While Working, it shows a
 * percentage readout. Once the file is ready, it offers saving to disk or spawning in the
 * designer. A status button, shown in every state except Idle, reports progress or failure and
 * resets the routine when clicked.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Common.Modes;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Steam.UIs.Routines.Blueprints;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.TreeSelection;
using UnityEngine;

using UnityEngine.UI;
using SeltaVel.Ftd.Modes.Changing;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Inspect
{
    public class ConsumeInspectTab : SuperScreen<ConsumeInspectSubject>
    {
        public static ILocFile _locFile;

        static ConsumeInspectTab()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Vehicles_ConsumeInspectTab");
        }

        public ConsumeInspectTab(ConsoleWindow window, ConsumeInspectSubject focus) : base(window, focus) {}

        public override void OnDeactivateGui()
        {
            base.OnDeactivateGui();
            // A downloaded but unsaved file model is dropped when the GUI deactivates, so saving
            // or launching the designer has to happen while the tab is open.
            _focus.CancelDownload();
        }

        public override void Build()
        {
            var segment = CreateStandardSegment();
            var descriptionDisplay = segment.AddInterpretter(SubjectiveDisplay<SubscriptionInfo>.Quick(_focus.Subscription, M.mEvalOnce<SubscriptionInfo>(I => I.Description)));
            descriptionDisplay.Justify = TextAnchor.UpperLeft;
            // The Steam tag string is shown exactly as stored, wrapped in italic brackets.
            segment.AddInterpretter(SubjectiveDisplay<SubscriptionInfo>.Quick(_focus.Subscription, M.mEvalOnce<SubscriptionInfo>(I => "<i>[" + I.SteamInfo.m_rgchTags + "]</i>") ));
            var texture=segment.AddInterpretter(new TextureDisplayScaled(M.m<Texture2D>(() => _focus.Subscription.Texture)));
            // The preview image is hidden while the subscription has no texture.
            texture.SetConditionalDisplayFunction(() => _focus.Subscription.Texture != null);


            CreateSpace();
            var buttonSegment = CreateStandardHorizontalSegment();
            buttonSegment.SpaceBelow = 30f;

            var downloadButton = buttonSegment.AddInterpretter(SubjectiveButton<ConsumeInspectSubject>.Quick(_focus, _locFile.Get("Button_Download", "Download"), 
            new ToolTip(_locFile.Get("Button_Download_Tip", "Download the blueprint. You'll then be able to chose if/where to save it."))
                , I => I.Download()));
            // Download, view and unsubscribe all share the Idle condition, so they vanish together
            // once a download starts and return only when the state is Idle again.
            downloadButton.SetConditionalDisplayFunction(() => _focus.DownloadRoutine.State == ActionProgress.Idle);

            // The web address is written into the tooltip once, when the tab is built.
            var viewOnWorkshopButton = buttonSegment.AddInterpretter(SubjectiveButton<ConsumeInspectSubject>.Quick(_focus, _locFile.Get("Button_ViewOnWorkshop", "View on workshop"),
            new ToolTip(_locFile.Format("Button_ViewOnWorkshop_Tip", "Open a web browser to view on Steam Workshop ({0})", _focus.Subscription.WebAddress))
                , I => I.ViewOnWorkshop()));
            viewOnWorkshopButton.SetConditionalDisplayFunction(() => _focus.DownloadRoutine.State == ActionProgress.Idle);

            var unsubscribeButton = buttonSegment.AddInterpretter(SubjectiveButton<ConsumeInspectSubject>.Quick(_focus, _locFile.Get("Button_Unsubscribe", "Unsubscribe"),
            new ToolTip(_locFile.Get("Button_Unsubscribe_Tip", "Unsubscribe from this item on the workshop" ))
                , I =>
                {
                    I.Unsubscribe();
                    // The inspect window closes straight after the unsubscribe request and content
                    // refresh are issued.
                    Window.CloseWindow();
                })); 
            unsubscribeButton.SetConditionalDisplayFunction(() => _focus.DownloadRoutine.State == ActionProgress.Idle);

            // The fraction is scaled and rounded. For example, 0.456 becomes 45.6, which rounds to
            // 46 and shows "46% Completed". Clicking it does nothing, and it always fades.
            var progressButton = buttonSegment.AddInterpretter(new SubjectiveButton<ConsumeInspectSubject>(_focus, 
               M.m<ConsumeInspectSubject>(I => _locFile.Format("Button_%Completed", "{0}% Completed", Mathf.Round(I.DownloadRoutine.GetPercentageDownloaded()*100f))) , M.m<ConsumeInspectSubject>(new ToolTip(_locFile.Get("Button_%Completed_Tip", "Currently downloading the blueprint"))),
               null, I => { }, new string[0]));
            progressButton.SetConditionalDisplayFunction(() => _focus.DownloadRoutine.State == ActionProgress.Working);
            progressButton.FadeOut = M.m<ConsumeInspectSubject>(true);

            var saveButton = buttonSegment.AddInterpretter(new SubjectiveButton<ConsumeInspectSubject>(_focus, M.m<ConsumeInspectSubject>(_locFile.Get("Button_SaveBlueprint", "Save blueprint to disk")),
              M.m<ConsumeInspectSubject>(new ToolTip(_locFile.Get("Button_SaveBlueprint_Tip", "Pick where to save."))),
                null,
                I =>
                {
                    // The popup browses the player blueprint folder. It suggests the Steam title,
                    // cleaned into a filename without full stops. The first callback is empty.
                    var popup = new PopupTreeViewSave<BlueprintFileModel>(_locFile.Get("Popup_SaveWorkshopBlueprint", "Save workshop blueprint") , 
                        Assets.Scripts.Gui.FtdGuiUtils.GetFileBrowserFor(GameFolders.GetPlayerBlueprintFolderOnly()) ,
                        (s, b) => { }, 
                        s =>
                        {
                           // This callback supplies what gets saved. It renames both the blueprint
                           // and the file model to the chosen name s. If no file model exists, it
                           // returns null.
                           var file= I.DownloadRoutine.FileModel;
                            if (file != null)
                            {
                                file.Blueprint.blueprintName = s;
                                file.Name = s;
                            }
                            return file;
                        },
                        SeltaVel.Core.Help.Strings.CleanStringFilenameNoFullStop(I.Subscription.SteamInfo.m_rgchTitle)
                        );
                    GuiPopUp.Instance.Add(popup);
                    popup.FocusFileByName();
                }));
            saveButton.SetConditionalDisplayFunction(() => _focus.DownloadRoutine.FileIsReady);

            var designerButton = buttonSegment.AddInterpretter(new SubjectiveButton<ConsumeInspectSubject>(_focus, M.m<ConsumeInspectSubject>(_locFile.Get("Button_LaunchDesigner", "Launch designer")),
                M.m<ConsumeInspectSubject>(new ToolTip(_locFile.Get("Button_LaunchDesigner_Tip", "Spawn this in designer, without saving it anywhere. You can save it in designer."))),
                null,
                I =>
                {
                    // Readiness is checked again at click time, so a designer request is built
                    // only while FileModel is ready.
                    if (I.DownloadRoutine.FileIsReady)
                    {
                        // The downloaded blueprint goes straight to the mode change without being
                        // written to disk.
                        var b = new DesignerLoadRequest
                        {
                            ToSpawn = I.DownloadRoutine.FileModel.Blueprint
                        };
                       ModeChanger.Instance.InitiateChangeSequence(b);
                    }
                }));
            designerButton.SetConditionalDisplayFunction(() => _focus.DownloadRoutine.FileIsReady);

            // The label cascades through the states. Working gives the cancel text and Failed
            // gives the reset text. Done splits three ways: ready, broken (corrupted), or neither
            // (failed to get). Any other state gives an empty label.
            var bteBtn = buttonSegment.AddInterpretter(new SubjectiveButton<ConsumeInspectSubject>(_focus, M.m<ConsumeInspectSubject>(I =>
            {
                var routine  = I.DownloadRoutine;
                if (routine.State == ActionProgress.Working)
                {
                    return _locFile.Get("Button_Download_InProgress", "Download in progress- click to cancel");
                }
                if (routine.State == ActionProgress.Failed)
                {
                    return _locFile.Get("Button_Download_Failed", "Downloader failed- click to reset and retry");
                }
                if (routine.State== ActionProgress.Done)
                {
                    if (routine.FileIsReady)
                    {
                        return _locFile.Get("Button_Download_FileReadyToGo", "File is ready to go");
                    }
                    if (routine.FileIsBroken)
                    {
                        return _locFile.Get("Button_Download_Corrupted", "File is corrupted. Click to remove.");
                    }
                    return _locFile.Get("Button_Download_FailedToGet", "Failed to get file. Click to reset and retry.");
                }

                return "";
        }), M.m<ConsumeInspectSubject>(new ToolTip(_locFile.Get("Button_Download_Tip2", "Reset the downloader in case something went wrong"))),
                null, I =>
                {
                    // Every label leads to the same action, so clicking even while the file is
                    // ready discards it and replaces the routine.
                    I.CancelDownload();
                }));
            bteBtn.SetConditionalDisplayFunction(() => _focus.DownloadRoutine.State != ActionProgress.Idle);
            // The button fades once the file is ready, while the save and designer buttons take
            // over.
            bteBtn.FadeOut = M.m<ConsumeInspectSubject>(I => I.DownloadRoutine.FileIsReady);
        }
    }
}
