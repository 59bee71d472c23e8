/*
 * Registers this optic in its node's focus-optics and all-optics lists.
 */
using Ftd;
using UnityEngine;

public class LaserFocusOptics : LaserOptics
{
	public override void FeelerFlowDown(LaserCombinerFeeler feeler)
	{
		Node.focusOptics.Add(this);
		Node.allOptics.Add(this);
	}
}
