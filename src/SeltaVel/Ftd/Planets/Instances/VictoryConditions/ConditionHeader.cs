/*
 * Serializable header that gives a condition its display texts and its outcome: whether meeting it
 * counts as a pass or a fail, and which faction that applies to. IsFailureFor and IsVictoryFor
 * read that outcome from one team's point of view. DeepCopy rebuilds the three texts through new
 * LocalStringScraped instances.
 */
using System;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Id;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions
{
    [Serializable]
    public class ConditionHeader
    {
        public enumPassFail PassFail { get; set; } = enumPassFail.pass;
        public ObjectId FactionAffected { get; set; } = ObjectId.NoLinkage;
        public LocalStringScraped OneLiner { get; set; } = new LocalStringScraped();
        public LocalStringScraped Summary { get; set; } = new LocalStringScraped();
        public LocalStringScraped PassFailDescription { get; set; } = new LocalStringScraped();

        public ConditionHeader DeepCopy()
        {
            return new ConditionHeader
            {
                    PassFail = PassFail,
                    FactionAffected = FactionAffected,
                    OneLiner = new LocalStringScraped(OneLiner),
                    Summary = new LocalStringScraped(Summary),
                    PassFailDescription = new LocalStringScraped(PassFailDescription)
            };
        }

        /// <summary>
        /// A fail for the affected faction is a failure for that faction, and a pass for one
        /// faction is a failure for every other team. For example, pass with FactionAffected A
        /// gives true for team B and false for team A.
        /// </summary>
        public bool IsFailureFor(ObjectId team)
        {
            if (PassFail == enumPassFail.fail && FactionAffected == team)
            {
                return true;
            }
            if (PassFail == enumPassFail.pass && FactionAffected != team)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Mirror of IsFailureFor. For pass or fail, exactly one of the two methods returns true
        /// for any team, and any other PassFail value makes both return false.
        /// </summary>
        public bool IsVictoryFor(ObjectId team)
        {         
            if (PassFail == enumPassFail.pass && FactionAffected == team)
            {
                return true;
            }
            if (PassFail == enumPassFail.fail && FactionAffected != team)
            {
                return true;
            }

            return false;
        }

    }
}
