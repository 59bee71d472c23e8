/*
 * Holds a file browser over the player's mod folder and turns the chosen mod file into an upload
 * screen. The constructor builds the browser, turns off its UI scaling and sends every selection
 * change to OnUpdate, which does nothing here so that subclasses can react. GetLoadResult builds
 * the confirm label from the current selection, and SelectionConfirmed stacks an UploadModUi,
 * built from that selection, over the current GUI.
 */
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificNew;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.FilesAndFolders;
using SeltaVel.Modding.Helper;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.TreeSelection;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.Root
{
    public class ModChoiceSubject
    {
        public static ILocFile _locFile = Loc.GetFile("Modding_Create_ModChoiceSubject");

        public TreeSelectorGuiElement<ModFile, ModFolder> TreeSelector;

        public ModChoiceSubject()
        {
            TreeSelector = FtdGuiUtils.GetFileBrowserFor<ModFile, ModFolder>(GameFolders.GetPlayerModFolder());
            TreeSelector.ScaleTheUi = false;
            // OnUpdate is virtual, so the callback registered here runs a derived class's override
            // when one exists.
            TreeSelector.SetOnSelectionChangedCallback(OnUpdate);
        }

        protected virtual void OnUpdate(ModFile obj)
        {
        }

        public void SelectionConfirmed()
        {
            new UploadModUi(new UploadModSubject(TreeSelector.CurrentData)).ActivateGui(GuiActivateType.Stack);
        }

        public string GetLoadResult()
        {
            // With nothing selected the label has no name; otherwise the selected mod's component
            // id name fills {0}, so a mod named Foo gives "Configure and upload Foo".
            if (TreeSelector.CurrentData != null)
                return _locFile.Format("Return_ConfigureName", "Configure and upload {0}", new object[] {TreeSelector.CurrentData.Header.ComponentId.Name});
            return _locFile.Get("Return_Configure", "Configure and upload", true);
        }
    }
}
