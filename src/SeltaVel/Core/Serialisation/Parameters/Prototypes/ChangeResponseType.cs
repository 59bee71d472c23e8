namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// What should follow a change that was made from outside: the listeners told as usual, a full
	/// refresh, a reload, a new path, a sync with other players, or nothing.
	/// </summary>
	public enum ChangeResponseType
	{
		Default,
		DoProcessChangeResponse,
		NoAction,
		ChangeAndRefresh,
		Full,
		NeedsReload,
		Repath,
		Sync,
		HotLink,
		LocalChangeRemote,
		YouMustApplyAfterset
	}
}
