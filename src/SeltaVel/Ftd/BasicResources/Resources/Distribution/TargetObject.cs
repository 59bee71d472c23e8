/*
 * Holds a detected target's position and velocity. It replaces any NaN vector with zero, logs an
 * error when it does, and stamps the detection time on creation and on each update. ClearUp drops
 * the target reference and the aim point.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Ftd.BasicResources.Resources.Distribution
{
    [Serializable]
    public class TargetObject : TargetObjectAbstract
    {
        public TargetObject(I_Targetable C, Vector3 position, Vector3 velocity)
        {
            this.LastDetected.Now();
            this.C = C;
            if (position.HasNan())
            {
                AdvLogger.LogError($"There is a nan in the position in {nameof (TargetObject)} constructor | {position} (velocity = {velocity}) Setting to 0.");
                position = Vector3.zero;
            }
            if (velocity.HasNan())
            {
                // Position is checked first, so when both are NaN this message already shows the
                // zeroed position.
                AdvLogger.LogError($"There is a nan in the velocity in {nameof (TargetObject)} constructor | {velocity} (position = {position}) Setting to 0.");
                velocity = Vector3.zero;
            }

            this.TargetPosition = position;
            this.TargetVelocity = velocity;
        }

        public void Update(ObjectId team, Vector3 position, Vector3 velocity, AimPointTypesAllowed aimPointTypes)
        {
            if (position.HasNan())
            {
                AdvLogger.LogError($"There is a nan in the position in {nameof (TargetObject)}.{nameof (Update)} | {position} (velocity = {velocity}) Setting to 0.");
                position = Vector3.zero;
            }
            if (velocity.HasNan())
            {
                // As in the constructor, a NaN position is zeroed before this check, so the
                // message logs the corrected position.
                AdvLogger.LogError($"There is a nan in the velocity in {nameof (TargetObject)}.{nameof (Update)} | {velocity} (position = {position}) Setting to 0.");
                velocity = Vector3.zero;
            }

            // Detection time is refreshed even when the inputs were NaN and got zeroed.
            this.LastDetected.Now();
            this.TargetPosition = position;
            this.TargetVelocity = velocity;
            this.AimPointTypesAllowed = aimPointTypes;
        }

        public void ClearUp()
        {
            this.C = (I_Targetable) null;
            // The aim point is cleaned up before its reference is dropped; a null aim point is
            // skipped.
            this.aimPoint?.CleanUp();
            this.aimPoint = null;
        }
    }
}
