namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	/// <summary>
	/// Two take settings; UpToProc is 0, the default.
	/// </summary>
	public enum TakeGaugeSetting
	{
		UpToProc,
		Full
	}
}
