/*
 * Holds panel rectangles for faction setup in a map-instance editor: favourites, building bar,
 * faction selection and settings, spawn points and errors. All seven default to 100 by 100 at the
 * origin, and there is no code beyond the ScriptableObjectFontSizeUpdate base.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapInstanceEditorFactionSetup : ScriptableObjectFontSizeUpdate
    {
        public Rect R_FavouriteEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_BuildingBarSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_FactionSelect = new Rect(0f, 0f, 100f, 100f);
        public Rect R_FactionSettingsPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_SpawnPointSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_SpawnPointEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_ErrorPanel = new Rect(0f, 0f, 100f, 100f);
    }
}
