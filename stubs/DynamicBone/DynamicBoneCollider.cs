// Replacement for the Dynamic Bone library's DynamicBoneCollider, written from its callers: it holds its settings.
public class DynamicBoneCollider : DynamicBoneColliderBase
{
	public float m_Radius = 0.5f;
	public float m_Height = 0f;
}
