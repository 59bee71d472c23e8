/*
 * Abstract compressor flamer component with connection type 2; pipes report 1, tanks 3 and nozzles
 * 0.
 */
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Flamers
{
    public abstract class Compressor : FlamerComponent
    {
        protected override int ConnectionType => 2;
    }
}
