/*
 * Pairs a force's runtime Force, its lifecycle state and its WorldStateForce entry. From these it
 * builds the text shown for a requirement about that force: FormDescription puts the force's name
 * and a state marker in front of the given statement.
 */
namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions
{
	using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
	using Localisation;
	using Localisation.Runtime.FileManagers.Files;

	public class ForceAndState
    {
	    public static ILocFile _locFile = Loc.GetFile("VictoryConditions_ForceAndState");
	    
		public ForceAndState(Force f, ForceLifecycleState state, WorldStateForce wsf)
        {
            Force = f;
            State = state;
            WorldStateForce = wsf;
        }

        /// <summary>
        /// Not-spawned and dead forces take their name from WorldStateForce, and only alive forces
        /// use Force. Each case therefore reads only the reference that matches the state.
        /// DoesntExist ignores the statement, and any state not listed returns an empty string.
        /// </summary>
        public string FormDescription(string statement)
        {
            var description = string.Empty;

            switch (State)
            {
                case ForceLifecycleState.DoesntExist:
                    description = _locFile.Get("String_NoForce", $"No force associated with this requirement. This makes it an instant pass.",true);
                    break;
                case ForceLifecycleState.NotSpawned:
                    description = _locFile.Format("String_ForceNotYetSpawned","Force {0} [not yet spawned] {1}", WorldStateForce.Name, statement);
                    break;
                case ForceLifecycleState.Dead:
                    description = _locFile.Format("String_ForceDead","Force {0} [dead] {1}", WorldStateForce.Name, statement);
                    break;
                case ForceLifecycleState.Alive:
                    description = _locFile.Format("String_Force","Force {0} {1}", this.Force.Name, statement);
                    break;
            }

            return description;
        }

        public Force Force;

        public ForceLifecycleState State;

        public WorldStateForce WorldStateForce;
    }
}
