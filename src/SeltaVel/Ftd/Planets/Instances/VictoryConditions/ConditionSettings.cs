/*
 * Serializable parameters of one condition: its type, three float arguments and links to a force,
 * a fleet and a faction. DeepCopy assigns every property to a new instance. PatchCondition fills
 * in the fleet and faction links for force-based condition types from the force itself.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions
{
    [Serializable]
    public class ConditionSettings
    {
        public float FirstArguement { get; set; }
        public float SecondArguement { get; set; }
        public float ThirdArguement { get; set; }
        public enumConditionType ConditionType { get; set; }

        public ObjectId ForceId { get; set; } = ObjectId.NoLinkage;
        public FactionObjectId FleetId { get; set; } = FactionObjectId.NoLinkage;
        public ObjectId FactionId { get; set; } = ObjectId.NoLinkage;

        public AssessmentReturn LatchedPass { get; set; }

        /// <summary>
        /// New settings start with type none and every link set to NoLinkage.
        /// </summary>
        public ConditionSettings()
        {
            ConditionType = enumConditionType.none;
        }

        /// <summary>
        /// LatchedPass is assigned as is, so a copy starts with the same latched result as the
        /// original.
        /// </summary>
        public ConditionSettings DeepCopy()
        {
            return new ConditionSettings
            {
                    ForceId = ForceId,
                    FleetId = FleetId,
                    FactionId = FactionId,
                    FirstArguement = FirstArguement,
                    SecondArguement = SecondArguement,
                    ThirdArguement = ThirdArguement,
                    ConditionType = ConditionType,
                    LatchedPass = LatchedPass
            };
        }

        /// <summary>
        /// Only the two force-health types and the heartstone type are patched, and only when
        /// FactionId does not appear valid, so settings that are already linked are left alone. If
        /// no force matches ForceId, nothing changes and nothing is logged.
        /// </summary>
        public void PatchCondition(InstanceSpecification instanceSpecification)
        {
            if (this.ConditionType == enumConditionType.forceHealthAbove ||
                this.ConditionType == enumConditionType.forcehealthbelow || this.ConditionType == enumConditionType.noheartstone)
            {
                if (!this.FactionId.AppearsValid)
                {
                    var force = instanceSpecification.Factions.GetForce(ForceId);
                    if (force != null)
                    {
                        this.FleetId = force.FleetId;
                        this.FactionId = force.FactionId;
                        Core.Logger.AdvLogger.LogInfo($"Patching {this.ConditionType} condition to include a fleet ID and faction ID for {force.Name}");
                    }
                }
            }
        }
    }
}
