/*
 * Signature types numbered 0 to 6; Heat is the default value.
 */
using System;

[Serializable]
public enum DetectionSignatureType
{
	Heat,
	Visible,
	Radar,
	Passive_Radar,
	Sonar,
	Passive_Sonar,
	Wireless_Snoop
}
