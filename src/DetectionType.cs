/*
 * Fourteen detection types. Wireless_Snoop is 4 here but 6 in DetectionSignatureType, so convert
 * between the two enums by name, not by number.
 */
using System;

[Serializable]
public enum DetectionType
{
	Active_Radar,
	Retroreflection,
	Tracking_Range_Finder,
	Visual_Camera,
	Wireless_Snoop,
	Active_Sonar,
	IR_Camera,
	Passive_Radar,
	Tracking_IR_Camera,
	Tracking_Visual_Camera,
	Passive_Sonar,
	Tracking_Radar,
	Coincidence_Rangefinder,
	WarReports
}
