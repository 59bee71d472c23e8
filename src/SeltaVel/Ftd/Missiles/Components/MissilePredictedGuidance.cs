/*
 * Computes a lead point ahead of a moving target and returns it as the fin aim point. Run updates
 * tposPrediction from the target manager's position and velocity. ControlFins returns the last
 * stored value, so Run must be called before ControlFins can read a fresh point. Each call refines
 * the previous prediction by using it to estimate the time to intercept.
 */
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissilePredictedGuidance : MissileGuidance
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.PREDICTION_GUIDANCE;

        static MissilePredictedGuidance()
        {
            _locFile = Loc.GetFile("Missile_PredictedGuidance");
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
                return _locFile.Get("SpecialName", "Prediction guidance", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "Target Position Prediction Guidance will aim the missile at the expected intercept point.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile predicted";
            }
        }

        protected override float VolumeUnitsFilled
        {
            get
            {
                return MissileSize.S.VolumeModifier * 0.5f;
            }
        }

        public Vector3 tposPrediction;

        /// <summary>
        /// Cleared after the first call that sees a moving target, and not set again here, so
        /// seeding happens once per component.
        /// </summary>
        public bool bFirst = true;

        public MissilePredictedGuidance(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
        }

        public override void Run()
        {
            // A stationary target is aimed at directly, and bFirst is left untouched.
            if (this.Missile.TargetManager.GetVelocityOfTarget() == Vector3.zero)
            {
                this.tposPrediction = this.Missile.TargetManager.GetPositionOfTarget();
                return;
            }
            if (this.bFirst)
            {
                this.tposPrediction = this.Missile.TargetManager.GetPositionOfTarget();
                this.bFirst = false;
                return;
            }
            Vector3 safeVelocity = this.Missile.SafeVelocity;
            float speed = safeVelocity.magnitude;
            Vector3 targetPosition = this.Missile.TargetManager.GetPositionOfTarget();
            Vector3 toTarget = targetPosition - this.Missile.Position;
            Vector3 toPrediction = this.tposPrediction - this.Missile.Position;
            float closingSpeed = Vector3.Dot(safeVelocity, toPrediction.normalized);
            // The closing speed along the line to the old prediction is floored at a third of the
            // missile's speed. A missile flying away from that point still gets a positive closing
            // speed.
            closingSpeed = Mathf.Max(speed / 3f, closingSpeed);
            float distanceToPrediction = toPrediction.magnitude;
            float distanceToTarget = toTarget.magnitude;
            // For example, closing at 240 m/s with 1200 m to the prediction and 1000 m to the
            // target gives 1000 / 240 ≈ 4.2 s, which is under the 5 s cap. A target moving at 50
            // m/s then puts the new point about 208 m ahead of it.
            float leadTime = Mathf.Min(distanceToPrediction, distanceToTarget) / closingSpeed;
            leadTime = Mathf.Min(leadTime, 5f);
            Vector3 targetVelocity = this.Missile.TargetManager.GetVelocityOfTarget();
            this.tposPrediction = targetPosition + leadTime * targetVelocity;
        }

        public override Vector3 ControlFins()
        {
            return this.tposPrediction;
        }
    }
}
