/*
 * Serialized layout for an enemy spawn screen: panel rectangles, two styles and a fallback
 * texture.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_EnemySpawnGui : ScriptableObject 
	{
        public Rect R_DifficultyPanel = new Rect(0,0,100,100);
        public Rect R_IntelImage = new Rect(0, 0, 100, 100);
        /// <summary>
        /// Null until a texture is assigned on the asset.
        /// </summary>
        public Texture2D NoIntelImage;
        public GUIStyle STYLE_DifficultyPanel = new GUIStyle();

        public Rect R_FactionRect = new Rect(20, 20, 220, 760);
        /// <summary>
        /// Begins at x 240, which is where R_FactionRect (x 20, width 220) ends.
        /// </summary>
        public Rect R_TypeRect = new Rect(240, 20, 300, 760);
        /// <summary>
        /// Starts at y 200, directly below R_SettingPanel, which spans y 20 to 200 at the same x of
        /// 860.
        /// </summary>
        public Rect R_DescriptionRect = new Rect(860, 200, 400, 560);
        public Rect R_PanelRect = new Rect(380, 20, 400, 770);
        public Rect R_SettingPanel = new Rect(860, 20, 400, 180);

        public GUIStyle STYLE_ImageBoarder = new GUIStyle();
        public GUIStyle STYLE_Panel = new GUIStyle();
	}
}
