/*
 * Backs the manage screen for a mod already published on the Steam Workshop. It wraps one
 * WorkshopModUpload and a ContentDeletor tied to the same published file id. The tab's buttons
 * call into it: PickAReplacement opens a popup browser over the player's mod folder and, once a
 * pick is confirmed, points the upload's outgoing folder at the chosen file. UploadChanges submits
 * only when the upload's state check passes, and OpenBrowser shows the item's workshop page. The
 * tab reads PublishingLocked to ignore and fade change-note edits.
 */
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.FilesAndFolders;
using SeltaVel.Modding.Helper;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.TreeSelection;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage
{
    public class ManageModSubject : ILocked
    {
        public static ILocFile _locFile = Loc.GetFile("Modding_Create_ManageModSubject");

        public readonly ContentDeletor Deletor;

        public ManageModSubject(WorkshopModUpload upload)
        {
            Upload = upload;
            // The deletor takes the published id once, at construction; it does not read the id
            // again later.
            Deletor = new ContentDeletor(upload.SteamInfo.m_nPublishedFileId);
        }

        public WorkshopModUpload Upload { get; }

        public bool PublishingLocked => Upload.LockedForPublishing(false);

        public void PickAReplacement()
        {
            ModFolder playerModFolder = GameFolders.GetPlayerModFolder();
            TreeSelectorGuiElement<ModFile, ModFolder> fileBrowserFor = FtdGuiUtils.GetFileBrowserFor<ModFile, ModFolder>(playerModFolder);
            SeltaVel.Ui.Special.PopUps.GuiPopUp.Instance.Add(new PopupTreeView(_locFile.Get("Popup_PickModReplacement", "Pick mod replacement", true), fileBrowserFor,
                delegate(string s, bool b)
                {
                    // The popup passes the picked path and a confirmation flag; a cancelled pick
                    // leaves the outgoing folder unchanged.
                    if (b) Upload.Outgoing.SetFolderPath(playerModFolder.GetFile(s, false));
                }));
        }

        public void UploadChanges()
        {
            // Submission is gated on GetStateBool(false), so a click while that check fails does
            // nothing.
            if (Upload.GetStateBool(false)) Upload.SubmitChanges();
        }

        public void OpenBrowser()
        {
            SteamHelp.ViewOnWorkshop(Upload.SteamInfo.m_nPublishedFileId);
        }
    }
}
