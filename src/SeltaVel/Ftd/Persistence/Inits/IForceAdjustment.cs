namespace SeltaVel.Ftd.Persistence.Inits
{
    /// <summary>
    /// Creates or finds the force for a team; ForceIsNew tells whether it was just made.
    /// </summary>
    public interface IForceAdjustment
    {
        /// <param name="team">The team is from the save itself. And it's a potentially dangerous value. Avoid giving 0 or enums types to avoid adding things to friendly.</param>
        Force Run(Core.Id.ObjectId team, enumConstructableTypes type);

        bool ForceIsNew { get; }
    }

    public class MakeForce : IForceAdjustment
    {
        /// <param name="team">The team is from the save itself. And it's a potentially dangerous value. Avoid giving 0 or enums types to avoid adding things to friendly.</param>
        public Force Run(Core.Id.ObjectId team, enumConstructableTypes type)
        {
            // A new force is always made, so ForceIsNew is true.
            var newForce = ForceManager.Instance.PrepareForceForConstructSpawn(team, type);
            return newForce;
        }
        public bool ForceIsNew => true;
    }

    public class PutInForce : IForceAdjustment
    {
        private readonly Force _force;

        /// <exception cref="T:System.NullReferenceException">Thrown when the provided force is Null.</exception>
        public PutInForce(Force force)
        {
            // Null is rejected here, so Run always returns a force.
            _force = force ?? throw new System.NullReferenceException("The force provided was null");
        }

        /// <inheritdoc />
        public Force Run(Core.Id.ObjectId team, enumConstructableTypes type)
        {
            return _force;
        }
        /// <summary>
        /// The force already exists, so blueprint settings are not copied onto it.
        /// </summary>
        public bool ForceIsNew => false;
    }

    public class SetForceId : IForceAdjustment
    {
        private readonly Core.Id.ObjectId _forceId;

        /// <summary>
        /// Provides the force with an associated ID
        /// </summary>
        public SetForceId(Core.Id.ObjectId forceId)
        {
            _forceId = forceId;
        }

        /// <inheritdoc />
        public Force Run(Core.Id.ObjectId team, enumConstructableTypes type)
        {
            Force newForce = ForceManager.Instance.PrepareForceForConstructSpawn(team, type);
            // The id is set right after the force is prepared, replacing whatever id it was given.
            newForce.Id = _forceId;
            return newForce;
        }
        public bool ForceIsNew => true;

    }
}
