/*
 * Holds styles and rectangles for the phases and weather tab of the map editor. They cover mode,
 * weather and phase selection and editing, and a graph with its settings, type and legend panels,
 * with no code beyond the ScriptableObjectFontSizeUpdate base.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapEditorPhasesAndWeather : ScriptableObjectFontSizeUpdate
    {
        public GUIStyle STYLE_GraphPanel;
        public GUIStyle STYLE_Legend;
        /// <summary>
        /// Unlike the rectangles below, this one defaults to 200 by 200.
        /// </summary>
        public Rect R_ModeSelectPanel = new Rect(0f, 0f, 200f, 200f);
        public Rect R_WeatherSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_WeatherEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_PhaseSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_PhaseEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_GraphDisplayerPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_GraphSettingsPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_GraphTypePanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_GraphLegend = new Rect(0f, 0f, 100f, 100f);
    }
}
