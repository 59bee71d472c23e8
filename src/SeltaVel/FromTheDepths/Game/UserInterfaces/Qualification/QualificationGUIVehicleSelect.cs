/*
 * Draws the qualification panel where the player picks a blueprint to add as a vehicle under test
 * and edits the vehicles already added. Show is the entry point and must run inside an IMGUI pass,
 * since every step uses GUI or GUILayout calls. It asks the inherited test manager once whether
 * the test specification can be edited and passes that flag to both panels. The left panel hosts a
 * tree file browser whose callback fills two selection fields, which the add button and the
 * resource panel then read. The right panel walks the VUT manager's specs by index, offering
 * reordering, removal and a spawn altitude choice when editable, and read-only details otherwise.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using Assets.Scripts.Gui;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.TreeSelection;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification
{
    public class QualificationGUIVehicleSelect : QualificationSubGUI
    {
        /// <summary>
        /// Shared by every instance; each lookup in this class passes a key together with a default
        /// English text.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Runs once before the type is first used, so the localisation file is resolved before any
        /// Show call reads it.
        /// </summary>
        static QualificationGUIVehicleSelect()
        {
            QualificationGUIVehicleSelect._locFile = Loc.GetFile("Qualification_QualGUI_VehicleSelect");
        }

        /// <summary>
        /// The browser is built once per instance over the combined blueprint folder, so the panel
        /// keeps its tree state between GUI passes.
        /// </summary>
        public QualificationGUIVehicleSelect()
        {
            BlueprintFolder combinedBlueprintFolder = GameFolders.GetCombinedBlueprintFolder(false);
            this._treeSelector = FtdGuiUtils.GetFileBrowserFor(combinedBlueprintFolder);
        }

        /// <summary>
        /// Set together with _currentlySelectedFile by UpdateFileData: both are null, or both
        /// describe the same existing file.
        /// </summary>
        private Blueprint _currentlySelectedBlueprint = null;

        private BlueprintFile _currentlySelectedFile = null;

        private TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> _treeSelector;

        public void OnActivateGui()
        {
        }

        public void OnDeactivateGui()
        {
        }

        /// <summary>
        /// Reads the selection from the browser's CurrentData rather than from its argument; a
        /// missing or deleted file clears both fields, so the add button and the resource panel
        /// disappear.
        /// </summary>
        private void UpdateFileData(BlueprintFile file)
        {
            if (this._treeSelector.CurrentData == null || !this._treeSelector.CurrentData.Exists)
            {
                this._currentlySelectedBlueprint = null;
                this._currentlySelectedFile = null;
            }
            else
            {
                this._currentlySelectedBlueprint = this._treeSelector.CurrentData.Load(true);
                this._currentlySelectedBlueprint.CalculateResourceCost(ValueQueryType.None);
                this._currentlySelectedFile = this._treeSelector.CurrentData;
            }
        }

        public void Show()
        {
            // Read once per pass so both panels agree on whether controls are editable.
            bool editable = this.iTestManager.CanTestSpecBeEdited();
            this.ShowNewVUTSelector(editable);
            this.ShowExistingVUTInfo(editable);
        }

        private void ShowNewVUTSelector(bool editable)
        {
            GUILayout.BeginArea(SO.R_treeBrowserPanel, QualificationGUIVehicleSelect._locFile.Get("Area_VehicleToTest", "Vehicle to test", true), GUI.skin.window);
            if (editable)
            {
                // UpdateFileData is handed to the browser as its callback, which is the only place
                // the two selection fields get filled.
                this._treeSelector.OnGui(SO.R_treeSelector, new Action<BlueprintFile>(this.UpdateFileData));
                if (this._currentlySelectedBlueprint != null)
                {
                    // With spare capacity the button adds the selection; with none, a red button
                    // is shown instead that only plays the failure sound.
                    if (this.iTestManager.GetTestSpecificationGUIInterface().GetVUTManagerGUIInterface().VutCapacity > 0)
                    {
                        if (GUI.Button(SO.R_addNewVUTButton, QualificationGUIVehicleSelect._locFile.Format("Button_AddToTestSet", "Add {0} to test set", new object[]
                        {
                            this._currentlySelectedBlueprint.blueprintName
                        })))
                        {
                            // The new spec pairs the selected file with the already loaded
                            // blueprint; AddVUT's result only chooses between the success and
                            // failure sounds.
                            if (this.iTestManager.GetTestSpecificationGUIInterface().GetVUTManagerGUIInterface().AddVUT(new VUTSpec
                            {
                                File = this._currentlySelectedFile,
                                Blueprint = this._currentlySelectedBlueprint
                            }))
                            {
                                GUISoundManager.GetSingleton().PlayBeep();
                            }
                            else
                            {
                                GUISoundManager.GetSingleton().PlayFailure();
                            }
                        }
                    }
                    else if (GUI.Button(SO.R_addNewVUTButton, QualificationGUIVehicleSelect._locFile.Get("Button_ExtraTestVehicles", "No capacity for extra test vehicles", true), "buttonred"))
                    {
                        GUISoundManager.GetSingleton().PlayFailure();
                    }
                }
            }
            else if (GUILayout.Button(QualificationGUIVehicleSelect._locFile.Get("Button_ClearAllRecordedTestResults", "Cannot edit the test specification whilst tests are in progress. Click here to wipe the test specification and clear all recorded test results.", true), SO.ResetButton, new GUILayoutOption[0]))
            {
                // Reached only when editing is locked; the editable flag is read again on the next
                // pass, so a successful reset unlocks the selector from then on.
                if (this.iTestManager.FullReset())
                {
                    GUISoundManager.GetSingleton().PlayBeep();
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }
            GUILayout.EndArea();
            // Drawn after EndArea at a fixed screen position, and still shown when editing is
            // locked, as long as a blueprint was selected earlier.
            if (this._currentlySelectedBlueprint != null)
            {
                GUI_Resources.Instance.ShowInPanel(20, 400, this._currentlySelectedBlueprint.CalculateResourceCost(ValueQueryType.IncludeDrones).Material);
            }
        }

        private void ShowExistingVUTInfo(bool editable)
        {
            I_GUI_QualTestSpec testSpecificationGUIInterface = this.iTestManager.GetTestSpecificationGUIInterface();
            I_GUI_VUTManager vutmanagerGUIInterface = testSpecificationGUIInterface.GetVUTManagerGUIInterface();
            // Captured once before the loop; a removal leaves the loop straight away through the
            // return below, so the count never outlives the list it came from.
            int vutCount = vutmanagerGUIInterface.VutCount;
            GUILayout.BeginArea(SO.R_VutDisplayPanel);
            for (int i = 0; i < vutCount; i++)
            {
                VUTSpec spec = vutmanagerGUIInterface.GetSpec(i);
                // Each spec is drawn as one vertical box, whose rectangle is later used to place
                // the close button.
                GUILayout.BeginVertical(new GUIContent(""), SO.VUTBoxStyle, new GUILayoutOption[0]);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Box(spec.Blueprint.blueprintName, new GUILayoutOption[0]);
                GUILayout.Box(QualificationGUIVehicleSelect._locFile.Format("String_Version", "v{0}", new object[]{spec.Blueprint.blueprintVersion.ToString()}), new GUILayoutOption[0]);
                GUILayout.Space(30f);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                // The cost is recalculated from the blueprint on every pass, including drones, and
                // converted to resource points for display.
                GUILayout.Box(QualificationGUIVehicleSelect._locFile.Format("Box_ResourceCost", "Resource Cost: {0} RP", new object[]{spec.Blueprint.CalculateResourceCost(ValueQueryType.IncludeDrones).ConvertToResourcePointCost()}), new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                if (editable)
                {
                    GUILayout.BeginVertical(new GUILayoutOption[0]);
                    // Up only from the second row and down only before the last: with three specs,
                    // row 0 shows only down, row 2 only up and row 1 both.
                    if (i > 0 && GUILayout.Button(new GUIContent("", null, "ttUp"), SO.UpButtonStyle, new GUILayoutOption[0]))
                    {
                        if (vutmanagerGUIInterface.MoveUp(i))
                        {
                            GUISoundManager.GetSingleton().PlayBeep();
                        }
                        else
                        {
                            GUISoundManager.GetSingleton().PlayFailure();
                        }
                    }
                    if (i < vutCount - 1 && GUILayout.Button(new GUIContent("", null, "ttUp"), SO.DownButtonStyle, new GUILayoutOption[0]))
                    {
                        if (vutmanagerGUIInterface.MoveDown(i))
                        {
                            GUISoundManager.GetSingleton().PlayBeep();
                        }
                        else
                        {
                            GUISoundManager.GetSingleton().PlayFailure();
                        }
                    }
                    GUILayout.EndVertical();
                }
                GUILayout.EndHorizontal();
                GUILayout.Space(10f);
                
                
                
                GUILayout.Label(QualificationGUIVehicleSelect._locFile.Get("Label_AltitudeOf", "Choose the altitude of the test vehicle", true), new GUILayoutOption[0]);
                
                // Each toggle is drawn switched on only for the current altitude, so after the
                // pass the current altitude's flag stays true unless the player clicks it off, and
                // any other flag is true only when the player clicked that toggle.
                bool changedUW = false;
                bool changedSL = false;
                bool changedLA = false;
                bool changedHA = false;
                bool changedSpace = false;
                
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                if (editable)
                {
                    changedUW = GUILayout.Toggle(spec.SpawnAltitude == enumTestSpawnAltitde.UnderWater, QualificationGUIVehicleSelect._locFile.Get("Toggle_Underwater", "Underwater", true), new GUILayoutOption[0]);
                    GUILayout.FlexibleSpace();
                    changedSL = GUILayout.Toggle(spec.SpawnAltitude == enumTestSpawnAltitde.SeaLevel, QualificationGUIVehicleSelect._locFile.Get("Toggle_SeaLevel", "Sea level", true), new GUILayoutOption[0]);
                    GUILayout.FlexibleSpace();
                    changedLA = GUILayout.Toggle(spec.SpawnAltitude == enumTestSpawnAltitde.LowAir, QualificationGUIVehicleSelect._locFile.Get("Toggle_LowAir", "Low Air", true), new GUILayoutOption[0]);
                    GUILayout.FlexibleSpace();
                    changedHA = GUILayout.Toggle(spec.SpawnAltitude == enumTestSpawnAltitde.HighAir, QualificationGUIVehicleSelect._locFile.Get("Toggle_HighAir", "High Air", true), new GUILayoutOption[0]);
                    GUILayout.FlexibleSpace();
                    changedSpace = GUILayout.Toggle(spec.SpawnAltitude == enumTestSpawnAltitde.Space, QualificationGUIVehicleSelect._locFile.Get("Toggle_Space", "Space", true), new GUILayoutOption[0]);
                    GUILayout.FlexibleSpace();
                }
                else
                {
                    // Locked mode shows a single ticked toggle for the current altitude, centred
                    // between flexible spaces; its return value is discarded, so clicking it
                    // changes nothing.
                    GUILayout.FlexibleSpace();
                    if (spec.SpawnAltitude == enumTestSpawnAltitde.UnderWater)
                    {
                        GUILayout.Toggle(true, QualificationGUIVehicleSelect._locFile.Get("Toggle_Underwater", "Underwater", true), new GUILayoutOption[0]);
                    }
                    else if (spec.SpawnAltitude == enumTestSpawnAltitde.SeaLevel)
                    {
                        GUILayout.Toggle(true, QualificationGUIVehicleSelect._locFile.Get("Toggle_SeaLevel", "Sea level", true), new GUILayoutOption[0]);
                    }
                    else if (spec.SpawnAltitude == enumTestSpawnAltitde.LowAir)
                    {
                        GUILayout.Toggle(true, QualificationGUIVehicleSelect._locFile.Get("Toggle_LowAir", "Low Air", true), new GUILayoutOption[0]);
                    }
                    else if (spec.SpawnAltitude == enumTestSpawnAltitde.HighAir)
                    {
                        GUILayout.Toggle(true, QualificationGUIVehicleSelect._locFile.Get("Toggle_HighAir", "High Air", true), new GUILayoutOption[0]);
                    }
                    else if (spec.SpawnAltitude == enumTestSpawnAltitde.Space)
                    {
                        GUILayout.Toggle(true, QualificationGUIVehicleSelect._locFile.Get("Toggle_Space", "Space", true), new GUILayoutOption[0]);
                    }
                    GUILayout.FlexibleSpace();
                }
                GUILayout.EndHorizontal();
                
                
                GUILayout.EndVertical();
                
                // GetLastRect returns the rectangle of the vertical box just closed, so the close
                // button sits on that spec's box.
                if (editable && GuiCommon.DisplayCloseButton(GUILayoutUtility.GetLastRect()))
                {
                    GUISoundManager.GetSingleton().PlayBeep();
                    vutmanagerGUIInterface.RemoveSpec(i);
                    // EndArea is called before returning so it still matches the BeginArea above;
                    // the remaining rows are skipped for this pass because removal shifts their
                    // indices.
                    GUILayout.EndArea();
                    return;
                }
                
                GUILayout.FlexibleSpace();
                if (editable)
                {
                    // Applied after the close button check, so a removed spec is never updated.
                    // The first branch whose altitude differs from the current one and whose
                    // toggle is on wins. Example: at SeaLevel, clicking Space leaves changedSL and
                    // changedSpace true; the SeaLevel branch is skipped because it matches the
                    // current altitude, and the Space branch sets Space. Clicking the current
                    // toggle off turns no flag on, so the altitude cannot be cleared.
                    if (spec.SpawnAltitude != enumTestSpawnAltitde.UnderWater && changedUW)
                    {
                        spec.SpawnAltitude = enumTestSpawnAltitde.UnderWater;
                    }
                    else if (spec.SpawnAltitude != enumTestSpawnAltitde.SeaLevel && changedSL)
                    {
                        spec.SpawnAltitude = enumTestSpawnAltitde.SeaLevel;
                    }
                    else if (spec.SpawnAltitude != enumTestSpawnAltitde.LowAir && changedLA)
                    {
                        spec.SpawnAltitude = enumTestSpawnAltitde.LowAir;
                    }
                    else if (spec.SpawnAltitude != enumTestSpawnAltitde.HighAir && changedHA)
                    {
                        spec.SpawnAltitude = enumTestSpawnAltitde.HighAir;
                    }
                    else if (spec.SpawnAltitude != enumTestSpawnAltitde.Space && changedSpace)
                    {
                        spec.SpawnAltitude = enumTestSpawnAltitde.Space;
                    }
                }
            }
            // Closes the area opened before the loop on the normal path, when no spec was removed.
            GUILayout.EndArea();
        }
    }
    
}
