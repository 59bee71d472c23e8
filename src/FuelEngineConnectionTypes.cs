/*
 * Fuel engine connection categories numbered 0 to 8; Cylinders is the default.
 */
using System;

[Serializable]
public enum FuelEngineConnectionTypes
{
	Cylinders,
	Shafts,
	Other,
	Connectors,
	Exhaust,
	SuperChargers,
	FuelSources,
	TurboChargers,
	Radiators
}
