/*
 * Serializable group condition: an Id and a header, with partial conditions joining it through
 * their GroupConditionId. Its Id stays NoLinkage until InsertIntoSpecification assigns one, and
 * DeepCopy keeps that Id so group links still match after copying.
 */
using System;
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions
{
    [Serializable]
    public class GroupCondition
    {
        public ObjectId Id { get; set; }
        public ConditionHeader Header { get; set; }

        public GroupCondition()
        {
            Id = ObjectId.NoLinkage;
            Header = new ConditionHeader();
        }

        public void InsertIntoSpecification(ObjectId id)
        {
            Id = id;
        }

        public GroupCondition DeepCopy()
        {
            return new GroupCondition
            {
                Id = Id,
                Header = Header.DeepCopy()
            };
        }
    }
}
