/*
 * Provides the base console window for a weapon block: a core panel, plus sync and stats tabs
 * unless the weapon is a Turrets. While the window is active, each update first calls
 * RationaliseParameters on the weapon. It then shows or hides the firing-arc display and drives
 * the orbit camera around the block when arc limits are on. Deactivating the window releases that
 * camera.
 */
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Blocks.Weapons.Uis
{
    public class WeaponUi <T> : ConsoleUi <T>, IWeaponUI
      where T : ConstructableWeapon
    {
        public WeaponUi(T weapon): base(weapon)
        {
        }

        public virtual void AfterPasteFromUI()
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow window =
                NewWindow(0, WeaponUi <T>._locFile.Format("WindowTitle", "{0} UI",  _focus.Name), WindowSizing.GetLhs());
            window.DisplayTextPrompt = false;
            // Clearing AllScreens first means the core panel is always at index 0, which the
            // default screen below relies on.
            window.AllScreens.Clear();
            window.AllScreens.Add(new CorePanel(this, window, (ConstructableWeapon) _focus) );
            var screens = window.AllScreens;
            // Turrets get only the core panel; every other weapon also gets the sync and stats
            // tabs, in that order.
            if (!(_focus is Turrets ))
            {
                screens.Add(new SyncTab(window, (ConstructableWeapon) _focus) );
                screens.Add(new StatsTab(window, (IBlockWithFirepowerStats) _focus, null) );
            }
            window.Screen = window.AllScreens[0];
            return window;
        }

        public override void OnDeactivateGui()
        {
            base.OnDeactivateGui();
            if (_focus.FiringArc.LimitationsEnabled)
            {
                if (!GuideUi.IsAGuideOpen)
                {
                    // The camera is only released when arc limits are on, since that is the only
                    // case in which UpdateWhenActive set the orbit camera. An open guide keeps
                    // control of the camera, and the ?. skips the call when there is no client
                    // interface.
                    ClientInterface.GetInterface()?.Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded( false);
                }
            }
        }

        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            GuiSettings.QGui = true;
        }

        public override bool StillHasAValidSubject()
        {
            return _focus.IsNotDeleted;
        }

        public override void UpdateWhenActive(ITimeStep t)
        {
            // Parameters are rationalised on every active update, before the arc state is read, so
            // the branch below sees the adjusted values.
            _focus.RationaliseParameters();
            if (_focus.FiringArc.LimitationsEnabled)
            {
                _focus.DisplayFOFM();
                if (!GuideUi.IsAGuideOpen)
                {
                    // The orbit camera is re-aimed at this block on every update while arc limits
                    // are enabled, unless a guide is open.
                    ClientInterface.GetInterface()?.Get_I_world_cCameraControl( ).SetOrbitCamera(
                        new PositionReturnBlock(_focus));
                }
            }
            else
            {
                _focus.HideFOFM();
                if (!GuideUi.IsAGuideOpen)
                {
                    ClientInterface.GetInterface()?.Get_I_world_cCameraControl().OrbitCameraNoLongerNeeded(false);
                }
            }
            base.UpdateWhenActive(t);
        }

        public static ILocFile _locFile = Localisation
            .Loc.GetFile("Weapons_WeaponUI");
    }
}
