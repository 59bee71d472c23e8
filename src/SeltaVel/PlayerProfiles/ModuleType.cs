namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Broad save group of a profile module, used to save a group of modules together.
	/// </summary>
	public enum ModuleType
	{
		Local,
		LocalSave,
		Temp,
		Sacrosanct,
		Persistence,
		Multiplayer,
		CampaignSaves,
		CorrectionPriority
	}
}
