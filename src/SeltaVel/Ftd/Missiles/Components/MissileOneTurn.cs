/*
 * Steers a missile along the direction it was aimed at launch until a real target appears.
 * AffectMissileFlowDown sets the target manager's WaitForOneTurn flag and builds two MissileTarget
 * objects at OneTurn priority. Run, polled afterwards, gives the target manager the idle target
 * during the activation delay and the one-turn target after it. Run depends on
 * AffectMissileFlowDown having run first, because both targets are created there.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileOneTurn : MissileComponent
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.ONE_TURN;

        static MissileOneTurn()
        {
            _locFile = Loc.GetFile("Missile_OneTurn");
        }

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.FuelAndControl;
            }
        }

        public override string Name
        {
            get
            {
                return _locFile.Get("SpecialName", "One-turn", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "This unit will direct the missile on to the course the player was facing when they launched the missile. If the AI is controlling the missile then it will turn towards the target set by the Weapon Controller. Once a seeker/laser/etc provides a 'real' aim point, the one turn will disable permanently. The one turn operates regardless of the guidance delay.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile one turn";
            }
        }

        protected override float VolumeUnitsFilled
        {
            get
            {
                return MissileSize.S.VolumeModifier * 0.5f;
            }
        }

        /// <summary>
        /// Parameters follow the order of the Add calls in the constructor: index 0 is the down
        /// range distance and index 1 is the activation delay.
        /// </summary>
        public float DownRangeAimDistance
        {
            get
            {
                return this.parameters[0].Value;
            }
        }
        public float StartDelay
        {
            get
            {
                return this.parameters[1].Value;
            }
        }

        public MissileOneTurn(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
            // The down range distance spans 10 to 1000 in steps of 5, with a default of 250. The
            // activation delay spans 0 to 5 s, with a default of 0.
            this.parameters.Add(_locFile.Get("Param_DownRangeAimDist", "Down range aim distance", true), _locFile.Get("Param_DownRangeAimDist_Desc", "The distance down the line of targetting that we aim for. High values create smoother flight but slower convergence, shorter values can create snaking flight following a quick convergence.", true), 10f, 1000f, 250f, 5f, _locFile.Get("Param_DownRangeAimDist_Format", "{0}", true));
            this.parameters.Add(_locFile.Get("Param_ActDelay", "Activation delay", true), _locFile.Get("Param_ActDelay_Desc", "One turn won't activate for this much time after launch.", true), 0f, 5f, 0f, 0.1f, _locFile.Get("Param_ActDelay_Format", "{0}", true));
        }

        protected override void AffectMissileFlowDown()
        {
            this.Missile.TargetManager.WaitForOneTurn = true;
            // The line starts at the missile's position at this call and points along
            // InitialAimDirection, with world up. OneTurnPosition is given the missile itself, so
            // the aim point follows the missile's later positions.
            OneTurnPosition current = new OneTurnPosition(this.Missile.Position, Quaternion.LookRotation(this.Missile.TargetManager.InitialAimDirection, Vector3.up), this.DownRangeAimDistance, this.Missile);
            // The idle aim uses the missile's forward vector as it is at this call.
            FollowInitialDirectionPosition idleAimPos = new FollowInitialDirectionPosition(this.Missile, this.Missile.Forward);
            this._target = new MissileTarget(_locFile.Get("Target_AimingViaOneTurn", "Aiming via the one turn", true), current, MissileTargetPriority.OneTurn)
            {
                VelocityMeasurement = new ZeroVelocityMeasurement()
            };
            this._idleTarget = new MissileTarget(_locFile.Get("Target_WaitingForOneTurn", "Waiting for one turn to activate", true), idleAimPos, MissileTargetPriority.OneTurn)
            {
                VelocityMeasurement = new ZeroVelocityMeasurement()
            };
        }

        public void Run()
        {
            if (Missile != null)
            {
                // Once any target of Direct priority or above has ever been set, Run returns early
                // on every later call, so the one turn stays off for the rest of the flight.
                if (Missile.TargetManager.HighestPriorityEver >= MissileTargetPriority.Direct)
                {
                    return;
                }
                // With the default delay of 0 this branch never runs, and the one-turn target is
                // set from the first call. With a 2 s delay, the idle target is set for the first
                // 2 s of flight.
                if (Missile.FlightTime < StartDelay)
                {
                    Missile.TargetManager.SetTarget(_idleTarget, MissileTargetPriorityUse.ApplyIfHigherOrSamePriority);
                }
                else
                {
                    Missile.TargetManager.SetTarget(_target, MissileTargetPriorityUse.ApplyIfHigherOrSamePriority);
                }
            }
        }

        private MissileTarget _target;

        private MissileTarget _idleTarget;
    }
}
