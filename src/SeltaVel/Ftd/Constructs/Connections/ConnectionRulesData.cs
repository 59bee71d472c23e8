/*
 * Holds construct connection settings as prototype variables: two switches that start on and an
 * integer count that starts at zero, each tagged with a numeric variable id, with the instance id
 * passed to the base.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Ftd.Constructs.Connections
{
    public class ConnectionRulesData : PrototypeSystem
    {
        [VariableModifier(SaveModifier.Network, false, true), Variable(0u, "", "")]
        public VarBool MasterSwitch
        {
            get;
            set;
        } = new VarBool(true);

        [VariableModifier(SaveModifier.Network, false, true), Variable(1u, "", "")]
        public VarBool RequestSwitch
        {
            get;
            set;
        } = new VarBool(true);

        /// <summary>
        /// Unlike the two switches above, this value has no network save modifier, only its
        /// variable id.
        /// </summary>
        [Variable(3u, "", "")]
        public Var<int> EndangeredBlocks
        {
            get;
            set;
        } = new Var<int>(0);

        public ConnectionRulesData(uint uniqueId) : base(uniqueId)
        {
        }
    }
}
