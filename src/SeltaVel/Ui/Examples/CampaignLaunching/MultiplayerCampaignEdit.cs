/*
 * Campaign editing for a multiplayer lobby. Launching sends the chosen instance to the lobby as a
 * new map, then copies the custom code module, the four custom values and the difficulty preset
 * into the multiplayer game details.
 */
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.LoadingAndSaving;

namespace SeltaVel.Ui.Examples.CampaignLaunching
{
    public class MultiplayerCampaignEdit : CampaignEdit
    {
        private readonly TheLobby _lobby;
        public override void BeginCampaign()
        {
            // The map change is sent first. The writes that follow go to whatever
            // MultiplayerManager.Instance.GameDetails.Instance holds after that call.
            this._lobby.ConnectionAndBasicInfoManager.ServerCode_MapChanged(this.Options.Instance, PostLoadInitiateType.New);
            MultiplayerManager.Instance.GameDetails.Instance.CustomCodeObject = this.Options.CustomCodeModule;
            MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings.EnemyBlockDestroyedResourceDrop = this.Options.ResourceFromEnemyBlocksDestroyed;
            MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings.FactionHqGrowthFactor = this.Options.EnemyHqGrowth;
            MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings.DifficultyDamageModifier = this.Options.DamageDifficulty;
            MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings.DesignDifficultyWeighting = this.Options.EnemyDesignDifficulty;
            // SetDifficultyPreset receives the game details instance along with the preset chosen
            // in Options.
            MultiplayerManager.Instance.GameDetails.Instance.Header.CampaignHeader.SetDifficultyPreset(MultiplayerManager.Instance.GameDetails.Instance, this.Options.DifficultyPreset);
        }
        /// <summary>
        /// Passes PlanetLoader.PlanetIsBuiltIn to the base constructor. The lobby is kept only for
        /// BeginCampaign.
        /// </summary>
        public MultiplayerCampaignEdit(Planet planet, InstanceSpecification instance, bool isRunTime, TheLobby lobby) : base(planet, PlanetLoader.PlanetIsBuiltIn, instance, isRunTime)
        {
            this._lobby = lobby;
        }
    }
}
