/*
 * Cram cannon connection categories, numbered 0 (Ammo) to 4 (Connectors).
 */
using System;

[Serializable]
public enum CramCannonConnectionTypes
{
	Ammo,
	Loader,
	Other,
	Barrel,
	Connectors
}
