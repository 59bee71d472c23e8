/*
 * Holds three GUIStyles for manual pages, all supplied by the asset.
 */
namespace SeltaVel.ScriptableObjects
{
    using UnityEngine;

    public class SO_Manual : ScriptableObject
    {
        public GUIStyle heading;
        public GUIStyle info;
        public GUIStyle separator;
    }
}
