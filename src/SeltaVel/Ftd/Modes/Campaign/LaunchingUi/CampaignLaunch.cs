/*
 * Campaign version of the instance launcher. Packet exposes the selected planet's campaigns.
 * Planet browsing opens a PlanetLoadUi driven by CampaignLaunchPlanetPicket, which loads a
 * planet's campaigns when it is picked. Confirming opens the campaign editor for the chosen planet
 * and campaign.
 */
namespace SeltaVel.Ftd.Modes.Campaign.LaunchingUi
{
    using SeltaVel.Ftd.Planets;
    using SeltaVel.Ftd.Planets.Instances;
    using SeltaVel.Ftd.Planets.LoadingAndSaving.Uis;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Displayer;
    using SeltaVel.Ui.Displayer.Types;
    using SeltaVel.Ui.Examples.CampaignLaunching;

    public class CampaignLaunch : AbstractInstanceLaunch
    {
        public CampaignLaunch(Planet planet)
            : base(planet)
        {
        }

        public override InstanceSpecifications Packet
        {
            get
            {
                return _selectedPlanet.Campaigns;
            }
        }

        public override void LaunchPlanetSelectUi()
        {
            // Replace swaps the current GUI for the planet picker, and the picker writes the
            // chosen planet back into this launcher's SelectedPlanet.
            var gui = new PlanetLoadUi(new CampaignLaunchPlanetPicket(this));
            gui.ActivateGui(GuiActivateType.Replace);
            gui.Windows[0].SetSizeAndPosition(new StandardFractional(0.6f, 0.05f, 0.35f, 0.9f), false);
            gui.Windows[0].BackgroundType = BackgroundType.Window;
        }

        public override void ClickedConfirm()
        {
            // The editor receives the selected planet, whether its file is built in, and the
            // campaign chosen in the launch list.
            var gui = new CampaignEditUi(new CampaignEdit(SelectedPlanet, SelectedPlanet.File.IsBuiltIn(), SelectedInstance, false));
            // The editor opens as a Child, whereas planet browsing uses Replace.
            gui.ActivateGui(GuiActivateType.Child);
            gui.Windows[0].BackgroundType = BackgroundType.Window;
        }
    }
}
