/*
 * Serializable member of a group condition: its own Id, the GroupConditionId of the group it
 * belongs to, and the settings to test. The constructor always gives a fresh Id and no group link,
 * while DeepCopy keeps both the Id and the link.
 */
using System;
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions
{
    [Serializable]
    public class PartialCondition
    {
        public ObjectId Id { get; set; }
        public ObjectId GroupConditionId { get; set; }
        public ConditionSettings Settings { get; set; }

        public PartialCondition()
        {
            Id = Id ?? new ObjectId(true);
            GroupConditionId = ObjectId.NoLinkage;
            Settings = new ConditionSettings();
        }

        public PartialCondition DeepCopy()
        {
            return new PartialCondition
            {
                GroupConditionId = GroupConditionId,
                Settings = Settings.DeepCopy(),
                Id = Id
            };
        }
    }
}
