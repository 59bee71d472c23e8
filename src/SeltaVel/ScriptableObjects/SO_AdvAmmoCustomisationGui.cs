/*
 * Serialized layout data for an ammo customisation screen: a set of Rect areas, two GUIStyles, two
 * slider areas and a camera distance, all editable on the asset; nothing here changes them at
 * runtime.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_AdvAmmoCustomisationGui : ScriptableObject
	{
        public Rect R_MouseOverInfoArea = new Rect( 0, 0, 100, 100 );
        public Rect R_CustomisationArea = new Rect( 0, 0, 100, 100 );
        public Rect R_TabSelectPanel = new Rect( 0, 0, 100, 100 );
        public Rect R_MainPanel = new Rect( 0, 0, 100, 100 );
        public Rect R_CurrentPartPanel = new Rect( 0, 0, 100, 100 );
        public Rect R_SelectablePartPanel = new Rect( 0, 0, 100, 100 );
        public Rect R_ModelDisplayPanel = new Rect( 0, 0, 100, 100 );

        /// <summary>
        /// Plain float with a default of 1; nothing here clamps or scales it, so it holds whatever
        /// the asset stores.
        /// </summary>
        public float DistanceFromCamera = 1.0f;

        public Rect R_ShellStatisticsPanel = new Rect( 0, 0, 100, 100 );
        public Rect R_InvalidSign = new Rect( 0, 0, 100, 100 );
        public GUIStyle STYLE_InvalidSign = new GUIStyle();
        public GUIStyle STYLE_CustomisationBox = new GUIStyle();
        public Rect R_Sliders1 = new Rect( 0, 0, 100, 100 );
        public Rect R_Sliders2 = new Rect( 0, 0, 100, 100 );
    }
}
