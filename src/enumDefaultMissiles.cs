/*
 * Named default missile presets; none is 0, the value of an unset field.
 */
using System;

[Serializable]
public enum enumDefaultMissiles
{
	none,
	IR_3,
    IR_4,
    IR_5,
    IR_LONG,
	LASER_3,
	LASER_4,
	LASER_5
}
