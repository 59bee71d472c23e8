/*
 * Each run picks the most urgent projectile warning known to the platform and feeds its geometry
 * into an action chalkboard whose equations drive control axes. Every valid warning is scored by
 * loading distance, altitude, closing value and angle into the shared priority chalkboard,
 * evaluating it and keeping the highest result. Only when no real warning is chosen are the active
 * test missiles placed around the centre of mass and scored the same way. The winner's distance,
 * speed, altitude, bearing, closing value and closest-approach geometry are then written to the
 * action chalkboard and evaluated. The axis targetters are bound to the platform in
 * OnPlatformInterfaceAssigned.
 */
namespace SeltaVel.Ai.Modules.Additional.Avoidance
{
    using System.Collections.Generic;
    using SeltaVel.Ai.Interfaces;
    using SeltaVel.Core;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Core.Timing;
    using SeltaVel.Core.Widgets;
    using SeltaVel.Localisation.Widgets;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Displayer;
    using UnityEngine;

    [AiAdditional("###AI_Modules_Additional_TestMissile.Attribute_ProjectileAvoidance", "a7c00cf1-5780-462c-9695-4a53e397ad84",
        "Projectile avoidance", "Triggers the 'E' control axis when a projectile is detected within 100m.",
        RoutineUsage.AllAi)]
    public class AdditionalProjectileAvoidance : AdditionalAbsract
    {
        /// <summary>
        /// Shared scratch board. Run overwrites its inputs for every warning it scores, so after
        /// Run it holds the values of the last one evaluated, which is not necessarily the chosen
        /// one.
        /// </summary>
        [SubPack(100)]
        public AvoidancePriorityChalkBoard PriorityChalkboard { get; set; } = new AvoidancePriorityChalkBoard();

        [SubPack(200)]
        public AvoidanceActionChalkBoard ActionChalkboard { get; set; } = new AvoidanceActionChalkBoard();

        /// <summary>
        /// The two test missiles get distinct unique ids, 0 and 1, and separate SubPack numbers.
        /// </summary>
        [SubPack(300)]
        public TestMissile TestMissile1 { get; set; } = new TestMissile(0U);

        [SubPack(400)]
        public TestMissile TestMissile2 { get; set; } = new TestMissile(1U);

        public AdditionalProjectileAvoidance()
        {
            // Replaces the default icon guid for this module type.
            this.IconGuid.AlterDefault(new System.Guid("5f0caa0e-332f-4a08-b7fa-25e917d348b7"));
        }

        public override void Run(ISectorTimeStep dt)
        {
            try
            {
                IEnumerable<IProjectileWarning> knownProjectileWarnings = this.C.GetKnownProjectileWarnings();
                Vector3 centreOfMass = this.C.CentreOfMass;
                Vector3 velocityVector = this.C.iVelocities.VelocityVector;
                // Starting score far below any expected priority, so the first valid warning with
                // a finite result above -1e13 wins. A NaN result never wins, because every
                // comparison with NaN is false.
                double bestPriority = -1E+13;
                IProjectileWarning chosenWarning = null;
                foreach (IProjectileWarning warning in knownProjectileWarnings)
                {
                    // Invalid warnings are skipped and never scored.
                    if (!warning.IsValid)
                    {
                        continue;
                    }

                    Vector3 toProjectile = warning.Position - centreOfMass;
                    this.PriorityChalkboard.Distance = toProjectile.magnitude;
                    this.PriorityChalkboard.Altitude = warning.Position.y;
                    Vector3 relativeVelocity = warning.Velocity - this.C.iVelocities.VelocityVector;

                    // A zero relative velocity has no direction, so no angle can be formed.
                    // Instead the closing value is set to 0 and the angle to 180.
                    if (relativeVelocity.magnitude > 0f)
                    {
                        float closingDot = Vector3.Dot(relativeVelocity, toProjectile);
                        // The dot product is negative while the projectile approaches, and the
                        // minus sign makes approaching positive. The square root shrinks the
                        // magnitude but keeps the sign. Example: a projectile 100 m ahead on z,
                        // closing at 50 m/s, gives a dot of -5000 and a value of about +70.7. At
                        // 400 m the same speed gives about +141.4, so the value also grows with
                        // distance.
                        this.PriorityChalkboard.ClosingVelocity = -Mathf.Sqrt(Mathf.Abs(closingDot)) * Mathf.Sign(closingDot);
                        // This is the angle between the line from the projectile to the centre of
                        // mass and the relative velocity. 0 means heading straight at the centre
                        // of mass, and 180 means heading straight away.
                        this.PriorityChalkboard.AngleFromIntercept = Vector3.Angle(-toProjectile, relativeVelocity);
                    }
                    else
                    {
                        this.PriorityChalkboard.ClosingVelocity = 0f;
                        this.PriorityChalkboard.AngleFromIntercept = 180f;
                    }

                    // Priority must be read after Evaluate so it reflects the properties just set.
                    this.PriorityChalkboard.Evaluate();
                    double evaluatedResult = this.PriorityChalkboard.Priority.EvaluatedResult;

                    // The strict comparison keeps the earlier warning on a tie.
                    if (evaluatedResult > bestPriority)
                    {
                        bestPriority = evaluatedResult;
                        chosenWarning = warning;
                    }
                }

                // Test missiles are considered only when no real warning was picked, so a live
                // projectile always takes precedence over them.
                if (chosenWarning == null)
                {
                    if (this.TestMissile1.IsActive)
                    {
                        // Configure moves the missile with the platform on every run.
                        // ClosingVelocity is not set in this block and keeps whatever value it
                        // last had, while AngleFromIntercept is fixed at 180.
                        this.TestMissile1.Configure(centreOfMass);
                        this.PriorityChalkboard.Distance = (this.TestMissile1.Position - centreOfMass).magnitude;
                        this.PriorityChalkboard.Altitude = this.TestMissile1.Position.y;
                        this.PriorityChalkboard.AngleFromIntercept = 180f;
                        this.PriorityChalkboard.Evaluate();
                        double testMissile1Priority = this.PriorityChalkboard.Priority.EvaluatedResult;

                        if (testMissile1Priority > bestPriority)
                        {
                            bestPriority = testMissile1Priority;
                            chosenWarning = this.TestMissile1;
                        }
                    }

                    if (this.TestMissile2.IsActive)
                    {
                        this.TestMissile2.Configure(centreOfMass);
                        this.PriorityChalkboard.Distance = (this.TestMissile2.Position - centreOfMass).magnitude;
                        this.PriorityChalkboard.Altitude = this.TestMissile2.Position.y;
                        this.PriorityChalkboard.AngleFromIntercept = 180f;
                        this.PriorityChalkboard.Evaluate();
                        double testMissile2Priority = this.PriorityChalkboard.Priority.EvaluatedResult;

                        // TestMissile2 must beat the best score so far, which includes
                        // TestMissile1's, so on a tie TestMissile1 stays chosen.
                        if (testMissile2Priority > bestPriority)
                        {
                            bestPriority = testMissile2Priority;
                            chosenWarning = this.TestMissile2;
                        }
                    }
                }

                if (chosenWarning != null)
                {
                    Vector3 toTarget = chosenWarning.Position - centreOfMass;
                    this.ActionChalkboard.d = toTarget.magnitude;
                    // The priority is narrowed from double to float for the chalkboard.
                    this.ActionChalkboard.p = (float)bestPriority;
                    this.ActionChalkboard.v = chosenWarning.VelocityMagnitude;
                    this.ActionChalkboard.a = chosenWarning.Position.y;
                    this.ActionChalkboard.r = chosenWarning.Position.y - centreOfMass.y;
                    // The bearing is the azimuth of the offset to the missile, measured against
                    // the platform's forward direction.
                    this.ActionChalkboard.b = Angles.Azimuth(this.C.Forward, chosenWarning.Position - centreOfMass);
                    Vector3 targetRelativeVelocity = chosenWarning.Velocity - this.C.iVelocities.VelocityVector;
                    float targetClosingDot = Vector3.Dot(targetRelativeVelocity, toTarget);
                    // This is the same signed square-root closing value as in the scoring loop. It
                    // is recomputed here for the chosen warning, so it is also filled in for a
                    // test missile.
                    this.ActionChalkboard.c = -Mathf.Sqrt(Mathf.Abs(targetClosingDot)) * Mathf.Sign(targetClosingDot);
                    // Only an approaching missile gets a closest-approach point. Otherwise the
                    // intercept values fall back to the current relative altitude and bearing.
                    if (this.ActionChalkboard.c > 0f)
                    {
                        // The vector from the missile to the centre of mass is projected onto the
                        // relative velocity and added to the missile position. This gives the
                        // point on the missile's straight relative path nearest the centre of
                        // mass. Example: a missile 100 m straight ahead, closing head-on, projects
                        // exactly onto the centre of mass, so ia becomes 0.
                        Vector3 closestApproachPoint = chosenWarning.Position + Vector3.Project(-toTarget, targetRelativeVelocity);
                        this.ActionChalkboard.ia = closestApproachPoint.y - centreOfMass.y;
                        this.ActionChalkboard.ib = Angles.Azimuth(this.C.Forward, closestApproachPoint - centreOfMass);
                    }
                    else
                    {
                        this.ActionChalkboard.ia = this.ActionChalkboard.r;
                        this.ActionChalkboard.ib = this.ActionChalkboard.b;
                    }

                    // Evaluation runs only when a warning was chosen. With nothing chosen, the
                    // action board keeps its values from the previous run.
                    this.ActionChalkboard.Evaluate();
                }
            }
            catch (System.InvalidOperationException ex)
            {
                // After either catch the run simply returns, so the action board is not evaluated
                // for this call.
                AdvLogger.Log(LogPriority.High, "Handled what we assume is a Collection was modified exception in ProjectileAvoidance",
                    ex);
            }
            catch (System.Exception e)
            {
                AdvLogger.LogException("Unhandled exception in ProjectileAvoidance", e, LogOptions.DefaultAi);
            }
        }

        public override IConsoleUi LaunchUi(GuiActivateType activationType)
        {
            // A fresh UI bound to this module is built on each launch and activated with the
            // requested mode.
            var ui = new ProjectileAvoidanceUi(this);
            ui.ActivateGui(activationType);
            return ui;
        }

        protected override void OnPlatformInterfaceAssigned()
        {
            base.OnPlatformInterfaceAssigned();
            // Base setup runs first. Then each of the three targetters is attached to this.C
            // together with the equation whose output it carries, which is why this step can only
            // happen once the platform interface is assigned.
            this.ActionChalkboard.ControlAxis0_Target.Attach(this.C, this.ActionChalkboard.ControlAxis0);
            this.ActionChalkboard.ControlAxis1_Target.Attach(this.C, this.ActionChalkboard.ControlAxis1);
            this.ActionChalkboard.ControlAxis2_Target.Attach(this.C, this.ActionChalkboard.ControlAxis2);
        }
    }
}
