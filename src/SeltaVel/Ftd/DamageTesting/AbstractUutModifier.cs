/*
 * Base class for test steps that take a construct and return it modified.
 */
namespace SeltaVel.Ftd.DamageTesting
{
    public abstract class AbstractUutModifier : IUutModifier
    {
        public abstract AllConstruct Run(AllConstruct c);
    }
}
