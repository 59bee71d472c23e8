/*
 * Holds one float setting for a block prototype, registered as variable 0 and defaulting to 15.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

public class ExampleBlockData : PrototypeSystem
{
	[Variable(0U, "AProperty", "Description for the property")]
	public Var<float> AProperty { get; set; } = new Var<float>(15f);

	public ExampleBlockData(uint uniqueId) : base(uniqueId) { }
}
