using SeltaVel.Core.Returns;
using UnityEngine;

/// <summary>
/// The lightning drawn from a repair nozzle to the block being repaired. It follows the target it
/// was given; with no valid target it has nowhere to reach.
/// </summary>
public class LightningBolt : MonoBehaviour
{
	public IPositionReturn Target { get; private set; }

	/// <summary>
	/// Where the bolt ends this frame: the target's position while it is valid, else the bolt's
	/// own position.
	/// </summary>
	public Vector3 EndPosition { get; private set; }

	/// <summary>
	/// Null clears the target.
	/// </summary>
	public void SetTarget(IPositionReturn target)
	{
		Target = target;
	}

	public void Update()
	{
		if (Target != null && Target.Valid)
		{
			EndPosition = Target.Position;
		}
		else
		{
			EndPosition = transform.position;
		}
	}
}
