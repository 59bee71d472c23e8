/*
 * Draws the tactical map's passive overlay in two passes that share one SymbolDrawer.
 * RegularUpdateEntry clears the drawer and then fills it. It plots every active pooled projectile
 * as a coloured point on a separate Vectrosity line and adds missile symbols. Resource zones are
 * added only while no battle orchestration is active, and the other map drawers are run before the
 * drawer renders. GUIEntry runs the immediate-mode side: symbol GUI, crit display, the material
 * readout for the mouse position, resource dump displays and supply group UI. The point line is
 * built on the game's awake event or lazily on first use.
 */
using System.Collections.Generic;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using static SeltaVel.Core.UniverseRepresentation.PlanetList;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.Game.FactionBattleStarting;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Rz.Drawing;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Vectrosity;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public class TacticalMapControlPassiveGUI
    {
        /// <summary>
        /// Static, so every instance reads the same localisation file.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Maps_Tactical_TacticalMapControlPassiveGUI");

        private SymbolDrawer _symbol;

        private MapGUISymbolDisplayer _symbolGUIDisplayer;

        /// <summary>
        /// Null until InitLines runs, which is why Draw_ShowShells and NotInUse check it.
        /// </summary>
        private VectorLine _points;

        private List<Color32> _pointsColors;

        /// <summary>
        /// Reused on every GUI pass and recalculated for the current mouse position instead of
        /// being allocated each time.
        /// </summary>
        private ResourceStoreGroup _resourceGroupForMousePosition;

        public TacticalMapControlPassiveGUI()
        {
            _symbol = new SymbolDrawer(
                MainFrame.UniversalPositionToFramePosition,
                MapToWorld.GameToGameOnMap,
                MapToWorld.ScaleGameToGameOnMap
            );

            _symbolGUIDisplayer = new MapGUISymbolDisplayer();
            _resourceGroupForMousePosition = new ResourceStoreGroup();

            // Outside a game the awake handler is never registered, so the point line is only
            // created lazily by Draw_ShowShells.
            if (!SeltaVel.Core.Constants.Get.IsInGame)
            {
                return;
            }

            GameEvents.AwakeEvent.RegWithEvent(InitLines, false);
        }

        ~TacticalMapControlPassiveGUI()
        {
            // Mirrors the constructor, which only registers when in game.
            if (!SeltaVel.Core.Constants.Get.IsInGame)
            {
                return;
            }

            GameEvents.AwakeEvent.UnregWithEvent(InitLines);
        }

        /// <summary>
        /// Creates the point line with 1000 slots and a matching colour list. Draw_ShowShells
        /// writes into both by index, so both must keep this length.
        /// </summary>
        private void InitLines()
        {
            _points = new VectorLine(
                _locFile.Get("Vector_Points", "Points", true),
                new List<Vector3>(),
                null,
                2f,
                LineType.Points);

            _points.SetColor(Color.red);
            _points.Resize(1000);
            _pointsColors = new List<Color32>(new Color32[1000]);
        }

        public void GUIEntry()
        {
            _symbol.GUIEntry();
            HUD.DrawCrits();

            SO_Map so_Map = SeltaVel.FromTheDepths.Game.LazyLoader.Map.Get();
            // The material figure shown is the one grouped around the mouse's game-world position
            // for the player's team, shown beside the team's total material.
            _resourceGroupForMousePosition.CalculateForGameWorldPosition(
                GAME_STATE.MyTeam,
                MapCameraControl.GetGameWorldMousePosition(),
                true);

            GUI_Resources.Instance.ShowOnMap(
                _resourceGroupForMousePosition.iMaterial.fQuantity,
                ResourceManager.GetResourceStore(GAME_STATE.MyTeam).Material.fQuantity
            );

            foreach (WorldResourceDump worldResourceDump in InstanceSpecification.i.ResourceZones.Dumps)
            {
                _symbolGUIDisplayer.GUIDisplay_ResourceDumps(worldResourceDump, true);
            }

            SupplyGroupDrawerAndUi.Instance.GuiEntry(true);
        }

        public void RegularUpdateEntry()
        {
            // Cleared first so the missile and resource symbols added below describe only this
            // update. The Render call at the end must come after every add.
            _symbol.ClearLines();
            Draw_ShowShells();
            Draw_ShowMissiles();

            if (!BattleOrchestrator.Active)
            {
                Draw_ShowResource();
            }

            // These drawers run between the clear and the Render, so anything they add through the
            // shared map drawing is shown in the same update.
            ForceResourceLevelDrawer.DrawAllForcesinUpdate(true, true, true);
            SupplyGroupDrawerAndUi.Instance.DrawLinesInUpdate(true);
            FactionBattleStarter.Instance.Core.VisualiseOffscreenBattles();
            _symbol.Render();
        }

        public void NotInUse()
        {
            _symbol.NotInUse();

            // The line may not exist yet if no update or awake event has run.
            if (_points != null)
            {
                _points.active = false;
            }
        }

        private void Draw_ShowResource()
        {
            for (int i = 0; i < InstanceSpecification.i.ResourceZones.ZoneCount; i++)
            {
                MapResourceZone rz = InstanceSpecification.i.ResourceZones.Zones[i];
                // Zones that are hidden or not worth displaying are skipped before any position
                // work is done.
                if (!rz.Visible || !rz.WorthDisplaying())
                {
                    continue;
                }

                Vector3 gamePosition = rz.GamePosition;
                // The 200 margin keeps zones just off the visible map area and skips ones farther
                // out.
                if (!MapToWorld.IsGamePositionOnGui(gamePosition, 200f))
                {
                    continue;
                }

                // Merged-away zones still draw, but in the deactivated colour instead of the
                // material colour.
                Color color = rz.ZoneIsMergedOutOfExistance
                    ? ResourceParameters.DeactivatedRz
                    : ResourceParameters.GetColor(enumResourceType.material);

                _symbol.AddCircle(gamePosition, Quaternion.identity, rz.Radius, 20, color, 2f);

                // The bar's fill is the zone's merged material fraction, drawn white over the zone
                // colour.
                var rzSymbol = _symbol.AddHealthBar(
                    gamePosition,
                    100f,
                    rz.MergedMaterial.Fraction(0f),
                    Color.white,
                    color);

                // Each zone gets its own tooltip key built from its Id.
                rzSymbol.ToolTipStringToUse = "zzRz" + rz.Id;

                // rz is declared inside the loop body, so each callback captures its own zone, not
                // the last one.
                rzSymbol.OnGUICallback = delegate
                {
                    TipDisplayer
                        .Instance
                        .SetTip(rz.GetToolTip());
                };

                // Only a double click on the same zone opens its faction info UI; a single click
                // does nothing.
                rzSymbol.ButtonPressedCallback = delegate
                {
                    if (!DoubleClicker.Clicked(rz))
                    {
                        return;
                    }
                    GUISoundManager.GetSingleton().PlayBeep();

                    new Ftd.Game.FactionInfoUi.
                            ForceFleetFactionInfoUi(
                                new Ftd.Game.FactionInfoUi.ForceFleetFaction(rz))
                        .ActivateGui(Ui.Displayer.GuiActivateType.Forward);
                };
            }
        }

        private void Draw_ShowShells()
        {
            if (_points == null)
            {
                InitLines();
            }

            // pointCount is a shared write index across all three pools, so the combined active count
            // must stay within the 1000 slots made in InitLines.
            int pointCount = 0;
            ProjectilePool pool = Pooler.GetPool<ProjectilePool>();

            // The standard pool is walked up to PoolSize, while the advanced and CRAM pools below
            // are walked over their whole arrays.
            for (int i = 0; i < pool.PoolSize; i++)
            {
                PooledProjectile pooledProjectile = pool.PoolArray[i];
                if (!pooledProjectile.IsActive)
                {
                    continue;
                }

                // A projectile whose gunner belongs to the player's team is green. Any other
                // gunner, or no gunner, gives red.
                if (pooledProjectile.Gunner != null)
                {
                    _pointsColors[pointCount] = (pooledProjectile.Gunner.FactionId == GAME_STATE.MyTeam ? Color.green : Color.red);
                }
                else
                {
                    _pointsColors[pointCount] = Color.red;
                }
                // Game positions are mapped into map space before being stored, so the line draws
                // in the same space as the symbols.
                _points.points3[pointCount++] = MapToWorld.GameToGameOnMap(pooledProjectile.transform.position);
            }

            AdvPooledProjectile[] advPool = Pooler.GetPool<AdvProjectilePool>().PoolArray;

            foreach (AdvPooledProjectile advProjectile in advPool)
            {
                if (!advProjectile.IsActive)
                {
                    continue;
                }

                if (advProjectile.Gunner != null)
                {
                    _pointsColors[pointCount] = (advProjectile.Gunner.FactionId == GAME_STATE.MyTeam ? Color.green : Color.red);
                }
                else
                {
                    _pointsColors[pointCount] = Color.red;
                }

                _points.points3[pointCount++] = MapToWorld.GameToGameOnMap(advProjectile.transform.position);
            }

            PooledCramProjectile[] cramPool = Pooler.GetPool<CramProjectilePool>().PoolArray;

            foreach (PooledCramProjectile pooledCramProjectile in cramPool)
            {
                if (!pooledCramProjectile.IsActive)
                {
                    continue;
                }

                if (pooledCramProjectile.Gunner != null)
                {
                    _pointsColors[pointCount] = (pooledCramProjectile.Gunner.FactionId == GAME_STATE.MyTeam ? Color.green : Color.red);
                }
                else
                {
                    _pointsColors[pointCount] = Color.red;
                }

                _points.points3[pointCount++] = MapToWorld.GameToGameOnMap(pooledCramProjectile.transform.position);
            }

            // drawEnd is inclusive, so with pointCount = 5 points 0..4 are drawn; stale entries past it
            // are ignored. With no shells the line is hidden rather than drawn empty.
            if (pointCount > 0)
            {
                _points.SetColors(_pointsColors);
                _points.active = true;
                _points.drawEnd = pointCount - 1;
                _points.Draw();
            }
            else
            {
                _points.active = false;
            }
        }

        private void Draw_ShowMissiles()
        {
            // Null entries in the missile list are skipped; the rest are green for the player's
            // team and red otherwise.
            foreach (Missile missile in Objects.Instance.Missiles.Objects)
            {
                if (missile == null)
                {
                    continue;
                }

                Color color = Color.red;
                if (missile.Team == GAME_STATE.MyTeam)
                {
                    color = Color.green;
                }

                _symbol.AddMissile(
                    missile.transform.position,
                    missile.transform.rotation,
                    color);
            }
        }
    }
}
