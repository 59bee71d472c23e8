/// <summary>
/// Thirty-five shell module kinds, numbered by declaration order from PropellantCasing at 0, so
/// inserting a member renumbers all later ones.
/// </summary>
public enum ShellModuleType
{
	PropellantCasing,
	AltitudeFuse,
	SquashHead,
	TimedFuse,
	CappedHead,
	CompositeHead,
	SabotHead,
	ShapedHead,
	StabilisingFin,
	FragWarhead,
	HeWarhead,
	SolidWarhead,
	SabotWarhead,
	ProximityFuse,
	PenetrationDepthFuse,
	EmpWarhead,
	HollowPoint,
	BaseBleed,
	InertialFuse,
	SmokeWarhead,
	Flak,
	WaterPenetrator,
	GravCompensator,
	VisibleFlare,
	ShapedChargeSecondary,
	RailCasing,
	SkimmerTip,
	GravitonRam,
	ShieldBuster,
	HeHead,
	EmpHead,
	FragHead,
	FlakHead,
	/// <summary>
	/// None comes after this member, so the empty slot has value 34, and default(ShellModuleType),
	/// which is 0, is PropellantCasing rather than None.
	/// </summary>
	SafetyEjectionDefuse,
	/// <summary>
	/// An empty module slot.
	/// </summary>
	None
}
