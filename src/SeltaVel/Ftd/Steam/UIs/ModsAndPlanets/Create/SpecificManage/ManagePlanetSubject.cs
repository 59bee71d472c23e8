/*
 * Planet counterpart of the mod management subject, wrapping a WorkshopPlanetUpload and a
 * ContentDeletor for its published file id. BrowseForReplacement opens a popup over the player's
 * planet folder; once a file is confirmed it loads that file as a planet with header and sets the
 * outgoing folder path from the loaded planet's file. DoUpload submits only when
 * GetStateBool(false) passes, and OpenBrowser shows the item's workshop page.
 */
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.Planets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.TreeSelection;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage
{
    public class ManagePlanetSubject : ILocked
    {
        public static ILocFile _locFile = Loc.GetFile("Modding_Create_ManagePlanetSubject");

        public readonly ContentDeletor Deletor;

        public ManagePlanetSubject(WorkshopPlanetUpload upload)
        {
            Upload = upload;
            Deletor = new ContentDeletor(upload.SteamInfo.m_nPublishedFileId);
        }

        public bool PublishingLocked => Upload.LockedForPublishing(false);

        public WorkshopPlanetUpload Upload { get; }

        public void BrowseForReplacement()
        {
            PlanetFolder playerPlanetFolder = GameFolders.GetPlayerPlanetFolder();
            TreeSelectorGuiElement<PlanetFile, PlanetFolder> fileBrowserFor = FtdGuiUtils.GetFileBrowserFor(playerPlanetFolder);
            SeltaVel.Ui.Special.PopUps.GuiPopUp.Instance.Add(new PopupTreeView(_locFile.Get("Popup_PickPlanetReplacement", "Pick planet replacement", true), fileBrowserFor,
                delegate(string s, bool b)
                {
                    // Cancelling the popup returns before anything loads, so the current outgoing
                    // path stays as it is.
                    if (!b) return;
                    // Unlike the mod picker, the chosen file is loaded first, and the outgoing
                    // path is taken from the loaded planet's File rather than from the raw
                    // selection.
                    var planet = playerPlanetFolder.GetFile(s, true).LoadPlanetWithHeader();
                    Upload.Outgoing.SetFolderPath(planet.File);
                }));
        }

        public void DoUpload()
        {
            if (Upload.GetStateBool(false)) Upload.SubmitChanges();
        }

        public void OpenBrowser()
        {
            SteamHelp.ViewOnWorkshop(Upload.SteamInfo.m_nPublishedFileId);
        }
    }
}
