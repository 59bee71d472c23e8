/*
 * Backs the sub-object load and save window. It keeps a file tree over the sub-object folder and
 * turns the selected blueprint into TheSubObject. It then hands that to the build singleton
 * through SetLoadConstructable, so it becomes the thing being placed. Saving goes through a pop-up
 * whose callback selects the written file and reloads it. UpdateTo rewrites the loaded blueprint's
 * type in place before handing it over again.
 */
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.TreeSelection;

namespace SeltaVel.Ftd.Avatar.Build
{
    public class SubObjectEditor
    {
        public static ILocFile _locFile = Loc.GetFile("Avatar_Build_SubObjectEditor");

        public TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> Tree { get; private set; }

        public MainConstruct Construct;
        public SubConstruct SubConstructBeingBuiltOn;
        public SavedSubObject TheSubObject;

        public SubObjectEditor(MainConstruct c, AllConstruct cBuildingOn)
        {
            var folder = GameFolders.GetSubObjectFolder();

            Construct = c;

            // Building on the main construct leaves SubConstructBeingBuiltOn null, which the UI
            // uses to hide the save-current button.
            if (!cBuildingOn.IsMain)
            {
                SubConstructBeingBuiltOn = (SubConstruct)cBuildingOn;
            }
            else
            {
                SubConstructBeingBuiltOn = null;
            }

            Tree = FtdGuiUtils.GetFileBrowserFor(folder);
            Tree.SetOnSelectionChangedCallback(OnChange);
            Tree.ScaleTheUi = false;

            // A valid pending subconstructable from the build state wins over the tree selection,
            // so reopening the window keeps what the player was placing. Otherwise an existing
            // selected file is loaded.
            if ((cBuild.GetSingleton().BuildingWith.SubconstructableToLoad != null) && (cBuild.GetSingleton().BuildingWith.SubconstructableToLoad.IsValid))
            {
                TheSubObject = cBuild.GetSingleton().BuildingWith.SubconstructableToLoad;
                cBuild.GetSingleton().SetLoadConstructable(TheSubObject);
            }
            else
            {
                if (Tree.HasSelection)
                {
                    if (Tree.CurrentData.Exists)
                    {
                        OnChange(Tree.CurrentData);
                    }
                }
            }
        }

        private void OnChange(BlueprintFile obj)
        {
            // Selection changes are ignored while a pop-up is in use. ForceOnChange does the same
            // load without that check, and the save callbacks use it after selecting the written
            // file.
            if (!GuiPopUp.Instance.InUse)
            {
                Blueprint blueprint = Tree.CurrentData.Load(false);
                TheSubObject = new SavedSubObject(blueprint);

                cBuild.GetSingleton().SetLoadConstructable(TheSubObject);
            }
        }

        private void ForceOnChange(BlueprintFile obj)
        {
            Blueprint blueprint = Tree.CurrentData.Load(false);
            TheSubObject = new SavedSubObject(blueprint);

            cBuild.GetSingleton().SetLoadConstructable(TheSubObject);
        }

        public void SaveThisOne(SubConstruct sc)
        {
            var folder = GameFolders.GetSubObjectFolder();

            var duppopup = new PopupTreeViewSave<BlueprintFileModel>(_locFile.Get("Popup_Save", "Save subobject", true), FtdGuiUtils.GetFileBrowserFor(folder), delegate (string s, bool b)
            {
                if (b)
                {
                    Tree.SelectIfExists(s);
                    ForceOnChange(Tree.CurrentData);
					
					// The cost includes nested sub-objects, and the achievement needs more than
					// 50000 material, so exactly 50000 does not count.
					if (sc.AllBasics.CalculateCost(ValueQueryType.IncludeSubObjects).MaterialCost > 50000f)
						AchievementLogger.TrySetAchievement("HEAVY_WEAPONS");
                }
            }, (string s) => GetSubConstructFileModel(s, sc), sc.SubConstructName);

            GuiPopUp.Instance.Add(duppopup);

            duppopup.FocusFileByName();
        }

        public void Accept()
        {
            Blueprint blueprint = Tree.CurrentData.Load(false);

            cBuild.GetSingleton().SetLoadConstructable(new SavedSubObject(blueprint));
        }

        private BlueprintFileModel GetSubConstructFileModel(string name, SubConstruct subconstruct)
        {
            // Side effect: the sub-construct in the world takes the name chosen in the dialog
            // before it is serialised.
            subconstruct.SubConstructName = name;
            Blueprint saveToBlueprint = new Blueprint(subconstruct.CreatorDetails);
            CSave.SaveConstructablePieceByPieceToBlueprint(subconstruct, saveToBlueprint, false);
            var bluemodel = saveToBlueprint.GenerateBlueprintFileModel(name);
            return bluemodel;
        }

        public void UpdateTo(ItemDefinition constructItemDefinition, ItemDefinition blockItemDefinition)
        {
            var blueprint = TheSubObject.Blueprint;

            // Edits the blueprint held by TheSubObject in place: ItemNumber selects the
            // sub-construct part and the first block id the block part. The UI only offers this
            // while a valid sub-object is loaded.
            blueprint.ItemNumber = constructItemDefinition.ComponentId.RuntimeId;

            blueprint.BlockIds[0] = blockItemDefinition.ComponentId.RuntimeId;

            cBuild.GetSingleton().SetLoadConstructable(TheSubObject);
        }

        public void ResaveSelected()
        {
            var folder = GameFolders.GetSubObjectFolder();

            var popup = new PopupTreeViewSave<BlueprintFileModel>(_locFile.Get("Popup_Resave", "Resave subobject", true), FtdGuiUtils.GetFileBrowserFor(folder), delegate (string s, bool b)
            {
                if (b)
                {
                    Tree.SelectIfExists(s);
                    ForceOnChange(Tree.CurrentData);
                }
            }, GetSubConstructFileModelForSelected, TheSubObject.Name);

            GuiPopUp.Instance.Add(popup);

            popup.FocusFileByName();
        }

        private BlueprintFileModel GetSubConstructFileModelForSelected(string name)
        {
            var bluemodel = TheSubObject.Blueprint.GenerateBlueprintFileModel(name);
            return bluemodel;
        }
    }
}
