// Replacement for the Dynamic Bone library's DynamicBoneColliderBase, written from its callers: it holds its settings.
using UnityEngine;

public class DynamicBoneColliderBase : MonoBehaviour
{
	public BoneDirection m_Direction = BoneDirection.Y;
	public Vector3 m_Center = Vector3.zero;
}
