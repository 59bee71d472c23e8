/*
 * Has a single member, Trays, which is also the default value.
 */
using System;

[Serializable]
public enum CrystalFarmConnectionTypes
{
	Trays
}
