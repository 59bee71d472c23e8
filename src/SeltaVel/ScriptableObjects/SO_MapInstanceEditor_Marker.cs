/*
 * Asset holding the screen rectangles for the map marker's select and edit panels.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
    public class SO_MapInstanceEditor_Marker : ScriptableObject
    {
        public Rect R_SelectPanel = new Rect(0f, 0f, 100f, 100f);

        public Rect R_EditPanel = new Rect(0f, 0f, 100f, 100f);
    }
}
