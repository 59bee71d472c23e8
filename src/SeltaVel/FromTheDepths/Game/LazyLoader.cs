/*
 * Gathers the UI and editor ScriptableObject assets into one static registry of loaders, each
 * binding an asset type to the resource of the same name. Every field is built by C# static
 * initialisation the first time the class is touched, but an asset is fetched only when its loader
 * is asked for it. Three wrapper kinds appear: Loader takes a delegate, while
 * ScriptableObjectLoader and LoaderSimple take just a resource name. Callers share these fields
 * instead of loading assets themselves.
 */
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Serialisation;
using UnityEngine;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Resources;

namespace SeltaVel.FromTheDepths.Game
{
    /// <summary>
    /// Holds only static fields; renaming an asset under a Resources folder means changing the
    /// matching string here, because the string is the only link between them.
    /// </summary>
    public class LazyLoader
    {
        /// <summary>
        /// The lambda defers Resources.Load until the loader invokes it. The path is relative to a
        /// Resources folder and has no extension, and Unity returns null when nothing of that type
        /// is found there.
        /// </summary>
        public static Loader<SO_AiViewer> AiViewer = new Loader<SO_AiViewer>(() => Resources.Load<SO_AiViewer>("SO_AiViewer"));
        public static Loader<SO_DetectionView> DetectionView = new Loader<SO_DetectionView>(() => Resources.Load<SO_DetectionView>("SO_DetectionView"));
        public static Loader<SO_Checklist> Checklist = new Loader<SO_Checklist>(() => Resources.Load<SO_Checklist>("SO_Checklist"));
        public static Loader<SO_GUI_Resources> GUI_Resource = new Loader<SO_GUI_Resources>(() => Resources.Load<SO_GUI_Resources>("SO_GUI_Resources"));
        public static Loader<SO_QualGUI> QualificationGui = new Loader<SO_QualGUI>(() => Resources.Load<SO_QualGUI>("SO_QualGUI"));
        public static Loader<SO_Manual> Manual = new Loader<SO_Manual>(() => Resources.Load<SO_Manual>("SO_Manual"));
        /// <summary>
        /// Only the resource name is given here; the type argument tells the loader which asset
        /// type to expect.
        /// </summary>
        public static ScriptableObjectLoader<SO_TutorialObject> Tutorial = new ScriptableObjectLoader<SO_TutorialObject>("SO_TutorialObject");

        /// <summary>
        /// Each loader is a separate object, so the HUD and custom battle HUD assets are fetched
        /// independently of each other.
        /// </summary>
        public static ScriptableObjectLoader<SO_HUD> HUD = new ScriptableObjectLoader<SO_HUD>("SO_HUD");
        public static ScriptableObjectLoader<SO_CustomBattleHUD> CustomBattleHud = new ScriptableObjectLoader<SO_CustomBattleHUD>("SO_CustomBattleHUD");
        /// <summary>
        /// Delegate loaders and name-based loaders sit side by side; the choice changes how an
        /// asset is obtained, not which asset the field names.
        /// </summary>
        public static Loader<SO_DropDownMenu> DropDownMenu = new Loader<SO_DropDownMenu>(() => Resources.Load<SO_DropDownMenu>("SO_DropDownMenu"));
        public static Loader<SO_EnemySpawnGui> EnemySpawner = new Loader<SO_EnemySpawnGui>(() => Resources.Load<SO_EnemySpawnGui>("SO_EnemySpawnGui"));
        public static ScriptableObjectLoader<SO_Inventory> Inventory = new ScriptableObjectLoader<SO_Inventory>("SO_Inventory");

        /// <summary>
        /// Every map editor field is named after its asset with the SO_ prefix dropped, with an
        /// underscore placed after MapEditor.
        /// </summary>
        public static ScriptableObjectLoader<SO_MainMenuWidgets> MainMenuWidgets = new ScriptableObjectLoader<SO_MainMenuWidgets>("SO_MainMenuWidgets");
        public static ScriptableObjectLoader<SO_MapEditorSettings> MapEditor_Settings = new ScriptableObjectLoader<SO_MapEditorSettings>("SO_MapEditorSettings");
        public static ScriptableObjectLoader<SO_MapEditorHeightmap> MapEditor_Heightmap = new ScriptableObjectLoader<SO_MapEditorHeightmap>("SO_MapEditorHeightmap");
        public static ScriptableObjectLoader<SO_MapEditorAreas> MapEditor_Areas = new ScriptableObjectLoader<SO_MapEditorAreas>("SO_MapEditorAreas");
        public static ScriptableObjectLoader<SO_MapEditorFactionSetup> MapEditor_FactionSetup = new ScriptableObjectLoader<SO_MapEditorFactionSetup>("SO_MapEditorFactionSetup");
        public static ScriptableObjectLoader<SO_MapEditorResource> MapEditor_Resource = new ScriptableObjectLoader<SO_MapEditorResource>("SO_MapEditorResource");
        public static ScriptableObjectLoader<SO_MapEditorFactionState> MapEditor_FactionState = new ScriptableObjectLoader<SO_MapEditorFactionState>("SO_MapEditorFactionState");
        public static ScriptableObjectLoader<SO_MapEditorFleets> MapEditor_Fleets = new ScriptableObjectLoader<SO_MapEditorFleets>("SO_MapEditorFleets");
        public static ScriptableObjectLoader<SO_MapEditorRelationships> MapEditor_Relationships = new ScriptableObjectLoader<SO_MapEditorRelationships>("SO_MapEditorRelationships");

        /// <summary>
        /// The map instance editor entries share this group with the map editor ones but point at
        /// their own SO_MapInstanceEditor assets.
        /// </summary>
        public static ScriptableObjectLoader<SO_MapInstanceEditorFactionSetup> MapInstanceEditor_FactionSetup = new ScriptableObjectLoader<SO_MapInstanceEditorFactionSetup>("SO_MapInstanceEditorFactionSetup");
        public static ScriptableObjectLoader<SO_MapEditorPhasesAndWeather> MapEditor_PhasesAndWeather = new ScriptableObjectLoader<SO_MapEditorPhasesAndWeather>("SO_MapEditorPhasesAndWeather");
        public static ScriptableObjectLoader<SO_MapInstanceEditorVictoryConditions> MapInstanceEditor_VictoryConditions = new ScriptableObjectLoader<SO_MapInstanceEditorVictoryConditions>("SO_MapInstanceEditorVictoryConditions");
        /// <summary>
        /// Map and MapEditor_Unlocks use the delegate form even though their neighbours load by
        /// name.
        /// </summary>
        public static Loader<SO_Map> Map = new Loader<SO_Map>(() => Resources.Load<SO_Map>("SO_Map"));
        public static Loader<SO_MapEditorUnlocks> MapEditor_Unlocks = new Loader<SO_MapEditorUnlocks>(() => Resources.Load<SO_MapEditorUnlocks>("SO_MapEditorUnlocks"));


        /// <summary>
        /// Another delegate loader; InteractiveOverlay follows the same type-equals-name rule as
        /// the rest.
        /// </summary>
        public static Loader<SO_InteractiveOverlay> InteractiveOverlay = new Loader<SO_InteractiveOverlay>(() => Resources.Load<SO_InteractiveOverlay>("SO_InteractiveOverlay"));
        public static ScriptableObjectLoader<SO_FleetStrengthBarView> FleetStrengthBarView = new ScriptableObjectLoader<SO_FleetStrengthBarView>("SO_FleetStrengthBarView");
        public static ScriptableObjectLoader<SO_GameLobbyGui> GameLobbyGui = new ScriptableObjectLoader<SO_GameLobbyGui>("SO_GameLobbyGui");
        public static ScriptableObjectLoader<SO_ChatGui> ChatGui = new ScriptableObjectLoader<SO_ChatGui>("SO_ChatGui");
        /// <summary>
        /// Names here are full type names, so this loads SO_BlueprintDatabase, not a path or
        /// folder.
        /// </summary>
        public static ScriptableObjectLoader<SO_BlueprintDatabase> BlueprintDatabase = new ScriptableObjectLoader<SO_BlueprintDatabase>("SO_BlueprintDatabase");
        public static ScriptableObjectLoader<SO_HudDamage> HudDamage = new ScriptableObjectLoader<SO_HudDamage>("SO_HudDamage");






        /// <summary>
        /// Three more delegate loaders, each fetching its asset on demand in the same way.
        /// </summary>
        public static Loader<SO_MapInstanceEditor_Marker> MapInstanceEditor_Marker = new Loader<SO_MapInstanceEditor_Marker>(() => Resources.Load<SO_MapInstanceEditor_Marker>("SO_MapInstanceEditor_Marker"));
        public static Loader<SO_MapInstanceEditor_Events> MapInstanceEditor_Events = new Loader<SO_MapInstanceEditor_Events>(() => Resources.Load<SO_MapInstanceEditor_Events>("SO_MapInstanceEditor_Events"));
        public static Loader<SO_Viewport> Viewport = new Loader<SO_Viewport>(() => Resources.Load<SO_Viewport>("SO_Viewport"));



        /// <summary>
        /// ForceList and PrepGui load SO_ForceList and SO_BattlePrepGui; PrepGui is the only field
        /// in this pair whose name differs from its asset's.
        /// </summary>
        public static ScriptableObjectLoader<SO_ForceList> ForceList = new ScriptableObjectLoader<SO_ForceList>("SO_ForceList");
        public static ScriptableObjectLoader<SO_BattlePrepGui> PrepGui = new ScriptableObjectLoader<SO_BattlePrepGui>("SO_BattlePrepGui");

        public static ScriptableObjectLoader<SO_MapTimeManager> MapTimeManager = new ScriptableObjectLoader<SO_MapTimeManager>("SO_MapTimeManager");


        /// <summary>
        /// Both are name-based loaders, built on first use of the class like every other field
        /// here.
        /// </summary>
        public static ScriptableObjectLoader<SO_OutOfPlayRepairs> OutOfPlayRepairs = new ScriptableObjectLoader<SO_OutOfPlayRepairs>("SO_OutOfPlayRepairs");
        public static ScriptableObjectLoader<SO_SpawnOrderSetter> SpawnOrderSetter = new ScriptableObjectLoader<SO_SpawnOrderSetter>("SO_SpawnOrderSetter");


        /// <summary>
        /// LoaderSimple is the third wrapper kind and, like ScriptableObjectLoader, needs only the
        /// resource name.
        /// </summary>
        public static LoaderSimple<SO_LuaEditor> LuaEditor = new LoaderSimple<SO_LuaEditor>("SO_LuaEditor");
        public static LoaderSimple<SO_AdvAmmoCustomisationGui> AdvAmmoCustomisationGui = new LoaderSimple<SO_AdvAmmoCustomisationGui>("SO_AdvAmmoCustomisationGui");
        public static LoaderSimple<SO_PartListingGui> PartListing = new LoaderSimple<SO_PartListingGui>("SO_PartListingGui");
        public static LoaderSimple<SO_AmmoConnectionGui> AmmoConnectionGui = new LoaderSimple<SO_AmmoConnectionGui>("SO_AmmoConnectionGui");
        /// <summary>
        /// The last entry goes back to a name-based ScriptableObjectLoader.
        /// </summary>
        public static ScriptableObjectLoader<SO_FavouritesBar> FavouritesBar = new ScriptableObjectLoader<SO_FavouritesBar>("SO_FavouritesBar");
    }
}
