/*
 * Treats the outputs as bit flags: Toggle flips the given bits, and CheckFlag is true if any of
 * them is set, never for None.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Ftd.Blocks_AI
{
  public class VarGpPidOutput : Var<GpPidOutput>
  {
    public VarGpPidOutput(GpPidOutput initial)
      : base(initial)
    {
    }

    public void Toggle(GpPidOutput toToggle) => this.Us ^= toToggle;

    public bool CheckFlag(GpPidOutput flags) => (this.Us & flags) != GpPidOutput.None;
  }
}
