/*
 * Detection check requirements; None is 0, so the default is no requirement.
 */
using System;

[Serializable]
public enum DetectionCheckRequirements
{
	None,
	LineOfSightToARandomBlock,
	InFieldOfView
}
