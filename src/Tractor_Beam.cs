using SeltaVel.Core.Returns;
using UnityEngine;

/// <summary>
/// The visible beam of a tractor beam block. It is shown only while it has a target, and each frame
/// it turns towards the target and stretches along its forward axis to reach it.
/// </summary>
public class Tractor_Beam : MonoBehaviour
{
	private IPositionReturn _target;

	/// <summary>
	/// A null target hides the beam. The previous target is released.
	/// </summary>
	public void SetTarget(IPositionReturn target)
	{
		if (_target != null && _target != target)
		{
			_target.CleanUp();
		}
		_target = target;
		gameObject.SetActive(target != null);
	}

	private void LateUpdate()
	{
		if (_target == null || !_target.Valid)
		{
			return;
		}
		Vector3 toTarget = _target.Position - transform.position;
		float distance = toTarget.magnitude;
		if (distance <= 0f)
		{
			return;
		}
		transform.rotation = Quaternion.LookRotation(toTarget / distance, Vector3.up);
		Vector3 scale = transform.localScale;
		scale.z = distance;
		transform.localScale = scale;
	}
}
