/*
 * Holds four serialized GUIStyles: one for an error panel and three for an event's main area,
 * header and paragraphs.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_GuiPopUp : ScriptableObject {
        public GUIStyle STYLE_ErrorPanel = new GUIStyle();
        public GUIStyle STYLE_EventMain = new GUIStyle();
        public GUIStyle STLYE_EventHeader = new GUIStyle();
        public GUIStyle STYLE_EventPara = new GUIStyle();
	}
}
