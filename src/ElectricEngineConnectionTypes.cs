/*
 * Has a single member, Batteries, which is also the default value.
 */
using System;

[Serializable]
public enum ElectricEngineConnectionTypes
{
	Batteries
}
