/// <summary>
/// Thirteen attach rules, from down at 0, which is the default, through notforwardsbackwards at 12.
/// </summary>
public enum enumAttach
{
	down,
	allround,
	notforwards,
	notbackwards,
	backwards,
	forwards,
	notup,
	backwardsdown,
	notupdown,
	notdown,
	leftright,
	forwardsdown,
	notforwardsbackwards
}
