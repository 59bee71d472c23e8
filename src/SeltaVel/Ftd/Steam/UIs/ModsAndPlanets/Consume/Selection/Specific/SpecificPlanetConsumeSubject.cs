/*
 * Holds the state for installing one subscribed workshop planet: the cast subscription, a save
 * name seeded from its title, and a retriever to refresh after unsubscribing. When the downloaded
 * content has a planet header, the constructor searches the player's planet folder tree and
 * records an exact-version copy or an older copy on the upload's checker. Install opens a save
 * popup whose custom save goes through SaveMe, which installs the bundled blueprints, writes the
 * planet and runs the search again so those records take in the new file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.UnityCallbacks;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Steam.UIs.Routines.PlanetsAndMods;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.TreeSelection;
using Steamworks;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection.Specific
{
    public class SpecificPlanetConsumeSubject
    {
        public static ILocFile _locFile = Loc.GetFile("Modding_Consume_SpecificPlanetConsumeSubject");
        private readonly IRetriever _retriever;
        public WorkshopPlanetUpload Subscription;
        public string _subscriptionPlanetSaveName;

        public SpecificPlanetConsumeSubject(ISubscription subscription, IRetriever retriever)
        {
            this._retriever = retriever;
            // The cast throws InvalidCastException if the subscription is not a
            // WorkshopPlanetUpload.
            this.Subscription = (WorkshopPlanetUpload) subscription;
            this.Subscription.GetInstallInfo();
            this._subscriptionPlanetSaveName = this.Subscription.Title;
            // The search is skipped when the content is not downloaded or has no PlanetAndHeader,
            // because BeginSearch reads PlanetAndHeader.File.Header.
            if (!this.Subscription.ContentDownloaded || this.Subscription.Incoming.PlanetAndHeader == null)
                return;
            this.BeginSearch();
        }

        private void BeginSearch()
        {
            this.Search(GameFolders.GetPlayerPlanetFolder(), this.Subscription.Incoming, this.Subscription.Incoming.PlanetAndHeader.File.Header.PlanetIdentifier, this.Subscription.Incoming.PlanetAndHeader.File.Header.VersionIdentifier);
        }

        /// <summary>
        /// This is a depth-first search in which a folder's files are checked before its
        /// subfolders. It returns true at the first file whose planet and version identifiers both
        /// match, and that stops the whole search. A same-planet file with another version
        /// overwrites OutOfDatePlanetFile, so the last one found is kept. For example, v1 in the
        /// root and the current v2 in a subfolder gives OutOfDate = v1 and Matching = v2. Neither
        /// field is cleared first.
        /// </summary>
        private bool Search(PlanetFolder rootFolder, PlanetFileChecker upload, string PlanetGuid, string PlanetVersionGuid)
        {
            foreach (PlanetFile file in rootFolder.GetFiles())
            {
                if (file.Header.PlanetIdentifier == PlanetGuid)
                {
                    if (file.Header.VersionIdentifier == PlanetVersionGuid)
                    {
                        upload.MatchingPlanetFile = file;
                        return true;
                    }
                    upload.OutOfDatePlanetFile = file;
                }
            }
            foreach (PlanetFolder folder in ((System.Collections.IEnumerable) rootFolder.GetFolders()).Cast<PlanetFolder>())
            {
                if (this.Search(folder, upload, PlanetGuid, PlanetVersionGuid))
                    return true;
            }
            return false;
        }

        public void OpenBrowser() => OpenUrl.Open("http://steamcommunity.com/sharedfiles/filedetails/?id=" + this.Subscription._pushlishedFileId.m_PublishedFileId, false);

        public void Unsubscribe()
        {
            // Steam is asked to unsubscribe, then the retriever is refreshed.
            SteamUGC.UnsubscribeItem(this.Subscription._pushlishedFileId);
            this._retriever.Refresh();
        }

        public void Install()
        {
            PlanetFolder playerPlanetFolder = GameFolders.GetPlayerPlanetFolder();
            TreeSelectorGuiElement<PlanetFile, PlanetFolder> fileBrowserFor = FtdGuiUtils.GetFileBrowserFor(playerPlanetFolder);
            // The save-callback is a no-op. The popup gets the file to save from the downloaded
            // planet and offers the subscription title as the default name.
            PopupTreeViewSave<PlanetFile> popupTreeViewSave = new PopupTreeViewSave<PlanetFile>(SpecificPlanetConsumeSubject._locFile.Get("Popup_PickLocation", "Pick location to install planet", true), (ITreeSelectorGuiElement) fileBrowserFor, (Action<string, bool>) ((s, b2) => { }), (Func<PlanetFile>) (() =>
            {
                SeltaVel.Ftd.Planets.Planet planet = this.Subscription.Incoming.GetDownloadedPlanet();
                return planet.File;
            }), this.Subscription.Title);
            // The custom save function replaces the popup's own save, so choosing a location runs
            // SaveMe.
            popupTreeViewSave.CustomSaveFunction = new Func<IHasFileSource, bool>(this.SaveMe);
            GuiPopUp.Instance.Add((IPopup) popupTreeViewSave);
        }

        private bool SaveMe(IHasFileSource arg)
        {
            SeltaVel.Ftd.Planets.Planet planet = this.Subscription.Incoming.GetDownloadedPlanet();
            PlanetFile file = (PlanetFile) arg;
            // Blueprints are installed before the planet and keyed to the identifier from the
            // downloaded planet's header.
            if (this.Subscription.Incoming.HasBlueprintsToInstall)
                this.Subscription.Incoming.InstallBlueprints(planet.File.Header.PlanetIdentifier);
            this.Subscription.Incoming.InstallPlanet(file);
            GuiPopUp.Instance.Add((IPopup) new PopupInfo(SpecificPlanetConsumeSubject._locFile.Get("Popup_SaveCompleted", "Save completed", true), SpecificPlanetConsumeSubject._locFile.Get("Popup_SaveCompleted_Tip", "Planet saved.", true)));
            // The search runs again so that MatchingPlanetFile can pick up the file just written.
            this.BeginSearch();
            return true;
        }
    }
}
