/*
 * Shows the map editor help window: a fixed left column of page buttons and a right panel showing
 * the selected page's headings and explanations. Every string comes from one localisation file,
 * looked up by key with English text passed alongside. A single instance is created on first use,
 * and tearing it down clears that instance, so the next access builds a new one and loads the
 * manual styles again. Each OnGui pass draws the selector and then the page chosen by _tab. Terms
 * wrapped in << and >> are turned into rich-text tags before they are labelled with the manual's
 * styles.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class MapEditorHelp : SingletonGui
    {
        /// <summary>
        /// Loaded once by the static constructor from "Maps_MapEditor_Help". Every Get call in this
        /// class passes a key together with default English text.
        /// </summary>
        public static ILocFile _locFile;
        /// <summary>
        /// Provides the heading, info and separator styles that every help label uses.
        /// </summary>
        public SO_Manual SO;

        /// <summary>
        /// The page currently shown. It holds the enum's default value until
        /// ActivateToPageFromInventory or a page button sets it.
        /// </summary>
        EditorHelpTabs _tab;
        static MapEditorHelp _instance;
        static MapEditorHelp() { _instance = null; _locFile = Localisation.Loc.GetFile("Maps_MapEditor_Help"); }
        /// <summary>
        /// The constructor is private, so this property is the only way to get an instance. The
        /// first access builds one with no locking.
        /// </summary>
        public static MapEditorHelp Instance  { get { return _instance ?? ( _instance = new MapEditorHelp() ); } }

        /// <summary>
        /// o and c replace &lt;&lt; and &gt;&gt;. The closing tags are in reverse order of the
        /// opening ones, as rich text needs, so "&lt;&lt;Header File&gt;&gt;" becomes
        /// "&lt;i&gt;&lt;b&gt;&lt;color=cyan&gt;Header File&lt;/color&gt;&lt;/b&gt;&lt;/i&gt;" and
        /// shows bold, italic and cyan.
        /// </summary>
        private string o = "<i><b><color=cyan>";
        private string c = "</color></b></i>";

        /// <summary>
        /// The page panel starts at x 400 and is 870 wide and 800 tall. The page column occupies x
        /// 0 to 200, so a gap is left between them.
        /// </summary>
        public Rect rect = new Rect(400, 0, 870, 800);

        /// <summary>
        /// All three pages share this scroll offset, so switching tabs keeps the current scroll
        /// position.
        /// </summary>
        private Vector2 _infoScroll = Vector2.zero;

        MapEditorHelp()
        {
            SO = LazyLoader.Manual.Get();
        }

        /// <summary>
        /// Clearing _instance makes the next Instance call build a new object rather than hand back
        /// this one.
        /// </summary>
        protected override void TearDown()
        {
            base.TearDown();
            _instance = null;
        }

        public override void SetGuiSettings()
        {
            // The game is paused while this help is open.
            GuiSettings.PausesPlay = true;
        }

        /// <summary>
        /// The page is set before activation, so the first OnGui pass already draws the requested
        /// tab. ShutOthers is passed so other GUIs are closed.
        /// </summary>
        public void ActivateToPageFromInventory(EditorHelpTabs tab)
        {
            _tab = tab;
            ActivateGui(GuiActivateType.ShutOthers);
        }

        /// <summary>
        /// Both parts are drawn in absolute areas, so their order does not change where they
        /// appear.
        /// </summary>
        public override void OnGui()
        {
            TabSelector();
            DisplayTab();
        }

        public void TabSelector()
        {
            // The column is 200 wide and 800 tall. It must be closed by the EndArea at the end of
            // this method, or Unity's layout calls stop matching up.
            GUILayout.BeginArea(new Rect(0, 0, 200, 800), _locFile.Get("Area_Pages", "Help Pages"), GUI.skin.window);

            // Each page button is told whether its page is selected, and gets a callback that sets
            // _tab. The new page is therefore drawn from the next pass on.
            GuiCommon.SubTabButton(_locFile.Get("Button_PlanetFundamentals", "Planet Fundamentals, Saving and loading"), _tab == EditorHelpTabs.SaveLoad, () => _tab = EditorHelpTabs.SaveLoad, new ToolTip(_locFile.Get("Button_PlanetFundamentals_Tip", "Learn about saving and loading planets. There are some fundamental concepts you need to understand before you begin."), 200));
            GuiCommon.SubTabButton(_locFile.Get("Button_PlanetCoreSettings", "Planet Core Settings"), _tab == EditorHelpTabs.Settings, () => _tab = EditorHelpTabs.Settings, new ToolTip(_locFile.Get("Button_PlanetCoreSettings_Tip", "Learn about the settings that define a the basics of a planet. It's useful to get this correct before you create a lot of content for your planet."), 200));
            GuiCommon.SubTabButton(_locFile.Get("Button_InstanceFleets&Forces", "Instance Fleets&Forces"), _tab == EditorHelpTabs.InstanceFleets, () => _tab = EditorHelpTabs.InstanceFleets, new ToolTip(_locFile.Get("Button_InstanceFleets&Forces_Tip", "Learn how to specify the fleets and forces in an instance."), 200));

            // Back plays a beep and then destroys this GUI rather than only hiding it.
            if (GUILayout.Button(_locFile.Get("Button_Back", "Back")))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                DeactivateGui(GuiDeactivateType.Destroy);
            }

            GUILayout.EndArea();
        }

        public void DisplayTab()
        {
            // An enum value with no case leaves the right side empty while the page column still
            // shows.
            switch (_tab)
            {
                case EditorHelpTabs.SaveLoad:
                    SaveLoad();
                    break;
                case EditorHelpTabs.Settings:
                    Settings();
                    break;
                case EditorHelpTabs.InstanceFleets:
                    InstanceFleets();
                    break;

            }
        }

        /// <summary>
        /// The area is opened before the scroll view and the two are closed in reverse order;
        /// changing that order breaks Unity's layout nesting.
        /// </summary>
        void SaveLoad()
        {
            
            GUILayout.BeginArea(rect, _locFile.Get("Area_LoadingPlanets", "Saving and Loading Planets"), GUI.skin.window);

            // The returned offset is written back so the scroll position lasts from one frame to
            // the next.
            _infoScroll = GUILayout.BeginScrollView(_infoScroll);

            Heading(_locFile.Get("Heading_Identifiers", "Identifiers"));

            // These entries separate the file name from the planet's Name attribute, since neither
            // one identifies the planet.
            HeadingAndText(_locFile.Get("Heading_Filename", "Filename"), _locFile.Get("Heading_Filename_Tip", "The same planet can be saved to multiple different file names. This allows you to create your own back ups or version system."));
            HeadingAndText(_locFile.Get("Header_Planet", "Planet Name"), _locFile.Get("Header_Planet_Tip", "Planets contain a <<Name>> attribute in their <<Header File>>. This DOES NOT uniquely identify your planet and you can change this as you see fit. It does not need to match the <<Filename>>."));

            Heading(_locFile.Get("Heading_UniqueIdentifier", "Unique Identifier- and what it does."));

            // These entries explain that planets sharing the unique identifier share persistent
            // storage and saves, and where a new identifier is made.
            HeadingAndText(_locFile.Get("Heading_UniqueIdentifier2", "Unique Identifier"), _locFile.Get("Heading_UniqueIdentifier2_Tip", "The <<Header File>> contains a <<GUID>> (a unique code) that is used by <<FtD>> to make sense of the <<Planets>> it can see."));
            HeadingAndText(_locFile.Get("Heading_Sharing", "Sharing an Identifier"), _locFile.Get("Heading_Sharing_Tip", "If Neter1.planet and Neter2.planet both contain the same <<Unique Identifier>> they will share the same <<InstancePersistentStorage>> object and also share the same pool of game saves. That means you can save a game you started in Neter1 and load it in Neter2. It also means the progress through Missions in Neter1 shared with Neter2. This is absolutely fine if Neter1 is simply a backup or previous state of Neter2."));
            HeadingAndText(_locFile.Get("Heading_ChangingIdentifier", "Changing Identifier"), _locFile.Get("Heading_ChangingIdentifier_Tip", "If Neter2.planet is used to Make HistoricalBattlesOfThe19thCentry.planet the chances are you DON'T want to keep the same <<Unique Identifier>>. There is a button in the Settings->Edit for creating a new unique identifier. The planet will now create a new <<InstancePersistenceStoreage>> and save and load Campaign states from a different directory."));

            Heading(_locFile.Get("Heading_UniqueVersionIdentifier", "Unique Version Identifier- and what it does."));

            // These entries explain the version identifier, which every save changes and which
            // multiplayer needs to match between players.
            HeadingAndText(_locFile.Get("Heading_UniqueVersionIdentifier2", "Unique Version Identifier"), _locFile.Get("Heading_UniqueVersionIdentifier2_Tip", "The <<Header File>> contains a second <<GUID>> (a unique code) that is used by <<FtD>> to make sense of the version of the <<Planets>> it can see."));
            HeadingAndText(_locFile.Get("Heading_VersionIdentifier", "Saving, and the Version Identifier"), _locFile.Get("Heading_VersionIdentifier_Tip", "Whenever you save your planet, even if no changes were made, the version <<GUID>> is changed. In multiplayer if you use custom planets all players must be reading from planets that have the same GUID Identifier and the same GUID Version Identifier."));

            Heading(_locFile.Get("Heading_FileStructureOf", "File Structure of a planet once saved"));

            // One entry for each file written when a planet is saved, all named after the file
            // name with different extensions.
            HeadingAndText(_locFile.Get("Heading_HeaderFile", "Header File"), _locFile.Get("Heading_HeaderFile_Tip", "Takes the name <<Filename>>.planet. The game looks for these files when browsing your installed planets. Contains simple information about the planet that can be loaded and displayed in the Planet Browser."));
            HeadingAndText(_locFile.Get("Heading_WorldFile", "World File"), _locFile.Get("Heading_WorldFile_Tip", "Takes the name <<Filename>>.world. Contains the terrain, phases, weather, areas and physics settings"));
            HeadingAndText(_locFile.Get("Heading_FactionFile", "Faction File"), _locFile.Get("Heading_FactionFile_Tip", "Takes the name <<Filename>>.faction. Contains the information about the factions on the planet. Designers, Special Fleets, Generic Fleets, Artwork, Colours, Descriptions etc."));
            HeadingAndText(_locFile.Get("Heading_CampaignFile", "Campaign File"), _locFile.Get("Heading_CampaignFile_Tip", "Takes the name <<Filename>>.campaign. Contains the Campaign <<Instance Specification>>"));
            HeadingAndText(_locFile.Get("Heading_MissionFile", "Mission File"), _locFile.Get("Heading_MissionFile_Tip", "Takes the name <<Filename>>.mission. Contains the Mission <<Instances Specification>>"));
            HeadingAndText(_locFile.Get("Heading_DesignerFile", "Designer File"), _locFile.Get("Heading_DesignerFile_Tip", "Takes the name <<Filename>>.designer. Contains the Designer <<Instances Specification>>"));

            // These entries contrast the planet, the instance specification edited in the editor
            // and the instance, which is a deep copy used in play.
            Heading(_locFile.Get("Heading_InstanceSpecification", "Planet vs. Instance Specification vs Instance"));
            HeadingAndText(_locFile.Get("Heading_Planet", "Planet"), _locFile.Get("Heading_Planet_Tip", "Holds information that remains the same regardless of game mode. Weather, Phases, Map Areas, Terrains, Physics etc are stored once and only one in the Planet."));
            HeadingAndText(_locFile.Get("Heading_InstanceSpecification2", "Instance Specification"), _locFile.Get("Heading_InstanceSpecification2_Tip", "Campaigns, Missions, Designer worlds and Multiplayer maps are specified in Instance Specifications which are largely identical. These are changed in the editor but never modified during game play."));
            HeadingAndText(_locFile.Get("Heading_Instance", "Instance"), _locFile.Get("Heading_Instance_Tip","Campaigns, Missions, Designer worlds and Multiplayer maps run from a Deep Copy of the selected Instance Specification. Once copied for modification it is called an Instance. In Campaign you can save and load your instance to disk."));

            GUILayout.EndScrollView();

            GUILayout.EndArea();

        }

        void Settings()
        {
            
            GUILayout.BeginArea(rect, _locFile.Get("Area_CoreSettings", "Core Settings"), GUI.skin.window);

            // The same shared scroll offset as on the other pages.
            _infoScroll = GUILayout.BeginScrollView(_infoScroll);

            Heading(_locFile.Get("Heading_FtdWorldWorks", "How FtD World Works"));

            // These entries describe board sections as grids of terrain sections and as the units
            // that factions capture.
            HeadingAndText(_locFile.Get("Heading_BoardSections", "Board Sections"), _locFile.Get("Heading_BoardSections_Tip", "Board sections contain grids of n by n <<Terrain Sections>>. Board sections are the objects that are captured by factions and belong to specific <<Map Areas>>."));
            HeadingAndText(_locFile.Get("Heading_TerrainSections", "Terrain Sections"), _locFile.Get("Heading_TerrainSections_Tip", "Terrain Sections define the heightmap and biome of the world."));



            Heading(_locFile.Get("Heading_WorldDimensions", "World Dimensions"));

            // These entries cover board section counts and terrains per board section; the text
            // gives 5 by 5 terrains of 1024 metres, about 5 km a side.
            HeadingAndText(_locFile.Get("Heading_BoardSectionCount", "Board Section Count"), _locFile.Get("Heading_BoardSectionCount_Tip", "Board section count in East and North define not only how big the planet will be but how also how many distinct Board Sections there will be to assign to different areas or factions. The default is 15."));
            HeadingAndText(_locFile.Get("Heading_TerrainsPerBoardSection", "Terrains per Board Section"), _locFile.Get("Heading_TerrainsPerBoardSection_Tip", "Usually there are 5 1024 meter terrains along each side of a Board Section (25 terrains in total). The size of a Board Section is therefore usually approximately 5km."));

            Heading(_locFile.Get("Heading_Summary", "Name, Summary, Identifier"));


            HeadingAndText(_locFile.Get("Heading_Name", "Name"), _locFile.Get("Heading_Name_Tip", "Assign a name to your planet. This does not need to uniquely identify it and it does not matter if this changes."));
            HeadingAndText(_locFile.Get("Heading_Summary2", "Summary"), _locFile.Get("Heading_Summary2_Tip", "Assign a summary to your planet. This will be visible in the planet browser so you have an idea what the planet is about before you load it."));
            // The label key is the one the saving page uses, but the explanation comes from a
            // separate _Tip2 key that points back to that page.
            HeadingAndText(_locFile.Get("Heading_UniqueIdentifier2", "Unique Identifier"), _locFile.Get("Heading_UniqueIdentifier2_Tip2", "Make absolutely sure you understand what this identifer means. See the <<Planet Fundamentals, Saving and loading>> tab of this help GUI for more info. ."));

            Heading(_locFile.Get("Heading_DefaultOrigin", "Default Origin"));

            // These entries list the two uses of the default origin and what the spawn point there
            // needs.
            HeadingAndText(_locFile.Get("Heading_UseOne","Use 1"), _locFile.Get("Heading_UseOne_Tip", "When you launch the Designer in Vanilla mode, launch a tutorial, or launch the Main Menu then they will spawn at this origin point."));
            HeadingAndText(_locFile.Get("Heading_UseTwo", "Use 2"), _locFile.Get("Heading_UseTwo_Tip", "When you tell the Map Editor to spawn and re-save all vehicles it will spawn them here."));
            HeadingAndText(_locFile.Get("Heading_Requirements", "Requirements"), _locFile.Get("Heading_Requirements_Tip", "It should be a large area of water with a mild weather system. The spawn should should be at water level (altitude 0)."));

            GUILayout.EndScrollView();

            GUILayout.EndArea();

        }

        void InstanceFleets()
        {
            GUILayout.BeginArea(rect, _locFile.Get("Area_InstanceFleets&Forces", "Instance Fleets & Forces"), GUI.skin.window);

            _infoScroll = GUILayout.BeginScrollView(_infoScroll);

            Heading(_locFile.Get("Heading_InstanceFleets", "What are instance fleets and forces"));

            // This explanation says instance fleets and forces set each faction's starting units
            // and are the only way to place campaign HQs.
            HeadingAndText(_locFile.Get("Heading_Fleets&Forces", "Fleets & Forces"), _locFile.Get("Heading_Fleets&Forces_Tip", "These define the starting units for each faction in an instance (campaign, mission, designer, multiplayer map). They can have a delayed spawn time. This is the only way to set up Faction HQs for campaign games."));

            Heading(_locFile.Get("Heading_Fleets", "Fleets"));

            GUILayout.EndScrollView();

            GUILayout.EndArea();

        }

        /// <summary>
        /// Only the text gets the &lt;&lt; &gt;&gt; replacement; the heading is labelled as passed.
        /// Heading and text sit side by side in one horizontal row, styled heading and info.
        /// </summary>
        public void HeadingAndText(string heading, string text)
        {
            text = text.Replace("<<", o);
            text = text.Replace(">>", c);

            GUILayout.BeginHorizontal();
            GUILayout.Label(heading, SO.heading);
            GUILayout.Label(text, SO.info);
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Draws a lone separator-styled label in its own row, with markers replaced the same way
        /// as in HeadingAndText.
        /// </summary>
        public void Heading(string heading)
        {
            heading = heading.Replace("<<", o);
            heading = heading.Replace(">>", c);

            GUILayout.BeginHorizontal();
            GUILayout.Label(heading, SO.separator);
            GUILayout.EndHorizontal();
        }
    }
}
