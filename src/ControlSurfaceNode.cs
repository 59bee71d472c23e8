/*
 * Accumulator for one control surface group. Before feelers go out, the totals are reset to the
 * pivot's own force-per-speed, weight and centre, so each joining component adds onto the pivot's
 * values. After the feelers, the pivot finishes its mesh and recomputes its lerp time.
 */
using UnityEngine;

public class ControlSurfaceNode : GovernedNode<ControlSurfacePivot>
{
	public float ForcePerSpeed = 0f;

	public Vector3 LocalPositionToApplyForceTo = Vector3.zero;

	public float TotalWeight = 0f;

	public ControlSurfaceNode(AllConstruct C, ControlSurfacePivot B)
		: base(C, 2000, B)
	{
	}

	protected override void OnNodeDestroy()
	{
	}

	public override void PriorToSendingOutFeelers()
	{
		base.PriorToSendingOutFeelers();
		ForcePerSpeed = GoverningBlock.ForcePerSpeed;
		TotalWeight = GoverningBlock.item.Weight;
		LocalPositionToApplyForceTo = GoverningBlock.CenterBlockInLocalSpace();
	}

	public override void AfterSendingOutFeelers()
	{
		GoverningBlock.AfterSendingOutFeelers();
	}
}
