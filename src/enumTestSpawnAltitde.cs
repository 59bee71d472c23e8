/*
 * Test spawn altitude choices, each with an explicit value; SeaLevel is 0.
 */
using System;

[Serializable]
public enum enumTestSpawnAltitde
{
	SeaLevel = 0,
	UnderWater = 20,
	LowAir = 100,
	HighAir = 200,
	Space = 600
}
