using SeltaVel.Core.Serialisation.Parameters.Prototypes;

/// <summary>
/// The saved power priority of a block that creates power; higher priorities are served first.
/// </summary>
public class PowerCreatorData : PrototypeSystem
{
	[IntSlider(0u, "Priority", "Higher priorities are served first.", -50, 50)]
	public VarIntClamp Priority { get; set; } = new VarIntClamp(0, -50, 50);

	public PowerCreatorData(uint uniqueId)
		: base(uniqueId)
	{
	}

	public int Get()
	{
		return Priority.Us;
	}

	public void Set(int priority)
	{
		Priority.Us = priority;
	}
}
