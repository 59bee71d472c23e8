/// <summary>
/// Forty-eight named positions: none at 0, then families that share a stem and split by suffix,
/// valued implicitly up to keel_PS_SP at 47, so inserting a member renumbers everything after it.
/// </summary>
public enum enumBlockPositions
{
	none,
	lateralPostAttachment_AF,
	lateralPostAttachment_FA,
	lateralPostAttachment_PS,
	lateralPostAttachment_SP,
	lateralPostMidsection_AF_FA,
	lateralPostMidsection_PS_SP,
	lateralPostEnd_AF,
	lateralPostEnd_FA,
	lateralPostEnd_PS,
	lateralPostEnd_SP,
	verticalPostTop_All,
	verticalPostTopFlat_All,
	verticalPostBase_All,
	verticalPostMidsection_All,
	openingTop_AF_FA,
	openingTop_PS_SP,
	doubleWindow_AF_FA,
	doubleWindow_PS_SP,
	/// <summary>
	/// The window families list _PS_SP before _AF_FA, the reverse of openingTop and doubleWindow,
	/// so matching pairs do not sit at the same offset.
	/// </summary>
	windowRHS_PS_SP,
	windowRHS_AF_FA,
	windowLHS_PS_SP,
	windowLHS_AF_FA,
	insideStep_AF,
	insideStep_FA,
	insideStep_PS,
	insideStep_SP,
	outsideStep_AF,
	outsideStep_FA,
	outsideStep_PS,
	outsideStep_SP,
	topLedge_AF,
	topLedge_FA,
	topLedge_PS,
	topLedge_SP,
	rearCorner_PS,
	rearCorner_SP,
	rearEndStop_PS,
	rearEndStop_SP,
	forwardCorner_PS,
	forwardCorner_SP,
	forwardEndStop_PS,
	forwardEndStop_SP,
	verticalWallMiddle_AF_FA,
	verticalWallPlug_AF_FA,
	verticalWallMiddle_PS_SP,
	keel_AF_FA,
	keel_PS_SP
}
