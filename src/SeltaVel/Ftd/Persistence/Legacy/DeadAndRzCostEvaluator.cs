using SeltaVel.Core.JsonPlus.Converters;

namespace SeltaVel.Ftd.Persistence.Legacy
{

    /// <summary>
    /// Decides whether a loaded block starts dead.
    /// <list type="bullet">
    /// <item> Loading without damage leaves every block alive. </item>
    /// <item> Loading as damage makes every block dead. </item>
    /// <item> Otherwise the saved dead state is used. </item>
    /// </list>
    /// </summary>
    public class DeadAndRzCostEvaluator
    {
        private readonly bool _loadAsDamage;
        private readonly bool _loadWithoutDamage;
        private readonly DeadState[] _deadState;
        
        public DeadAndRzCostEvaluator(bool loadAsDamage, bool loadWithoutDamage, DeadState[] deadState)
        {
            _loadAsDamage = loadAsDamage;
            _loadWithoutDamage = loadWithoutDamage;
            _deadState = deadState;
        }

        /// <summary>
        /// i indexes into the saved dead-state array, which is read only when neither override flag
        /// is set. Load-without-damage takes priority over load-as-damage.
        /// </summary>
        public void CheckDeadAndResouceCost(int i, out bool dead)
        {
            dead = false;
            if (_loadWithoutDamage){ }
            else if (_loadAsDamage) dead = true;
            else dead = (_deadState[i] != 0);
        }

    }
    
}
