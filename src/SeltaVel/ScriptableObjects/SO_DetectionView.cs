/*
 * Holds six serialized GUIStyles for a detection display, with separate styles for broken
 * equipment, absent equipment and enemy info.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
    public class SO_DetectionView : ScriptableObject
    {
        public GUIStyle STYLE_BrokenEquipment = new GUIStyle();
        public GUIStyle STYLE_Equipment = new GUIStyle();
        public GUIStyle STYLE_EquipmentNothing = new GUIStyle();
        public GUIStyle S_Text = new GUIStyle();
        public GUIStyle STYLE_Info = new GUIStyle();
        public GUIStyle STYLE_InfoEnemy = new GUIStyle();
    }
}
