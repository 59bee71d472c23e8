/*
 * Designer version of the instance launcher. Packet exposes the selected planet's designers, and
 * browsing uses DesignerLaunchPlanetPicket, which loads only designers. Confirming loads the rest
 * of the planet and then asks ModeChanger to switch into the designer, either with the chosen
 * designer or with none.
 */
using SeltaVel.Ftd.Modes.Changing;

namespace SeltaVel.Ftd.Modes.Campaign.LaunchingUi
{
    using Assets.Scripts.Persistence;
    using SeltaVel.Core.Id;
    using SeltaVel.Ftd.Planets;
    using SeltaVel.Ftd.Planets.Instances;
    using SeltaVel.Ftd.Planets.LoadingAndSaving.Uis;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Displayer;
    using SeltaVel.Ui.Displayer.Types;

    public class DesignerLaunch : AbstractInstanceLaunch
    {
        public DesignerLaunch(Planet planet)
            : base(planet)
        {
        }

        public override InstanceSpecifications Packet
        {
            get
            {
                return _selectedPlanet.Designers;
            }
        }

        public override void LaunchPlanetSelectUi()
        {
            var gui = new PlanetLoadUi(new DesignerLaunchPlanetPicket(this));
            gui.ActivateGui(GuiActivateType.Replace);
            gui.Windows[0].SetSizeAndPosition(new StandardFractional(0.6f, 0.05f, 0.35f, 0.9f), false);
            gui.Windows[0].BackgroundType = BackgroundType.Window;
        }

        public override void ClickedConfirm()
        {
            // The picker loaded only designers, so everything else on the planet is loaded here
            // before the mode change needs it.
            _selectedPlanet.Load(ThingsToLoad.All);

            // Confirming with no selection still starts the designer, with DesignerId set to
            // NoLinkage instead of an id.
            if (SelectedInstance != null)
            {
                ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest
                {
                    Planet = _selectedPlanet,
                    DesignerId = SelectedInstance.Header.Id
                });
            }
            else
            {
                ModeChanger.Instance.InitiateChangeSequence(new DesignerLoadRequest
                {
                    Planet = _selectedPlanet,
                    DesignerId = ObjectId.NoLinkage
                });
            }
        }
    }
}
