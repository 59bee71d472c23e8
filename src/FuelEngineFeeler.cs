
/// <summary>
/// Feeler for fuel engine networks that remembers the last cylinder and carburettor blocks passed.
/// </summary>
public class FuelEngineFeeler : GenericFeeler<FuelEngineNode>
{
	public FuelEngineCylinderBlock lastCylinder { get;  set; }

	public FuelEngineCarbBlock lastCarb { get; set; }

    public FuelEngineFeeler(FuelEngineNode sender) : base(sender)
    {
    }
}
