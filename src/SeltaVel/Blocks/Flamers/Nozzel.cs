/*
 * Abstract nozzle flamer component; connection type 0 separates it from pipes (1), compressors (2)
 * and tanks (3).
 */
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Flamers
{
    public abstract class Nozzel : FlamerComponent
    {
        protected override int ConnectionType => 0;
    }
}
