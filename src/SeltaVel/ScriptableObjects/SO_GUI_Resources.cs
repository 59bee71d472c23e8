/*
 * Serialized layout data for showing resource amounts: four groups of rectangles, each with an
 * entry per resource, plus paddings, sizes, a colour, a style and text offsets. No code here reads
 * or changes them, so every value is whatever the asset saves.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
    public class SO_GUI_Resources : ScriptableObject
    {
        /// <summary>
        /// Each rectangle starts with zero position and size until the asset stores real values.
        /// </summary>
        public Rect R_natural = new Rect(0, 0, 0, 0);
        public Rect R_metal = new Rect(0, 0, 0, 0);
        public Rect R_oil = new Rect(0, 0, 0, 0);
        public Rect R_scrap = new Rect(0, 0, 0, 0);
        public Rect R_crystal = new Rect(0, 0, 0, 0);
        /// <summary>
        /// R_RP and bR_RP exist only in the first two groups; the c and d groups stop at crystal.
        /// </summary>
        public Rect R_RP = new Rect(0, 0, 0, 0);

        public Color dull;

        public GUIStyle CStyle;

        public float textXOffset = 0;
        public float textYOffset = 0;

        public int aPadding = 60;

        public string fontStyle = "mediumfont";

        public int bWidth = 100;
        public int bHeight = 100;

        
        public Rect bR_natural = new Rect(0, 0, 0, 0);
        public Rect bR_metal = new Rect(0, 0, 0, 0);
        public Rect bR_oil = new Rect(0, 0, 0, 0);
        public Rect bR_scrap = new Rect(0, 0, 0, 0);
        public Rect bR_crystal = new Rect(0, 0, 0, 0);
        public Rect bR_RP = new Rect(0, 0, 0, 0);
        public int bPadding = 40;
        /// <summary>
        /// bR_afford has no counterpart in the other groups.
        /// </summary>
        public Rect bR_afford = new Rect(0,0,0,0);

        public Rect cR_natural = new Rect(0, 0, 0, 0);
        public Rect cR_metal = new Rect(0, 0, 0, 0);
        public Rect cR_oil = new Rect(0, 0, 0, 0);
        public Rect cR_scrap = new Rect(0, 0, 0, 0);
        public Rect cR_crystal = new Rect(0, 0, 0, 0);
        public int cWidth = 100;
        public int cHeigth = 100;

        public Rect dR_natural = new Rect(0, 0, 0, 0);
        public Rect dR_metal = new Rect(0, 0, 0, 0);
        public Rect dR_oil = new Rect(0, 0, 0, 0);
        public Rect dR_scrap = new Rect(0, 0, 0, 0);
        public Rect dR_crystal = new Rect(0, 0, 0, 0);
        public int dWidth = 100;
        public int dHeigth = 100;
    }
}
