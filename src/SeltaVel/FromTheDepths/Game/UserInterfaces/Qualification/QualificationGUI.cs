/*
 * A singleton qualification-testing window drawn with Unity's immediate-mode GUI. It hands its tab
 * contents to three sub-GUIs, which share the SO layout asset, the test manager and a link back to
 * this window. The instance is created lazily. Its constructor registers it with GuiDisplayer as
 * an opportunistic GUI, and OnSceneChanged unregisters it and clears the instance, so the next
 * access builds a fresh one. Setup must run before activation or OnGui, because the sub-GUIs and
 * test manager stay null until then. When the window is not showing, OnGui draws only the monitor
 * overlay, and only while tests are running.
 */
using Localisation = SeltaVel.Localisation.Loc;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.ScriptableObjects;
using SeltaVel.Localisation;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification
{
    public class QualificationGUI : SingleSceneInstanceGui, I_QualSubGUI_QualGUI
    {
        public static ILocFile _locFile = Loc.GetFile("Qualification_QualGUI");

        public override void OnSceneChanged()
        {
            _instance = null;
            GuiDisplayer.GetSingleton().RemoveOpportunisticGui(this);
        }

        private static QualificationGUI _instance = null;

        /// <summary>
        /// Starts on the vehicle-select tab; ChangeTab and the tab buttons overwrite it.
        /// </summary>
        private enumQualGUITab _tab = enumQualGUITab.VehicleSelect;
        private QualificationGUIVehicleSelect _vehicleSelect = null;
        private QualificationGUITestSetup _testSetup = null;
        private QualificationGUIMonitor _monitor = null;

        public SO_QualGUI SO;
        private I_GUI_TestManager i_GUI_TestManager;
            
        public static QualificationGUI Instance
        {
            // Builds the instance on first access, which also registers it with the displayer
            // through the constructor.
            get { return _instance ?? ( _instance = new QualificationGUI()); }
        }

        private QualificationGUI()
        {
            SO = LazyLoader.QualificationGui.Get();
            GuiDisplayer.GetSingleton().AddOpportunisticGui(this);
        }

        /// <summary>
        /// When true, ShowTab draws no tab content. Each tab button resets it to false, and nothing
        /// in this class sets it to true.
        /// </summary>
        public bool Hidden { get; set; }

        public override void SetGuiSettings() {}

        public void Setup(I_GUI_TestManager i_GUI_TestManager)
        {
            this.i_GUI_TestManager = i_GUI_TestManager;
            this._vehicleSelect = new QualificationGUIVehicleSelect() {SO = SO, iTestManager = i_GUI_TestManager, iMainGUI = this};
            this._testSetup =  new QualificationGUITestSetup() {SO = SO, iTestManager = i_GUI_TestManager, iMainGUI = this};
            this._monitor = new QualificationGUIMonitor() {SO = SO, iTestManager = i_GUI_TestManager, iMainGUI = this};
        }

        /// <summary>
        /// Only the vehicle-select sub-GUI is notified on activation and deactivation, whichever
        /// tab is current.
        /// </summary>
        public override void OnActivateGui()
        {
            this._vehicleSelect.OnActivateGui();
        }

        public override void OnDeactivateGui()
        {
            this._vehicleSelect.OnDeactivateGui();
        }

        /// <summary>
        /// Always reports success and leaves Hidden unchanged, unlike the tab buttons.
        /// </summary>
        public bool ChangeTab(enumQualGUITab newTab)
        {
            this._tab = newTab;
            return true;
        }

        //-----
        // GUI
        //-----
        public override void OnGui()
        {
            // The full window is drawn only while the displayer shows it; otherwise the reduced
            // overlay is used.
            if (GuiDisplayer.GetSingleton().IsShowing(this))
            {
                TabSelect();
                ShowTab();
            }
            else
            {
                ShowSimpleOverlay();
            }
        }

        private string GetTabStyle(enumQualGUITab thisTab)
        {
            return thisTab == _tab ? "buttongreen" : "button";
        }

        private void TabSelect()
        {
            UnityEngine.GUILayout.BeginArea(SO.R_tabSelect, _locFile.Get("Area_Tabs", "Tabs", true), UnityEngine.GUI.skin.window);

            //------
            // Main
            //------

            if (UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(_locFile.Get("Button_VehicleSelect", "Vehicle Select", true), null, "Vehicle Select"), GetTabStyle(enumQualGUITab.VehicleSelect)))
            {
                SeltaVel.Core.UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                _tab = enumQualGUITab.VehicleSelect;
                Hidden = false;
            }

            if (UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(_locFile.Get("Button_TestSetup", "Test Setup", true), null, "Test Setup"), GetTabStyle(enumQualGUITab.TestSetup)))
            {
                SeltaVel.Core.UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                _tab = enumQualGUITab.TestSetup;
                this.Hidden = false;
            }

            if (UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(_locFile.Get("Button_Monitor", "Monitor", true), null, "Monitor"), GetTabStyle(enumQualGUITab.Monitor)))
            {
                SeltaVel.Core.UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                _tab = enumQualGUITab.Monitor;
                this.Hidden = false;
            }

            // Free look and Main menu both close the window and differ only in the deactivation
            // type passed, ByScript or ByPlayer.
            if (UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(_locFile.Get("Button_FreeLook", "Free look", true), null, "Free look"), "buttonred"))
            {
                SeltaVel.Core.UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                DeactivateGui(GuiDeactivateType.ByScript);
            }

            if (UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(_locFile.Get("Button_MainMenu", "Main menu", true), null, "Main menu"), "buttonred"))
            {
                SeltaVel.Core.UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                DeactivateGui(GuiDeactivateType.ByPlayer);
            }

            UnityEngine.GUILayout.EndArea();
        }

        public void ShowSimpleOverlay()
        {
            // The overlay is drawn only while the test manager reports at least one running test.
            if (i_GUI_TestManager.GetRunningTestCount() > 0)
            {
                _monitor.ShowOverlay();
            }
        }

        private void ShowTab()
        {
            if (!Hidden)
            {
                if (_tab == enumQualGUITab.VehicleSelect)
                {
                    _vehicleSelect.Show();
                }
                else if (_tab == enumQualGUITab.TestSetup)
                {
                    _testSetup.Show();
                }
                else if (_tab == enumQualGUITab.Monitor)
                {
                    _monitor.Show();
                }
            }
        }
    }
}
