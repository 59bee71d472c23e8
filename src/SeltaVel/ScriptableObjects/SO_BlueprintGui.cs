/*
 * Serialized layout for a blueprint inspection screen: Rect areas, RectOffset paddings, a toggle
 * size and GUIStyles, all set on the asset with no runtime logic of their own.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_BlueprintGui : ScriptableObject 
	{
        public Rect R_AllConstructsInBlueprint = new Rect(0, 0, 100, 100);
        public Rect R_Filter = new Rect(0, 0, 100, 100);
        public Rect R_Visualisation = new Rect( 0, 0, 100, 100 );

        public Rect R_ConstructInfo = new Rect(0, 0, 100, 100);

        /// <summary>
        /// A RectOffset holds left, right, top and bottom amounts, not a position and size like the
        /// Rect fields.
        /// </summary>
        public RectOffset R_ToolbarInnerPadding = new RectOffset();
        public RectOffset R_ToolbarOuterPadding = new RectOffset();
        public Rect R_SelectInputType = new Rect(0, 0, 100, 100);
        /// <summary>
        /// Width 100 and height 20 unless the asset stores another size.
        /// </summary>
        public Vector2 toggleSize = new Vector2(100, 20);
        /// <summary>
        /// Also a RectOffset, so it gives a margin on each of four sides rather than one gap value.
        /// </summary>
        public RectOffset spacingBetweenToggleAndText = new RectOffset();

        public GUIStyle STYLE_InfoPanelUnselected = new GUIStyle();
        public GUIStyle STYLE_InfoPanelSelected = new GUIStyle();

        public GUIStyle STYLE_Cursor = new GUIStyle();
        public GUIStyle STYLE_SelectedPanel = new GUIStyle();

        public GUIStyle STYLE_ToggleOptionBox = new GUIStyle();
        public GUIStyle STYLE_ToggleOptionSelected = new GUIStyle();

        public GUIStyle STYLE_ScrollViewBox = new GUIStyle();
        public GUIStyle STYLE_HitboxButton = new GUIStyle();
        public GUIStyle STYLE_BlueprintInspectorMain = new GUIStyle();

        public GUIStyle STYLE_BlueprintVisualiser = new GUIStyle();
	}
}
