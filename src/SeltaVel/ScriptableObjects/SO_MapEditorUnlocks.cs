/*
 * Holds three panel rectangles for an unlocks editor, derived straight from ScriptableObject, each
 * 100 by 100 at the origin by default.
 */
namespace SeltaVel.ScriptableObjects
{
    using UnityEngine;

    public class SO_MapEditorUnlocks : ScriptableObject
    {
        public Rect R_SelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_UnlockEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_TargetPanel = new Rect(0f, 0f, 100f, 100f);
    }
}
