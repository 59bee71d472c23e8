using SeltaVel.Core.Help;

namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    /// <summary>
    /// An object that can use the power produced my the producers in the force
    /// </summary>
    public abstract class PowerUserAbstract : IPowerUser
    {
        /// <summary>
        /// How much we would like to be provided with power
        /// </summary>
        public float PowerRequired { get; set; }
        /// <summary>
        /// How much power we've been provided with
        /// </summary>
        public float PowerProvided { get; set; }

        /// <summary>
        /// Increases the spare headroom to process resources
        /// </summary>
        /// <param name="store"></param>
        /// <param name="dt"></param>
        public virtual void ConsiderHeadroom(IResourceStore store, float dt)
        {
        }

        /// <summary>
        /// How much more power we require
        /// </summary>
        public float PowerStillRequired
        {
            // Goes negative when more power was provided than required, so callers summing this
            // value can see a surplus reduce the total.
            get => PowerRequired - PowerProvided;
        }

        /// <summary>
        /// Apply the changes to the resource store
        /// </summary>
        public virtual void ApplyChanges(IResourceStore store, float dt)
        {
        }

        /// <summary>
        /// A k value indicating what percentage of needs are provided for
        /// </summary>
        public float K
        {
            // Zero requirement counts as fully met (1) rather than dividing by zero; e.g. 3
            // provided of 4 required gives 0.75.
            get => PowerRequired != 0.0 ? PowerProvided / PowerRequired : 1f;
        }

        /// <summary>
        /// This object must run even if the rest of the force shuts down from lack of power.
        /// </summary>
        public bool Essential { get; set; }

        /// <summary>
        /// Clean it up before shutdown.
        /// </summary>
        public virtual void CleanUp()
        {
        }
    }
}
