/*
 * Two connection categories: Helipole is 0 and Heliblade is 1.
 */
using System;

[Serializable]
public enum HeliBladeConnectionTypes
{
	Helipole,
	Heliblade
}
