/*
 * Adds itself to the combiner node's steering-optics and all-optics lists when a combiner feeler
 * flows through, without calling the base flow.
 */
using SeltaVel.Core.Attributes.ClassUtilities;

[ClassNotifiesWhenLoaded]
public class LaserSteeringOptics : LaserOptics
{
	public override void FeelerFlowDown(LaserCombinerFeeler feeler)
	{
		Node.steeringOptics.Add(this);
		Node.allOptics.Add(this);
	}
}
