/*
 * Serialisable prototype that holds two integer lists of colour indices whose camouflage handling
 * differs from the default.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;

public class ColorsData : PrototypeSystem
{
	[Variable(1U, "", "")]
	public IntList ColorsWithCamoDisabled { get; set; } = new IntList();

	[Variable(2U, "", "")]
	public IntList ColorsWherePaintIsNotOverCamo { get; set; } = new IntList();

	public ColorsData(uint uniqueId) : base(uniqueId)
	{
	}
}
