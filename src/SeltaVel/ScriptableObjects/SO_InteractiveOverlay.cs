/*
 * Stores seven GUIStyles for an interactive overlay's boxes, nodes and close button. Each starts
 * as an empty GUIStyle and takes its look from the serialized asset, with no code of its own.
 */
namespace SeltaVel.ScriptableObjects
{
    using UnityEngine;

    public class SO_InteractiveOverlay : ScriptableObject
    {
        public GUIStyle STYLE_StandardBox = new GUIStyle();
        public GUIStyle STYLE_HighlightedBox = new GUIStyle();
        public GUIStyle STYLE_StandardBoxExtra = new GUIStyle();
        public GUIStyle STYLE_HighlightedBoxExtra = new GUIStyle();
        public GUIStyle STYLE_Node = new GUIStyle();
        public GUIStyle STYLE_OpenNode = new GUIStyle();
        public GUIStyle STYLE_CloseBox = new GUIStyle();
    }
}
