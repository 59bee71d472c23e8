/*
 * Feeler for AI networks that adds a settable wireless signal origin.
 */
using UnityEngine;
using SeltaVel.Ai;

public class AiFeeler : GenericFeeler<AiNode>
{
	public Vector3 WirelessSignalOrigin { get; set; }

	public AiFeeler(AiNode sender) : base(sender)
	{
	}
}
