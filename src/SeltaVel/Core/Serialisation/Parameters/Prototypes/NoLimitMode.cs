namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// How a ranged variable treats values outside its range. Several names mean the same thing,
	/// as callers written at different times used different words: most modes clamp to the range,
	/// some leave the top open, and the "no limit" modes do not clamp at all.
	/// </summary>
	public enum NoLimitMode
	{
		None,
		Normal,
		Default,
		Clamped,
		Clamp,
		Cannot,
		Prohibited,
		Disabled,
		Off,
		NotAllowedAbove,
		NotAllowedFullyClamped,
		UpperLowerEqual,
		CapToMax,
		Maximum,
		Minimum,
		Both,
		MoveMin,
		MoveMax,
		MoveEverythingAlongWithMinAndMaxLimits,
		Modifier,
		MultiplierOnly,
		Set,
		On,
		AddNoLimitCheckBox,
		CanGoAboveButNotBelow,
		MinOnly,
		NoUpperLimit,
		PositiveInfinity,
		NoAssumptionWhatIsMaximum,
		NoLimit,
		NoLimiting,
		AlwaysNoLimit,
		DoNothing
	}
}
