/*
 * Holds two serialized GUIStyles, one for an info panel and one for its text.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_AiViewer : ScriptableObject
	{
        public GUIStyle STYLE_AiInfoPanel = new GUIStyle();
        public GUIStyle STYLE_AiInfoText = new GUIStyle();
	}
}
