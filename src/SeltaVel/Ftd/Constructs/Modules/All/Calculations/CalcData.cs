/*
 * Saved settings for the calculation module: a single boolean under variable id 0, false by
 * default.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Ftd.Constructs.Modules.All.Calculations
{
	public class CalcData : PrototypeSystem
	{
		[Variable(0u, "Test", "")]
		public Var<bool> TestBool { get; set; } = new Var<bool>(false);

		public CalcData(uint uniqueId) : base(uniqueId)
		{
		}

	}
}
