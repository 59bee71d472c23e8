/*
 * Draws a yellow cardioid for a construct, leaving its position unchanged. Its extent in each
 * global direction is the construct's wireless snooping range; the local direction is ignored.
 */
using SeltaVel.Core.Help;

public class WirelessSnoopCardiodView : CardiodAbstract
{
	public WirelessSnoopCardiodView(MainConstruct C)
	{
		this.C = C;
		Color = UnityEngine.Color.yellow;
	}
	
	protected override UnityEngine.Vector3 LimitGlobalPosition(UnityEngine.Vector3 GP)
	{
		return GP;
	}

	protected override float ActuallyPerformCalculation(UnityEngine.Vector3 localDirection, UnityEngine.Vector3 globalDirection)
	{
		return C.AssessWirelessSnoopingRange(globalDirection);
	}
}
