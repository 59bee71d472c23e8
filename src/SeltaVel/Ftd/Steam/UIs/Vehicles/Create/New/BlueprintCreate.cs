/*
 * Holds a file-browser tree over the combined blueprint folder and opens the upload configuration
 * window for the blueprint picked in it. The constructor builds and refreshes the tree and then
 * checks whether a selection is already present. If so, it checks that the selected file still
 * exists and clears the selection if not. Upload goes ahead only when something is selected.
 */
using System;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New.Specific;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New
{

    public class BlueprintCreate
    {

        public SeltaVel.Ui.TreeSelection.TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> TreeSelector { get; }

        public BlueprintCreate()
        {
            var folder = GameFolders.GetCombinedBlueprintFolder(false);
            TreeSelector = FtdGuiUtils.GetFileBrowserFor(folder);

            TreeSelector.SetOnSelectionChangedCallback(new Action<BlueprintFile>(UpdateFileData));
            TreeSelector.ScaleTheUi = false;
            TreeSelector.Refresh();

            // A selection can already be present here. Its file source is refreshed first so that
            // Exists reflects the disk now, and a stale selection is cleared rather than passed
            // on.
            if (TreeSelector.HasSelection)
            {
                TreeSelector.CurrentData.FileSource.Refresh();

                if (TreeSelector.CurrentData.Exists)
                {
                    UpdateFileData(TreeSelector.CurrentData);
                }
                else
                {
                    TreeSelector.ClearSelection();
                }
            }
        }

        private void UpdateFileData(BlueprintFile file)
        {
        }

        public void AcceptSelectionAndConfigureUpload()
        {
            // With no selection nothing happens. Otherwise a new BlueprintUpload is made for the
            // selected file and its window is stacked on the current GUI.
            if (TreeSelector.HasSelection)
            {
                (new BlueprintUploadUi(new BlueprintUpload(TreeSelector.CurrentData))).ActivateGui(GuiActivateType.Stack);
            }
        }
    }
}
