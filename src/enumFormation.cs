/*
 * Formation shapes; Column is 0 and so is the default value.
 */
using System;

[Serializable]
public enum enumFormation
{
	Column,
	Circle,
	VerticalColumn,
	Row,
	SingleCentred,
	DefensiveCircle
}
