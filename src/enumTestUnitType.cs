/*
 * Test unit kinds: None or SyntheticTarget, with None as 0.
 */
using System;

[Serializable]
public enum enumTestUnitType
{
	None,
	SyntheticTarget
}
