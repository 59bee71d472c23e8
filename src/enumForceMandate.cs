using System;

/// <summary>
/// Serializable, so member order fixes stored values.
/// </summary>
[Serializable]
public enum enumForceMandate
{
	prescribed,//must be fully deployed to go into play, optional constructables are left behind. It's important the player builds what the force says it should
	optional,//deploys what's available to constitute the appropriate number of fleets. Important so new forces can be easily created
	similar,//deploys constructables that are appropriately sized and that share 50%+ of the blueprint components. Important for mass produced fleets
	none,//no mandate set (appended, so stored values keep their meaning)
	permissive//deploys whatever is there, nothing is held to the design (appended)
}
