/// <summary>
/// Holds an electric engine's battery capacity across feeler passes: BatteryCapacityTemp is zeroed
/// before a pass and copied to BatteryCapacityToUse after it, and BatteryQuantity scales that by
/// the main construct's energy fraction.
/// </summary>
public class ElectricEngineNode : GovernedNode<ElectricEngine>
{
	public float BatteryQuantity
	{
		get
		{
			return C.Main.GetForce().Energy.Fraction * this.BatteryCapacityToUse;
		}
	}

	public ElectricEngineNode(AllConstruct C, ElectricEngine B) : base(C, 1000, B)
	{
	}

	public override void PriorToSendingOutFeelers()
	{
		base.PriorToSendingOutFeelers();
		this.BatteryCapacityTemp = 0f;
	}

	public override void AfterSendingOutFeelers()
	{
		base.AfterSendingOutFeelers();
		this.BatteryCapacityToUse = this.BatteryCapacityTemp;
	}

	protected override void OnNodeDestroy()
	{
	}

	public float BatteryCapacityTemp;

	public float BatteryCapacityToUse;
}
