/*
 * Opens the world editor: before the change the main coordinate frame moves to the origin and the
 * game type is set to worldeditor. On awake resources become infinite, a player is spawned 500
 * units above the origin and full designer options are enabled. At start the world map opens and
 * the null team's resources become infinite.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Game;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Ftd.Planets.Instances.Headers;

namespace SeltaVel.Ftd.Modes.Changing
{
    public class WorldEditorChangeSequence : ModeChangeSequence
    {
        public override void PriorToChange()
        {
            CoordFrameController.Instance.SetMainFrameUniverseCoords(new Vector3d(0, 0, 0));
            GAME_STATE.SetGameType(enumGameType.worldeditor);
            GAME_STATE.DeleteGameStateFile();
        }

        public override void AwakeFromChange()
        {
            ResourceManager.SetResourcesInfinite();
            PlayerSetupBase setup = StaticPlayers.SpawnPlayer();
            setup.GlobalPosition.PositionUsingUniversalPosition(new Vector3d(0, 500, 0));
            InstanceSpecification.i.Header.CommonSettings.DesignerOptions = DesignerOptions.FullDesigner;
        }

        public override void StartFromChange()
        {
            WorldMap.Instance.ActivateGui();

            // The first campaign instance is selected only when one exists, so an empty campaign
            // list is skipped rather than indexed.
            if (Planet.i.Campaigns.InstanceCount > 0)
            {
                SeltaVel.FromTheDepths.Planets.Map.Editors.MapInstanceEditor_Selection.me.SelectNewInstance(Planet.i.Campaigns.Instances[0]);
            }
            InstanceSpecification.i.Factions.NullTeamResourceStore.SetResourcesInfinite();
        }
    }
}
