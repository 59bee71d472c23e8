/*
 * Implements a walker foot block that pushes its construct along the construct's forward axis
 * while it is near terrain. BlockStart carries the foot and configures two friction governors.
 * StateChanged subscribes RunFixedUpdate and registers the foot and both governors with the main
 * construct. Each fixed update measures the foot's motion relative to the chassis and raycasts
 * down for terrain in HandleFootImpacts. When the ray hits, it requests a pooled force forward or
 * backward, scaled by stickiness, the governor's control value and the relative speed.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Feet
{
    /// <summary>
    /// A simple foot that is designed to be attached to the landscape
    /// </summary>
    public class StickyFoot : Block
    {
        // Fields --------------------------------------------------------------
        public static ILocFile _locFile = Loc.GetFile("Land_StickyFoot");

        private ICarriedObjectReference _foot;

        public StickyFootData Data { get; set; } = new StickyFootData(0);

        /// <summary>
        /// Its control value scales the forward push, which is applied when the foot moves backward
        /// relative to the chassis.
        /// </summary>
        public AdvRespondingModuleVariableGoverner ForwardFriction { get; set; } = new AdvRespondingModuleVariableGoverner(1);

        /// <summary>
        /// Its control value scales the backward push, which is applied when the foot moves forward
        /// relative to the chassis.
        /// </summary>
        public AdvRespondingModuleVariableGoverner BackwardsFriction { get; set; } = new AdvRespondingModuleVariableGoverner(2);

        public FootImpact Impact { get; private set; }

        private readonly ITicker _resetTicker = new Ticker_GameTime();

        // Methods -------------------------------------------------------------
        public override void BlockStart()
        {
            base.BlockStart();
            _foot = CarryThisWithUs(0, LevelOfDetail.Low);
            ForwardFriction.ConfigureAdvanced(this, null, 0, -1, 1, 0.5f);
            BackwardsFriction.ConfigureAdvanced(this, null, 0, -1, 1, 0.5f);
        }

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            // All four registrations follow the same change, so the fixed-update subscription, the
            // StickyFeet list the tab's apply buttons walk, and both governors join or leave
            // together.
            MainConstruct.SchedulerRestricted.FixedUpdate(RunFixedUpdate).Toggle(change);
            MainConstruct.iBlockTypeStorage.StickyFeet.AddRemove(change, this);
            MainConstruct.ControlsRestricted.RespondingModules.AddRemove(change, ForwardFriction);
            MainConstruct.ControlsRestricted.RespondingModules.AddRemove(change, BackwardsFriction);
        }

        private void RunFixedUpdate(ITimeStep dt)
        {
            var ourPos = GameWorldPosition;

            // Calculate the restrained velocity.
            Vector3 velocity = GetConstructableOrSubConstructable().VibrationRestricted.GetLinearRate(LocalPosition);
            Vector3 chassisVelocity = MainConstruct.PartPhysicsRestricted.iVelocities.VelocityVector;
            velocity -= chassisVelocity; //velocity is now the backwards velocity of the foot, excluding vibrations of the chassis.

            //calculate dot product to evaluate direction of push
            Vector3 ourForce = MainConstruct.SafeForward;
            // Positive when the foot moves backward along the construct's forward axis relative to
            // the chassis, negative when it moves forward; e.g. relative velocity (0,0,-2) with
            // forward (0,0,1) gives -(-2) = 2.
            float dotBackwards = -UnityEngine.Vector3.Dot(velocity, ourForce);

            //calculate the chassis speed
            float chassisSpeed = chassisVelocity.magnitude;

            //check for impact and return its strength
            float impactStrength;
            // Only ever 0 or 1, so it works as an on-ground switch rather than a strength scale.
            impactStrength = HandleFootImpacts(ourPos);

            //calculate the fetch coefficient as a simple linear interpolate
            float fetchCoc = Interp.TwoPointsClamped(0.9f, 1.5f, 1, 0, chassisSpeed / Mathf.Max(0.1f, Mathf.Abs(dotBackwards)));
            
            // The fetch coefficient's input divides chassis speed by the foot's relative speed
            // along forward, with a 0.1 floor on the divisor; a foot at rest relative to a chassis
            // moving at 2 gives 2 / 0.1 = 20. With no terrain hit, no force is requested.
            if (impactStrength>0)
            {
                // The two branches are exclusive by the sign of dotBackwards, and a value of
                // exactly zero requests nothing.
                if (ForwardFriction.ControlValueNow > 0 && dotBackwards > 0)
                {
                    // F= ma = m(v-u)/t, ma = surface property * controlval ; v-u = calcualtedodt * fetch . t = 1. Treat as Vfm per tick, not v du /dt
                    float force = Data.Stickiness.Us * 1000 * impactStrength * ForwardFriction.ControlValueNow * dotBackwards * fetchCoc;

                    // Example: stickiness 1, control 1, dotBackwards 2 and fetchCoc 1 give 1 *
                    // 1000 * 1 * 1 * 2 * 1 = 2000 along the construct's forward, applied at the
                    // foot's position.
                    var forceData = ForcePools.Global.Acquire().Initialise(new Core.Units.Force(force, default(Core.Units.ForceUnit), ourForce), ourPos, enumForceType.RelativePositionFootForce);
                    MainConstruct.PlatformPhysicsRestricted.RequestForce(forceData);
                }

                if (BackwardsFriction.ControlValueNow > 0 && dotBackwards < 0)
                {
                    // Negating dotBackwards keeps the magnitude positive; the direction comes from
                    // -ourForce instead.
                    float forceM = Data.Stickiness.Us * 1000 * impactStrength * BackwardsFriction.ControlValueNow * -dotBackwards * fetchCoc;

                    var forceData = ForcePools.Global.Acquire().Initialise(new Core.Units.Force(forceM, default(Core.Units.ForceUnit), -ourForce), ourPos, enumForceType.RelativePositionFootForce);
                    MainConstruct.PlatformPhysicsRestricted.RequestForce(forceData);
                }
            }
        }

        private float HandleFootImpacts(Vector3 ourPos)
        {
            var ray = new Ray(ourPos, -GameWorldUp);

            // The ray reaches Clearance plus 0.6 and tests only the terrain layer; the default
            // Clearance of 1 gives 1.6, and any hit returns 1 whatever its distance.
            if (UnityEngine.Physics.Raycast(ray, out RaycastHit hit, Data.Clearance.Us + 0.5f + 0.1f, LayerMasks.Terrain))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public override bool ShallIApplyCollisionDamage()
        {
            return false;
        }

        private void ClearStick()
        {
            Impact = null;
            _resetTicker.Now();
        }

        public override BlockTechInfo GetTechInfo()
        {
            return base.GetTechInfo()
                .AddStatement(_locFile.Get("TechInfo_ProvidesFriction", "Provides friction on the ground  to apply vehicle-forwards and vehicle-backwards forces", true))
                .AddStatement(_locFile.Get("TechInfo_SimpleWalker/Crawler", "Useful for creating a simple walker / crawler.", true))
                .AddStatement(_locFile.Get("TechInfo_ForwardsBackwardsFriction", "Forwards and backwards friction is adjustable based on player and AI control commands.", true));
        }

        public override void Secondary(Transform T)
        {
            new StickyFootUi(this).ActivateGui(GuiActivateType.Stack);
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Sticky foot", true), _locFile.Get("SpecialDescription", "A walker foot that will apply forces on terrain", true));
            tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToInteract", "Press <<Q>> to interact with the foot and change some settings.", true));
        }
    }
}
