/*
 * Stores the block's selected input and output as prototype variables numbered 0 and 1. Both start
 * at None, so a new block measures 0 and drives no outputs until it is configured.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;


namespace SeltaVel.Ftd.Blocks_AI
{
  public class PidGpData : PrototypeSystem
  {
    [LocalVariableScraped(0, "###Control_PIDGP.Attribute_InputType", "Input type", "What is the input ")]
    public Var<GpPidInput> InputType { get; set; } = new Var<GpPidInput>(GpPidInput.None);

    [LocalVariableScraped(1, "###Control_PIDGP.Attribute_OutputType", "Output type", "What is/are the output(s) ")]
    public VarGpPidOutput OutputType { get; set; } = new VarGpPidOutput(GpPidOutput.None);

    public PidGpData(uint uniqueId)
      : base(uniqueId)
    {
    }
  }
}
