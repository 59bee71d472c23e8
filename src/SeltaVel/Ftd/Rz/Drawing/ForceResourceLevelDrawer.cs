/*
 * Draws bars above forces and fleets on every update. When the special resource view option is on,
 * material and energy bars are drawn; otherwise health bars are drawn. Either kind can go in the
 * world or on the map. Force paths read one force's values, and fleet paths sum or average values
 * across the fleet's forces. DrawRz and DrawHealthBar then size the bars, move the position into
 * map space when onMap, and add the bars to the current VectorLines set. Resource bars can carry
 * the force or fleet as hover feedback.
 */
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.PlayerProfiles;
using UnityEngine;

namespace SeltaVel.Ftd.Rz.Drawing
{
    public static class ForceResourceLevelDrawer
    {
        /// <summary>
        /// Fetched once in the static constructor; each draw call reads both view flags from it at
        /// the start.
        /// </summary>
        private static MGraphicOptions_Ftd _options;

        static ForceResourceLevelDrawer()
        {
            _options = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();
        }

        public static void DrawAllForcesinUpdate(bool onMap, bool doHealthBars, bool doMouseOvers = true)
        {
            var viewSpecialResourceView = _options.ViewSpecialResourceView;
            var showResourcesBarsForEnemies = _options.ShowResourcesBarsForEnemies;
            var position = Get.CamData.Position;
            foreach (var force in ForceManager.Instance.forces)
            {
                // Skips forces that ShouldIDraw rejects for the camera position, the force's game
                // position and its visibility flag.
                if (!ShouldIDraw.Ask(onMap, position, force.GetGamePositionOfForce(), force.Visible))
                    continue;
                if (viewSpecialResourceView)
                {
                    // In resource view, your own team always passes and enemies pass only with
                    // ShowResourcesBarsForEnemies set. Either way, BattleInfo must report the
                    // force as visible on the map.
                    if (!(showResourcesBarsForEnemies || force.FactionId == GAME_STATE.MyTeam) || !force.BattleInfo.VisibleOnMap())
                        continue;
                    ForceRz(onMap, force, doMouseOvers);
                }
                else if (doHealthBars && force.BattleInfo.VisibleOnMap())
                {
                    // Health bars need doHealthBars and map visibility. In resource view no health
                    // bar is drawn.
                    ForceHealth(onMap, force);
                }
            }
        }

        public static void DrawAllFleetInUpdate(bool onMap)
        {
            var viewSpecialResourceView = _options.ViewSpecialResourceView;
            var showResourcesBarsForEnemies = _options.ShowResourcesBarsForEnemies;
            foreach (var fleet in FleetManager.Instance.fleets)
            {
                // Fleets whose position is not on the GUI, with a zero margin, are skipped before
                // any other check.
                if (!MapToWorld.IsGamePositionOnGui(fleet.CurrentPosition, 0f))
                    continue;
                if (viewSpecialResourceView)
                {
                    // Unlike forces, an enemy fleet needs both Visible and the enemy option, while
                    // your own fleets need neither. All fleets must pass
                    // DisplayedOnMapDueToBattle.
                    if (!((fleet.Visible && showResourcesBarsForEnemies) || fleet.FactionId == GAME_STATE.MyTeam) || !fleet.DisplayedOnMapDueToBattle())
                        continue;
                    FleetRz(onMap, fleet);
                }
                else if ((fleet.Visible || fleet.FactionId == GAME_STATE.MyTeam) && fleet.DisplayedOnMapDueToBattle())
                {
                    FleetHealth(onMap, fleet);
                }
            }
        }

        private static void ForceRz(bool onMap, Force f, bool doMouseOvers)
        {
            var resourceStore = f.GetResourceStore();
            // Bars are anchored 20 units toward negative x and negative z from the south-east-most
            // point. The force itself is the IResourceBarUiInstructions, and it is passed only
            // when doMouseOvers is set.
            DrawRz(onMap, f.GetSouthEastMostPoint() + new Vector3(-20f, 0f, -20f), resourceStore.iMaterial.fQuantity, resourceStore.iMaterial.Maximum, resourceStore.iEnergy.fQuantity, resourceStore.iEnergy.Maximum, f.ZENLELIX.MaterialProcurement0to1, f.ZENLELIX.EnergyProcurement0to1, doMouseOvers ? f : null);
        }

        private static void FleetRz(bool onMap, Fleet F)
        {
            // An empty fleet returns early; LINQ Average would throw on an empty sequence.
            if (F == null || F.forces.Count <= 0)
                return;
            // Quantities and capacities are summed across the fleet's forces, while the two
            // procurement values are averaged. The fleet is always passed for hover feedback.
            DrawRz(onMap, F.GetSouthEastMostPoint() + new Vector3(-20f, 0f, -20f), F.forces.Sum(t => t.ZENLELIX.Material), F.forces.Sum(t => t.ZENLELIX.MaterialCapacity), F.forces.Sum(t => t.ZENLELIX.Energy), F.forces.Sum(t => t.ZENLELIX.EnergyCapacity), F.forces.Average(t => t.ZENLELIX.MaterialProcurement0to1), F.forces.Average(t => t.ZENLELIX.EnergyProcurement0to1), F);
        }

        private static void FleetHealth(bool onMap, Fleet fleet)
        {
            // The same empty guard keeps Average below from throwing.
            if (fleet.forces.Count <= 0)
                return;
            var health = fleet.forces.Average(t => t.ZENLELIX.StateOfRepairAccountingForExtraDamage);
            // Near-full bars are hidden: an average of 0.9995 draws nothing, while 0.99 draws a
            // bar.
            if (health >= 0.999f)
                return;
            DrawHealthBar(onMap, fleet.GetSouthEastMostPoint(), fleet.forces.Sum(t => t.ZENLELIX.AliveVolume), health, fleet.FactionId == GAME_STATE.MyTeam);
        }

        private static void ForceHealth(bool onMap, Force f)
        {
            var health = f.ZENLELIX.StateOfRepairAccountingForExtraDamage;
            if (health >= 0.999f)
                return;
            DrawHealthBar(onMap, f.GetSouthEastMostPoint(), f.ZENLELIX.AliveVolume, health, f.FactionId == GAME_STATE.MyTeam);
        }

        private static void DrawHealthBar(bool onMap, Vector3 p, float volume, float healthFraction, bool friendly)
        {
            var current = VectorLines.i.Current;
            var sizeScale = 1f;
            // The radius is roughly the cube root of alive volume, with a floor of 10. Example:
            // volume 8000 gives about 19.4, and volume 500 gives about 7.8, which is raised to 10.
            var radius = Mathf.Max(10f, Mathf.Pow(volume, 0.33f));
            if (onMap)
            {
                sizeScale = MapToWorld.WorldScaleToGlobalScale(sizeScale);
                radius = MapToWorld.WorldScaleToGlobalScale(radius);
                p = MapToWorld.GameToGameOnMap(p);
            }

            var heightScale = 5f;
            if (onMap)
            {
                // On the map, the height scale follows the map camera's relative height multiplied
                // by ten.
                heightScale = MapCameraControl.Instance.relativeHeight / 0.1f;
            }
            else
            {
                var fromCamera = CameraManager.GetSingleton().Position - p;
                // The vertical distance to the camera is clamped to at least 10, so heightScale is
                // at least about 0.067. A camera 300 above gives 2.
                fromCamera.y = Mathf.Max(fromCamera.y, 10f);
                heightScale = fromCamera.y / 150f;
            }
            var zOffset = 0f;
            // Friendly bars fill green and others red, on a black background.
            current.AddBar(p + new Vector3(0f, 0f, -zOffset), radius, sizeScale, healthFraction, Color.black, friendly ? Color.green : Color.red, -1f, heightScale, 5f, 1f);
        }

        private static void DrawRz(bool onMap, Vector3 p, float material, float materialMaximum, float energy,
            float energyMaximum, float nP, float enP, IResourceBarUiInstructions instructions)
        {
            // Energy and its maximum are both divided by 100. The fraction is unchanged, but the
            // bar radius uses the reduced maximum: a maximum of 50000 becomes 500, giving a radius
            // of 0.5.
            energy /= 100f;
            energyMaximum /= 100f;
            // A zero maximum yields NaN or infinity here, but that bar is skipped later by the
            // positive-maximum check.
            var materialFraction = material / materialMaximum;
            var current = VectorLines.i.Current;
            var energyFraction = energy / energyMaximum;
            var radius = 0.001f;
            var materialSizeScale = 1f;
            var energySizeScale = 1f;
            // The radius grows with capacity at 0.001 per unit. Example: a material maximum of
            // 200000 gives 200, which the branch below halves to 100 while doubling size scale and
            // width.
            var materialRadius = radius * materialMaximum;
            var energyRadius = radius * energyMaximum;
            var materialWidthMod = 1f;
            var energyWidthMod = 1f;
            const float height = 5f;
            // Above one million the radius is quartered and size and width are quadrupled; above
            // 100000 they are halved and doubled. Example: 2000000 gives radius 2000/4 = 500 with
            // size scale 4.
            if (materialMaximum > 1000000f)
            {
                materialRadius /= 4f;
                materialSizeScale *= 4f;
                materialWidthMod *= 4;
            }
            else if (materialMaximum > 100000f)
            {
                materialRadius /= 2f;
                materialSizeScale *= 2f;
                materialWidthMod *= 2;
            }

            if (energyMaximum > 1000000.0)
            {
                energyRadius /= 4f;
                energySizeScale *= 4f;
                energyWidthMod *= 4;
            }
            else if (energyMaximum > 100000.0)
            {
                energyRadius /= 2f;
                energySizeScale *= 2f;
                energyWidthMod *= 2;
            }

            // On the map every size and radius goes through WorldScaleToGlobalScale, and the
            // anchor moves to its map position, before heightScale is taken from the map camera.
            if (onMap)
            {
                materialSizeScale = MapToWorld.WorldScaleToGlobalScale(materialSizeScale);
                energySizeScale = MapToWorld.WorldScaleToGlobalScale(energySizeScale);
                materialRadius = MapToWorld.WorldScaleToGlobalScale(materialRadius);
                p = MapToWorld.GameToGameOnMap(p);
                energyRadius = MapToWorld.WorldScaleToGlobalScale(energyRadius);
            }

            var heightScale = 3f;
            if (onMap)
            {
                heightScale = MapCameraControl.Instance.relativeHeight / 0.1f;
            }
            else
            {
                var fromCamera = CameraManager.GetSingleton().Position - p;
                fromCamera.y = Mathf.Max(fromCamera.y, 10f);
                heightScale = fromCamera.y / 150f;
            }
            // The material bar needs a positive capacity. Hover feedback attaches to the last
            // plotted bar, so it must follow AddBar directly.
            if (materialMaximum > 0f)
            {
                current.AddBar(p, materialRadius, materialSizeScale, materialFraction, Color.white, ResourceParameters.GetColor(enumResourceType.material), nP, heightScale, height, materialWidthMod);
                if (instructions != null)
                    current.AddUiFeedbackForTheLastPlot(instructions.MaterialUiInstruction);
            }

            // The energy bar sits left by half its own size scale and back by half the material
            // size scale, both multiplied by heightScale. With both scales 1 and heightScale 2,
            // the offset is (-1, 0, -1).
            var energyOffsetX = energySizeScale / 2f * heightScale;
            var energyOffsetZ = -materialSizeScale / 2f * heightScale;
            // A zero, negative or NaN energy maximum ends the call without an energy bar.
            if (!(energyMaximum > 0.0)) return;
            var offset = p + new Vector3(-energyOffsetX, 0f, energyOffsetZ);
            current.AddBarVert(offset, energyRadius, energySizeScale, energyFraction, Color.white, ResourceParameters.GetColor(enumResourceType.energy), enP, heightScale, height, energyWidthMod);
            if (instructions != null)
                current.AddUiFeedbackForTheLastPlot(instructions.EnergyUiInstruction);
        }
    }
}
