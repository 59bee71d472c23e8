/*
 * Chair prototype data with one saved flag, IsMainChair, which defaults to false.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

public class ChairData : PrototypeSystem
{
	[Variable(0u)]
	public Var<bool> IsMainChair { get; set; } = new Var<bool>(false);


	public ChairData(uint uniqueId)
		: base(uniqueId)
	{
	}
}
