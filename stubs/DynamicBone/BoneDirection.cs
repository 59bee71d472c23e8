// Replacement for the Dynamic Bone library's collider axis, written from its callers.
public enum BoneDirection
{
	X,
	Y,
	Z
}
