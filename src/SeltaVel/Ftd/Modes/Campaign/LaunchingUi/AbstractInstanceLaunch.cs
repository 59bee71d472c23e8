/*
 * Keeps the planet and instance chosen for a launch, and builds the windows and planet picker that
 * act on that choice. AbstractInstanceLaunch holds the choice: replacing the planet reselects the
 * first instance of Packet and then runs OnChangePlanetCallThis. CampaignLaunchUi and
 * DesignerLaunchUi are InstanceLaunchUi windows focused on one launcher; the designer window adds
 * a launch button that calls ClickedConfirm. AbstractLaunchPlanetPicker sends both the loading and
 * the updating of a planet file to a single abstract hook.
 */
using System;
using System.Linq;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Ftd.Planets.LoadingAndSaving.Uis;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using Debug = UnityEngine.Debug;

namespace SeltaVel.Ftd.Modes.Campaign.LaunchingUi
{
    public abstract class AbstractInstanceLaunch
    {
        /// <summary>
        /// The setter acts only when a planet is already held and the new value differs from it;
        /// otherwise the assignment is ignored and no callback runs.
        /// </summary>
        public Planet SelectedPlanet
        {
            get
            {
                return _selectedPlanet;
            }
            set
            {
                if (_selectedPlanet != null)
                {
                    if (_selectedPlanet != value)
                    {
                        _selectedPlanet = value;
                        // Resets to the new packet's first instance; none is selected if that packet is
                        // empty.
                        SelectedInstance = Packet.Instances.FirstOrDefault();
                        // The instance is reselected before the callback runs, so listeners
                        // already see the new instance.
                        OnChangePlanetCallThis();
                    }
                }
            }
        }
        /// <summary>
        /// The base constructor reads this, so an override must return a usable value before the
        /// subclass constructor body has run.
        /// </summary>
        public abstract InstanceSpecifications Packet { get; }
        public InstanceSpecification SelectedInstance { get; set; }

        public abstract void LaunchPlanetSelectUi();
        public abstract void ClickedConfirm();

        protected Planet _selectedPlanet { get; private set; } = null;

        /// <summary>
        /// The backing field is set directly, so building the object never runs
        /// OnChangePlanetCallThis, which may still be unassigned at this point.
        /// </summary>
        protected AbstractInstanceLaunch(Planet planet)
        {
            _selectedPlanet = planet;
            SelectedInstance = Packet.Instances.FirstOrDefault();
        }

        public Action OnChangePlanetCallThis { get; set; }

        /// <summary>
        /// This returns a "Launch" label with the instance name wrapped in a cyan rich-text tag
        /// when an instance is selected, and a prompt to select one when none is.
        /// </summary>
        public string GetCallToAction()
        {
            if (SelectedInstance != null)
                return _locFile.Format("Return_Launch", "Launch <color=cyan>{0}</color>", SelectedInstance.Header.Name);
            else
                return _locFile.Get("Return_Select", "Select an instance to continue");
        }

        public static ILocFile _locFile;
        /// <summary>
        /// This runs once, before the type is first used, so every instance shares one localisation
        /// file.
        /// </summary>
        static AbstractInstanceLaunch()
        {
            _locFile = Localisation.Loc.GetFile("Campaign_Launching_InstanceLaunchAbstract");
        }
    }

    public class CampaignLaunchUi : InstanceLaunchUi
    {
        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            return base.BuildInterface(_locFile.Get("WindowTitle", "Campaign selector"));
        }

        public static ILocFile _locFile;
        static CampaignLaunchUi()
        {
            _locFile = Localisation.Loc.GetFile("Campaign_Launching_CampaignLaunchUI");
        }

        public CampaignLaunchUi(AbstractInstanceLaunch focus) : base(focus)
        {
        }
    }

    public class DesignerLaunchUi : InstanceLaunchUi
    {
        public DesignerLaunchUi(AbstractInstanceLaunch focus) : base(focus)
        {
        }

        /// <summary>
        /// The button's click handler receives _focus and calls its ClickedConfirm.
        /// </summary>
        protected override void FinalButton(ScreenSegmentStandardHorizontal seg)
        {
            var button = seg.AddInterpretter(new SubjectiveButton<AbstractInstanceLaunch>(_focus,
                    M.m<AbstractInstanceLaunch>(I => _locFile.Get("Button_Launch", "Launch the \"vanilla\" designer")),
                    M.m<AbstractInstanceLaunch>(new ToolTip(_locFile.Get("Button_Launch_Tip", "A simple, automatically generated instance of the vehicle designer that features a small raft"), 200)),
                    null,
                    I => I.ClickedConfirm()));

            // The button shows only while no instance is selected, so the plain designer launch is
            // offered only when nothing has been picked.
            button.SetConditionalDisplayFunction(() => _focus.SelectedInstance == null);
        }


        public static ILocFile _locFile;
        static DesignerLaunchUi()
        {
            _locFile = Localisation.Loc.GetFile("Campaign_Launching_DesignerLaunchUI");
        }
    }

    public abstract class AbstractLaunchPlanetPicker : SeltaVel.Ftd.Planets.LoadingAndSaving.Uis.PlanetLoad
    {
        protected readonly AbstractInstanceLaunch _launcher;

        protected AbstractLaunchPlanetPicker(AbstractInstanceLaunch launcher)
        {
            _launcher = launcher;
        }

        /// <summary>
        /// Both a load and an update of a planet file go to the same hook, so subclasses handle
        /// each one in the same way.
        /// </summary>
        protected override void Load(PlanetFile file)
        {
            OnPlanetHasChanged(file);
        }

        protected override void OnUpdate(PlanetFile file)
        {
            OnPlanetHasChanged(file);
        }
        protected abstract void OnPlanetHasChanged(PlanetFile file);
    }
}
