/*
 * Asset holding the text styles for the viewport's angle and position change readouts.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
    public class SO_Viewport : ScriptableObject
    {
        public GUIStyle STYLE_AngleChange = new GUIStyle();

        public GUIStyle STYLE_PositionChange = new GUIStyle();
    }
}
