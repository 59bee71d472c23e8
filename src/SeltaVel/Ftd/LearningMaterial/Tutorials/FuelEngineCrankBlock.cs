/// <summary>
/// The crankshaft of a fuel engine: it joins the engine's parts as a shaft connection and passes
/// the feelers on, adding nothing of its own to the engine's numbers.
/// </summary>
public class FuelEngineCrankBlock : FuelEngineComponent
{
	protected override int ConnectionType
	{
		get
		{
			return (int)FuelEngineConnectionTypes.Shafts;
		}
	}
}
