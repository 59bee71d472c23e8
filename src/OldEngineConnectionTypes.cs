/// <summary>
/// Eight old-engine connection kinds, from Fuel at 0 through Carburettor at 7.
/// </summary>
public enum OldEngineConnectionTypes
{
	Fuel,
	Cylinders,
	Shaft,
	Other,
	Connectors,
	Exhaust,
	SuperCharger,
	Carburettor
}
