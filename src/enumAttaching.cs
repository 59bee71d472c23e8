/// <summary>
/// Fifteen attaching rules with none at 0. Shared names hold different numbers than in enumAttach;
/// for example, forwards is 2 here but 5 there, so casting between the two by number does not keep
/// the meaning.
/// </summary>
public enum enumAttaching
{
	none,
	allround,
	forwards,
	backwards,
	updown,
	notup,
	forwardsbackwards,
	leftright,
	notdown,
	notupdown,
	notleftright,
	backwardsdown,
	forwardsdown,
	up,
	notforwardsbackwards
}
