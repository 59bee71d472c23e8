/*
 * Asset holding the panel rectangles and button styles for the qualification GUI. The values come
 * from the asset rather than being computed in code.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
    public class SO_QualGUI : ScriptableObject
    {
        public Rect R_tabSelect = new Rect(20f, 20f, 100f, 100f);

        public Rect R_treeBrowserPanel = new Rect(20f, 20f, 100f, 100f);

        public Rect R_treeSelector = new Rect(20f, 20f, 100f, 100f);

        public Rect R_addNewVUTButton = new Rect(20f, 20f, 100f, 100f);

        public Rect R_VutDisplayPanel = new Rect(20f, 20f, 100f, 100f);

        public Rect R_testModeSelectionPanel = new Rect(20f, 20f, 100f, 100f);

        public Rect R_testModeOptionsPanel = new Rect(20f, 20f, 100f, 100f);

        public Rect R_testModeLauncherPanel = new Rect(20f, 20f, 100f, 100f);

        public Rect R_inProgress = new Rect(20f, 20f, 100f, 100f);

        public Rect R_finished = new Rect(20f, 20f, 100f, 100f);

        public Rect R_averageScore = new Rect(20f, 20f, 20f, 20f);

        public Rect R_hideButton = new Rect(20f, 20f, 20f, 20f);

        public Rect R_inProgressOverlay = new Rect(20f, 20f, 20f, 20f);

        public Rect R_noTestsPanel = new Rect(20f, 20f, 100f, 100f);

        /// <summary>
        /// These styles have no initializer, so they hold only what the asset supplies.
        /// </summary>
        public GUIStyle VUTBoxStyle;

        public GUIStyle UpButtonStyle;

        public GUIStyle DownButtonStyle;

        public GUIStyle RemoveStyle;

        public GUIStyle ResetButton;
    }
}
