// Replacement for the Dynamic Bone library's DynamicBone component, written from its callers: it holds its settings and moves no bones.
using System.Collections.Generic;
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
	public enum UpdateMode
	{
		Normal,
		AnimatePhysics,
		UnscaledTime
	}

	public Transform m_Root = null;
	public UpdateMode m_UpdateMode = UpdateMode.Normal;
	public float m_Damping = 0.1f;
	public float m_Elasticity = 0.1f;
	public float m_Stiffness = 0.1f;
	public float m_Inert = 0f;
	public float m_Radius = 0f;
	public float m_EndLength = 0f;
	public List<DynamicBoneColliderBase> m_Colliders = null;

	public void UpdateParameters()
	{
	}
}
