/*
 * Stores four serialized panel rectangles and one heading style as asset data; nothing here
 * changes them at runtime, so they keep the saved values.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_AmmoConnectionGui : ScriptableObject 
	{

        public Rect R_ControllerPanel = new Rect(0, 0, 100, 100);
        public Rect R_MainPanel = new Rect(0, 0, 100, 100);
        public Rect R_OutputPanel = new Rect(0, 0, 100, 100);
        public Rect R_OptionsPanel = new Rect(0, 0, 100, 100);

        public GUIStyle STYLE_Heading = new GUIStyle();
	}
}
