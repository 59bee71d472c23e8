using System;
using SeltaVel.Core.Serialisation;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    [Serializable]
    public class BattleInfo
    {
        public bool Withdrawn = false;

        public bool IncludedInBattle = false;




        /// <summary>
        /// Outside an active battle everything is visible; during one, only units included in it
        /// and not withdrawn are visible.
        /// </summary>
        public bool VisibleOnMap()
        {
            // everyone should be visible if not in a battle!
            if (!BattleOrchestrator.Active)
                return true;

            return IncludedInBattle && !Withdrawn;


        }
    }
}
