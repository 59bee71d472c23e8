namespace SeltaVel.Ftd.Modes.Campaign.LaunchingUi
{
    using Assets.Scripts.Persistence;
    using SeltaVel.Ftd.Planets.LoadingAndSaving;
    /// <summary>
    /// Planet picker for the campaign launch screen; choosing a planet loads only its campaigns and
    /// hands the planet back to the launcher.
    /// </summary>
    public class CampaignLaunchPlanetPicket : AbstractLaunchPlanetPicker
    {
        public CampaignLaunchPlanetPicket(AbstractInstanceLaunch launcher)
            : base(launcher)
        {
        }

        protected override void OnPlanetHasChanged(PlanetFile file)
        {
            // We know we will want to load all the campaigns for this
            var planet = PlanetLoader.LoadThisPlanetIfNeccessary(file, ThingsToLoad.Campaigns);
            _launcher.SelectedPlanet = planet;
        }
    }

    /// <summary>
    /// Designer counterpart of the picker above; choosing a planet loads only its designer
    /// scenarios.
    /// </summary>
    public class DesignerLaunchPlanetPicket : AbstractLaunchPlanetPicker
    {
        public DesignerLaunchPlanetPicket(AbstractInstanceLaunch launcher)
            : base(launcher)
        {
        }

        protected override void OnPlanetHasChanged(PlanetFile file)
        {
            // We know we will want to load all the designers for this
            var planet = PlanetLoader.LoadThisPlanetIfNeccessary(file, ThingsToLoad.Designers);
            // Setting the planet on the launcher is what lets the launch screen refresh for the
            // new planet.
            _launcher.SelectedPlanet = planet;
        }
    }
}
