/// <summary>
/// Ten jet connection kinds, numbered 0 to 9 in declaration order, so inserting one shifts every
/// later value.
/// </summary>
public enum JetConnectionTypes
{
	Intake,
	Compressor,
	Combustor,
	Exhaust,
	CompresorAddOn,
	CombusterAddOn,
	IntakeAddOn,
	Generator,
	IntakePipe,
	Connector
}
