/*
 * Serializable standalone condition made of an Id, a header with its outcome and texts, and
 * settings for its test. The constructor always issues a fresh Id, because Id is still null when
 * it runs.
 */
using System;
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions
{
    [Serializable]
    public class FullCondition
    {
        public ObjectId Id { get; set; } 
        public ConditionHeader Header { get; set; }
        public ConditionSettings Settings { get; set; }

        public FullCondition()
        {
            Id = Id ?? new ObjectId(true);
            Header = new ConditionHeader();
            Settings = new ConditionSettings();
        }

        /// <summary>
        /// The initializer overwrites the new Id from the constructor, so the copy keeps the
        /// original Id.
        /// </summary>
        public FullCondition DeepCopy()
        {
            return new FullCondition
            {
                Header = Header.DeepCopy(),
                Settings = Settings.DeepCopy(),
                Id = Id
            };
        }
    }
}
