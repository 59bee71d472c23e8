using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
    /// <summary>
    /// Styles used when drawing orders on the map.
    /// </summary>
    public class SO_OrderDrawing : ScriptableObject
    {
        public GUIStyle STYLE_MapOrderDrawerText = new GUIStyle();
    }
}
