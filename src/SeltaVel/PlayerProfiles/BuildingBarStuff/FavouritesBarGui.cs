/*
 * Draws a top-centre build menu that lists the player's favourite designs by blueprint type and
 * category, and spawns a clicked design near the view centre. The owner calls OnGui on each GUI
 * pass; it draws either the closed header button or the open panel and returns the width it used.
 * Opening the bar, or the first open pass after a scene change sets NeedsRefresh, makes the
 * favourites module reassign its favourites and load their images. The favourite that is hovered
 * or clicked is gathered into a UiCache during the GUI pass and committed in LateUpdate, and while
 * one is current a crosshair and a material bar show at the build point. Builds run a local
 * initialisation when disconnected, and otherwise send a blueprint transfer plus a spawn request.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Multiplayer.Transfers;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using UnityEngine;

// ReSharper disable RedundantAssignment
namespace SeltaVel.PlayerProfiles.BuildingBarStuff
{
    public class FavouritesBarGui
    {
        enum eState
        {
            Closed,
            Open
        }
        
        enum RectType
        {
            Header,
            MainPanel
        }

        /// <summary>
        /// Shared localisation file; every visible string is fetched from it with a key and an
        /// English fallback.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Runs once before first use, clearing the singleton slot and resolving the localisation
        /// file.
        /// </summary>
        static FavouritesBarGui()
        {
            _instance = null;
            _locFile = Loc.GetFile("PlayerProfiles_BuildingBarStuff_FavouritesBarGUI");
        }

        /// <summary>
        /// Holds the favourite chosen in the current GUI pass: OnGui resets it, NowThis records a
        /// hover or click, and LateUpdate's CacheInUpdate makes that the Current value read on
        /// later passes.
        /// </summary>
        private readonly UiCache<FavouriteDesign> _selectedFavourite = new UiCache<FavouriteDesign>();
        private ScriptableObjects.SO_FavouritesBar _s;
        /// <summary>
        /// Measures the header from the closed style and the build menu text; both GetWidth and
        /// GetRect take their geometry from it.
        /// </summary>
        private readonly SizeRequiredFinder _sizer;
        private static FavouritesBarGui _instance;
        private eState _state = eState.Closed;
        /// <summary>
        /// Kept across frames because GUILayout scroll views return the new position on each pass
        /// and hold no state of their own.
        /// </summary>
        private Vector2 _scroll = new Vector2(0, 0);
        /// <summary>
        /// Reused on each crosshair frame for the query of stored resources at the build point.
        /// </summary>
        private ResourceStoreGroup _resources = new ResourceStoreGroup();
        /// <summary>
        /// Set on creation and on every scene change, and cleared by the next open pass once it has
        /// reloaded the favourites, so the reload happens once per change.
        /// </summary>
        public bool NeedsRefresh = true;

        /// <summary>
        /// Creates the singleton on first access; that construction also registers the scene-change
        /// and late-update handlers.
        /// </summary>
        public static FavouritesBarGui Instance
        {
            get { return _instance ?? (_instance = new FavouritesBarGui()); }
        }

        private FavouritesBarGui()
        {
            _s = LazyLoader.FavouritesBar.Get();

            GameEvents.SceneChange.RegWithEvent(OnSceneChanged);
            GameEvents.LateUpdate.RegWithEvent(LateUpdate);

            _sizer = new SizeRequiredFinder(_s.STYLE_Closed, new GUIContent(_locFile.Get("GUI_BuildMenu", "Build menu", true)))
            {
                XFactor = 3f
            };
        }

        public float GetWidth()
        {
            return _sizer.FindSize();
        }

        public void OnSceneChanged()
        {
            NeedsRefresh = true;
        }

        public float OnGui()
        {
            // With build bar rules Off nothing is drawn and a width of 0 is returned, so the
            // caller reserves no space.
            if (InstanceSpecification.i.Header.CommonSettings.BuildBarRules == BuildBarRules.Off) return 0;

            // Cleared before drawing so that only favourites hovered or clicked in this pass are
            // recorded.
            _selectedFavourite.Reset();

            float width = 0;
            if (_state == eState.Closed)
            {
                width = Gui_Closed();
            }
            else
            {
                // The refresh only runs while the panel is open, so a scene change while it is
                // closed is picked up on the next open pass, even though the open button has
                // already called BarOpened.
                if (NeedsRefresh)
                {
                    NeedsRefresh = false;
                    BarOpened();
                }
                width = Gui_Open();
            }

            // Current is the value committed in LateUpdate, so the crosshair follows the hover or
            // click from an earlier pass.
            if (_selectedFavourite.Current != null) DrawTheCrossHairEtc();

            return width;
        }

        public void LateUpdate()
        {
            _selectedFavourite.CacheInUpdate();
        }

        /// <summary>
        /// Draws only the header button; a click opens the panel and reloads the favourites at
        /// once. The tooltip text acts as a marker: when GUI.tooltip equals it, the mouse is over
        /// this button and the localised tip is shown.
        /// </summary>
        float Gui_Closed()
        {
            var rect = GetRect(RectType.Header);

            if (GUI.Button(rect, new GUIContent(_locFile.Get("Button_BuildMenu", "Build menu", true), "buildmenu"), _s.STYLE_Closed))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                _state = eState.Open;
                BarOpened();
            }

            if (GUI.tooltip == "buildmenu")
            {
                TipDisplayer.Instance.SetTip(_locFile.Get("Tip_FavouriteCreation", "Manage your favourite creation from this menu- for easy and quick building", true));
            }

            return rect.width;
        }

        /// <summary>
        /// Header is the sizer's width and height placed at top centre. MainPanel starts directly
        /// below the header and is 30 header heights tall, capped at 80% of the screen height; for
        /// example a 25-pixel header at y 0 on a 1080-pixel screen gives y 25 and height min(750,
        /// 864) = 750.
        /// </summary>
        private Rect GetRect(RectType type)
        {
            float width;
            float height;
            _sizer.FindSizes(out width, out height);

            var rect = ConsoleStyles.Instance.GetRect(RectPosition.TopCenter, width, height);

            if (type == RectType.MainPanel)
            {
                rect.y += rect.height;
                rect.height *= 30;
                rect.height = Mathf.Min(rect.height, Screen.height * 0.8f);
            }
            return rect;
        }

        /// <summary>
        /// Draws the header as a Close button, then either a warning box when no category holds any
        /// favourite, or a layout area holding the type buttons and a scrolling list of categories.
        /// Both paths return the header's width, not the panel's.
        /// </summary>
        float Gui_Open()
        {
            var rect = GetRect(RectType.Header);

            if (GUI.Button(rect, new GUIContent(_locFile.Get("Button_Close", "Close", true), "closemenu"), _s.STYLE_Closed))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                _state = eState.Closed;
            }

            if (GUI.tooltip == "closemenu")
            {
                TipDisplayer.Instance.SetTip(_locFile.Get("Tip_BuildingBar", "Close the building bar", true));
            }
            
            var module = ProfileManager.Instance.GetModule<MFavourites_Ftd>();

            // The sum runs over every category of every type, so 0 means there is nothing to list
            // at all.
            if (module.Categories.Categories.Sum(t => t.Favs.Count) == 0)
            {
                rect.y += rect.height;
                rect.height = rect.y * 5;
                GUI.Box(rect, _locFile.Get("Box_NoFavourites", "You have no favourites. Press the heart icon in the vehicle lists (load and save interfaces) to add one.", true), _s.STYLE_NoDesignWarning);

                return rect.width;	
            }


            var fullRect = GetRect(RectType.MainPanel);

            // The area and the scroll view are opened here and closed below in reverse order;
            // GUILayout needs the Begin and End calls to pair up.
            GUILayout.BeginArea(fullRect, new GUIContent(_locFile.Get("Area_BuildMenu", "Build menu", true), "buildmenu"), _s.STYLE_MainPanel);

            DisplayTypeSelection();

            _scroll = GUILayout.BeginScrollView(_scroll);

            _Gui_DisplayAll(fullRect);

            GUILayout.EndScrollView();
            GUILayout.EndArea();

            if (GUI.tooltip == "buildmenu")
            {
                TipDisplayer.Instance.SetTip(_locFile.Get("Tip_ManageFavourites", "Manage your favourite creation from this menu- for easy building", true));
            }

            return rect.width;
        }

        /// <summary>
        /// Lays out two rows of type buttons, six and then seven; each three-letter label is also
        /// the tooltip marker that _DisplayType compares against.
        /// </summary>
        void DisplayTypeSelection()
        {
            GUILayout.BeginHorizontal();
            _DisplayType("Shp", enumBlueprintType.Ship, _locFile.Get("String_ViewShips", "View ships", true));
            _DisplayType("Pln", enumBlueprintType.Plane, _locFile.Get("String_ViewPlanes", "View planes", true));
            _DisplayType("Bln", enumBlueprintType.Blimp, _locFile.Get("String_ViewBallooncraft", "View ballooncraft", true));
            _DisplayType("Thr", enumBlueprintType.Thruster, _locFile.Get("String_ViewThrustercraft", "View thrustercraft", true));
            _DisplayType("Hel", enumBlueprintType.Helicopter, _locFile.Get("String_ViewHelicopters", "View helicopters", true));
            _DisplayType("Spc", enumBlueprintType.Satellite, _locFile.Get("String_ViewSpacecraft", "View spacecraft", true));
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            _DisplayType("Tnk", enumBlueprintType.Tank, _locFile.Get("String_ViewTanks", "View tanks", true));
            _DisplayType("Sub", enumBlueprintType.Submarine, _locFile.Get("String_ViewSubmarines", "View submarines", true));
            _DisplayType("Frt", enumBlueprintType.Fortress, _locFile.Get("String_ViewInstallations", "View installations", true));
            _DisplayType("Drn", enumBlueprintType.PlaneDart, _locFile.Get("String_ViewDrones", "View drones", true));
            _DisplayType("Bdn", enumBlueprintType.Building, _locFile.Get("String_ViewBuildings", "View buildings", true));
            _DisplayType("Exp", enumBlueprintType.Experimental, _locFile.Get("String_ViewExperimentals", "View experimentals", true));
            _DisplayType("Msc", enumBlueprintType.Misc, _locFile.Get("String_ViewUncategorisedVehicles", "View uncategorised vehicles", true));
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Counts the favourites of this type across all categories; a type with none is tinted
        /// grey but can still be clicked. The choice is stored on the favourites module, where
        /// _Gui_DisplayAll reads it to filter. GUI.color is set back to white afterwards so the
        /// tint does not spread to later controls.
        /// </summary>
        void _DisplayType(string str, enumBlueprintType type, string tooltipString)
        {
            var module = ProfileManager.Instance.GetModule<MFavourites_Ftd>();

            int count = module.Categories.Categories.Sum(t => t.Type == type ? t.Favs.Count : 0);

            if (count > 0)
            {
            }
            else
            {
                GUI.color = Color.grey;
            }

            if (GUILayout.Button(new GUIContent(str, str), module.SelectedType == type ? _s.STYLE_TypeButtonSelected : _s.STYLE_TypeButton))
            {
                module.SelectedType = type;
                GUISoundManager.GetSingleton().PlayBeep();
            }

            GUI.color = Color.white;

            if (GUI.tooltip == str)
            {
                TipDisplayer.Instance.SetTip(new ToolTip(tooltipString, 200));
            }
        }

        /// <summary>
        /// Only non-empty categories of the selected type get a header button, and a click toggles
        /// Open. An open category lists its favourites without images first and then those with
        /// images, and a single running count shared across categories keeps the alternating box
        /// styles going from one category into the next.
        /// </summary>
        void _Gui_DisplayAll(Rect fullRect)
        {
            var module = ProfileManager.Instance.GetModule<MFavourites_Ftd>();

            int count = 0;
            foreach (var cat in module.Categories.Categories)
            {
                if (cat.Favs.Count <= 0) continue;

                if (cat.Type != module.SelectedType) continue;

                if (GUILayout.Button(new GUIContent(cat.GetName(), "cat"), cat.Open ? _s.STYLE_UsageType : _s.STYLE_UsageTypeClosedAtTheMoment))
                {
                    GUISoundManager.GetSingleton().PlayBeep();
                    cat.Open = !cat.Open;
                }

                if (!cat.Open) continue;

                DisplayAllInCategory(false, fullRect, cat, ref count);
                DisplayAllInCategory(true, fullRect, cat, ref count);

                GUILayout.Space(20);
            }

            if (GUI.tooltip == "cat")
            {
                TipDisplayer.Instance.SetTip(_locFile.Get("Tip_CloseThisCategoryOfDesign", "Open and close this category of design. Categories only show up if you have a design in them.", true));
            }
        }

        /// <summary>
        /// Draws only the favourites whose ImageFound matches doImages and advances count for each
        /// one drawn. For example, favourites [image, none, image] give index 1 count 0 on the
        /// false pass, then indexes 0 and 2 counts 1 and 2 on the true pass.
        /// </summary>
        void DisplayAllInCategory(bool doImages, Rect fullRect, BarCategory category, ref int count)
        {
            int c = category.Favs.Count;

            for (int i = 0; i < c; i++)
            {
                if (category.Favs[i].ImageFound != doImages) continue;

                __Gui_DisplayOne(fullRect, category.Favs[i], count++);

                //Manual category counting in case it managed to change whilst we are looping
                c = category.Favs.Count;
            }
        }

        /// <summary>
        /// Draws one favourite in a vertical box, using the selected style when it is the current
        /// favourite and otherwise alternating even and odd styles by count. The label shows the
        /// abbreviated name in cyan, followed by the resource cost in thousands once that has been
        /// calculated, plus the preview image when one was found.
        /// </summary>
        void __Gui_DisplayOne(Rect fullRect, FavouriteDesign fav, int count)
        {
            bool hot = fav == _selectedFavourite.Current;

            GUILayout.BeginVertical(new GUIContent("", fav.AbrevName), hot ? _s.STYLE_FavBoxSelected : (count % 2 == 0 ? _s.STYLE_FavBox : _s.STYLE_FavBoxOdd));

            var name = new GUIContent(string.Format("<color=cyan>{0}</color>{1}", fav.AbrevName, fav.HasResourceCostCalculated ? fav.CalcResourceCost().ToStringInK() : ""), fav.AbrevName);

            if (fav.ImageFound) name.image = fav.PreviewImage;

            // The style object is shared, so this width, 30 less than the panel, is written again
            // on every call and stays on the style afterwards.
            _s.STYLE_FavNameAndOneLiner.fixedWidth = fullRect.width - 30;

            // A right click opens the editor unless the rules are InstanceOnly, and a left click
            // builds the design straight away; either click records the favourite for the
            // crosshair.
            if (GUILayout.Button(name, _s.STYLE_FavNameAndOneLiner))
            {
                _selectedFavourite.NowThis(fav);

                GUISoundManager.GetSingleton().PlayBeep();

                if (Event.current.button == 1)
                {
                    if (InstanceSpecification.i.Header.CommonSettings.BuildBarRules !=
                        BuildBarRules.InstanceOnly)
                    {
                        new FavouritesEditUi(new FavouriteEditor(fav, this)).ActivateGui(GuiActivateType.Editor);
                    }
                }
                else if (Event.current.button == 0)
                {
                    BuildThis(_selectedFavourite.Current);
                }
            }

            // Hovering also selects the favourite, which is what brings up the crosshair and cost
            // bar before any click.
            if ((GUI.tooltip == fav.AbrevName) && (GUI.tooltip != ""))
            {
                TipDisplayer.Instance.SetTip(fav.GetTooltip());
                _selectedFavourite.NowThis(fav);
            }

            GUILayout.EndVertical();
        }

        /// <summary>
        /// Refreshes the module's category contents and then loads their images, before the panel
        /// draws them.
        /// </summary>
        void BarOpened()
        {
            var module = ProfileManager.Instance.GetModule<MFavourites_Ftd>();
            module.Categories.AssignFavourites();
            module.Categories.LoadImages();
        }

        /// <summary>
        /// Takes the camera's screen-centre point at sea level in the normal view, or the map
        /// crosshair's world point while the world map menu is open, and converts it to universal
        /// coordinates. It then lifts that point to at least 50 units above the terrain and
        /// converts it back, so framePosition matches the returned universal position.
        /// </summary>
        Vector3d GetUniverseBuildPosition(out Vector3 framePosition)
        {
            Vector3d universePosition;

            if (!WorldMap.Instance.MenuActive)
            {
                framePosition = CameraManager.GetSingleton().CenterScreenAtSeaLevel();
                universePosition = PlanetList.MainFrame.FramePositionToUniversalPosition(framePosition);
            }
            else
            {
                framePosition = MapCameraControl.GetGameWorldCrosshairPosition();
                universePosition = PlanetList.MainFrame.FramePositionToUniversalPosition(framePosition);
            }

            universePosition = StaticTerrainAltitude.MoveUniversalPositionAtLeastXUnitsAboveTerrain(universePosition, 50);
            framePosition = PlanetList.MainFrame.UniversalPositionToFramePosition(universePosition);
            return universePosition;
        }

        /// <summary>
        /// Does nothing when the favourite is null or has no existing blueprint file. The loaded
        /// blueprint's bounds drive a position adjustment that can move the spawn point by random
        /// horizontal offsets. The design is spawned at the adjusted position only when the result
        /// is not Failed: locally when disconnected, otherwise over the network.
        /// </summary>
        void BuildThis(FavouriteDesign fav)
        {
            if (fav == null) return;

            var file = fav.GetBlueprintFile(false);

            if (file == null) return;

            if (!file.Exists) return;

            var bp = file.Load();

            Vector3 playerPosition;
            var universePosition = GetUniverseBuildPosition(out playerPosition);


            var buildingAdjustment = new SeltaVel.Ftd.Game.PositionAdjustment.PositionAdjustmentFtdSingleEntity(
                bp.MinCords, bp.MaxCords)
            {
                GetSpawnPointOffset = (i, pos) => GenerateRandomOffset(i)
            };

            Vector3d universeP = universePosition;
            Quaternion rot = Quaternion.identity;
            int meh = 20;
            float meh2 = 1000;

            if (buildingAdjustment.Adjust(
                ref universeP,
                ref rot,
                ref meh2, 60, ref meh) != SeltaVel.Ftd.Game.PositionAdjustment.RepositionState.Failed)

            {
                if (Net.IsDisconnected)
                {
                    SinglePlayerBuild(fav, bp, universeP);
                }
                else
                {
                    MultiplayerBuild(fav, bp, universeP);
                }
            }
        }

        /// <summary>
        /// The offset radius grows with the attempt number: 30 up to attempt 3, 50 for 4 and 5, 100
        /// for 6 to 10, and 200 for 11 to 15.
        /// </summary>
        Vector3 GenerateRandomOffset(int iteration)
        {
            float mag = 30;

            if (iteration > 3)
            {
                mag = 50;
            }
            if (iteration > 5)
            {
                mag = 100;
            }
            if (iteration > 10)
            {
                mag = 200;
            }

            if (iteration > 15)
            {
                mag = 150;
            }

            var vec = Vectors.RandomVector3(mag);

            // Zeroing y keeps each retry at the same height and moves the point only horizontally.
            vec.y = 0;

            return vec;
        }

        /// <summary>
        /// Sends the blueprint to our team, then requests a spawn for the returned transfer id at
        /// the given position, with identity rotation and no spawn instructions.
        /// </summary>
        void MultiplayerBuild(FavouriteDesign fav, Blueprint bp, Vector3d universePosition)
        {
            var id = BlueprintTransfer.Instance.SendBlueprint(bp, Network.player, TransferUsage.OurTeam, -1);

            SeltaVel.Ftd.Multiplayer.Requests.SpawnRequestManager.Instance.NewSpawnRequest(SeltaVel.Ftd.Multiplayer.Requests.SpawnRequest.CreateBlueprintRequest(id, universePosition, Quaternion.identity, GAME_STATE.MyTeam, SpawnInstructions.None));
        }

        /// <summary>
        /// In any campaign the design spawns as a dead blueprint through the force manager;
        /// otherwise it is constructed directly, with flags chosen from the spawning option. In
        /// both branches a built-in favourite has its faction design id copied onto the source of
        /// the force it created.
        /// </summary>
        void SinglePlayerBuild(FavouriteDesign fav, Blueprint bp, Vector3d universePosition)
        {
            var setting = InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions;

            if (InstanceSpecification.i.Header.IsAnyCampaign)
            {
                var force = ForceManager.Instance.GenerateDeadBlueprint(bp, universePosition, GAME_STATE.MyTeam);

                if (fav.FileSource == FavouriteDesignFileSource.BuiltIn)
                {
                    force.Source.DesignId = fav.FactionDesignId;
                }
            }
            else
            {
                SpawnInstructions instruct = 0;

                // FullAlive and PrecachedOnlyAlive spawn the design creative and undamaged; every
                // other option spawns it with forced damage and wiped state.
                if (setting == BlueprintSpawningOptions.FullAlive || setting == BlueprintSpawningOptions.PrecachedOnlyAlive)
                {
                    instruct = SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative;
                }
                else
                {
                    instruct = SpawnInstructions.ForceDamage | SpawnInstructions.WipeState;
                }

                var action = new SeltaVel.Ftd.Persistence.Inits.BlueprintInitialisation();

                var positioning = new Ftd.Persistence.Inits.BlueprintPositioning(universePosition, Quaternion.identity);

                var construction = new Ftd.Persistence.Inits.Blueprint2Construct(bp, instruct)
                {
                    AssignNameToForce = true
                };

                // The result can be null, which is why it is checked before the force is tagged.
                var mc = action.Run(positioning, construction, GAME_STATE.MyTeam);

                if (fav.FileSource == FavouriteDesignFileSource.BuiltIn)
                {
                    if (mc != null)
                    {
                        mc.GetForce().Source.DesignId = fav.FactionDesignId;
                    }
                }
            }
        }

        /// <summary>
        /// Queries our team's stored resources at the build point, draws the HUD crosshair, and
        /// shows a material bar below and to the right of the screen centre. The favourite's cost
        /// is loaded from its blueprint file once and kept in TempResourceCost, so later frames
        /// skip the load; if the file is missing, no bar is drawn.
        /// </summary>
        void DrawTheCrossHairEtc()
        {
            Vector3 dummy;
            var uPos = GetUniverseBuildPosition(out dummy);

            var pPos = PlanetList.MainFrame.UniversalPositionToFramePosition(uPos);

            _resources.CalculateForGameWorldPosition(GAME_STATE.MyTeam, pPos, true);

            SeltaVel.Ftd.Avatar.HUD.HUD.DrawCrosshair();

            var cost = _selectedFavourite.Current;

            if (cost.TempResourceCost == null)
            {
                var value = cost.GetBlueprintFile(false);

                if (value != null && value.Exists)
                {
                    var load = value.Load();
                    cost.TempResourceCost = load.CalculateResourceCost(ValueQueryType.SubsAndDrones);
                }
            }

            if (cost.TempResourceCost != null)
            {
                GUILayout.BeginArea(new Rect(Screen.width / 2 + 40, Screen.height / 2 + 40, Screen.width * 0.2f, 70));

                var bar = new GUIBar();
                _DoBar(bar, "Material", _resources.iMaterial.fQuantity, cost.TempResourceCost.Material);

                GUILayout.EndArea();
            }
        }

        /// <summary>
        /// Chooses the fill and text case by case, testing a required amount of 0 first so the
        /// ratios below never divide by zero. Nothing required gives a full bar; nothing stored
        /// gives an empty one; less than required fills the ratio, so 250 of 1000 reads 25% with
        /// fill 0.25; enough gives a full bar and the number of copies that fit, so 2500 of 1000
        /// gives 2.5.
        /// </summary>
        void _DoBar(GUIBar bar, string resourceName, float quantityInStorage, float quantityRequired)
        {
            if (quantityRequired == 0)
            {
                bar.DrawBarLayout(1, _locFile.Format("Bar_NoRequired", "No {0} required", resourceName));
            }
            else if (quantityInStorage == 0)
            {
                bar.DrawBarLayout(0, _locFile.Format("Bar_HaveNoButNeed", "You have no {0} but need {1}", resourceName, quantityRequired.R0()));
            }
            else if (quantityInStorage < quantityRequired)
            {
                string str = _locFile.Format("String_HavePercentageOfCost", "You have {0}% of the {1} cost of {2}", ((quantityInStorage / quantityRequired) * 100).R0(), resourceName, quantityRequired.R0());
                bar.DrawBarLayout(Mathf.Clamp01(quantityInStorage / quantityRequired), str);
            }
            else
            {
                string str = _locFile.Format("String_HaveEnoughFor", "You have enough {0} for {1} of these", resourceName, (quantityInStorage / quantityRequired).R2());
                bar.DrawBarLayout(1, str);
            }
        }
    }
}
