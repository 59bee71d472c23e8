/*
 * Qualification test kinds; DamageAndAccuracyUnderFire is the only one besides None.
 */
using System;

[Serializable]
public enum enumQualTestType
{
	None,
	DamageAndAccuracyUnderFire
}
