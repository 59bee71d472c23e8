/*
 * Parameter container with no members of its own; it only forwards its unique id to
 * PrototypeSystem.
 */
namespace SeltaVel.Ai.Modules.Additional.FtdSailing
{
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;

    public class SailingParameters : PrototypeSystem
    {
        public SailingParameters(uint uniqueId) : base(uniqueId)
        {
        }
    }
}
