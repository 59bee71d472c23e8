namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Broad save group of a profile module, used to save a group of modules together. LocalSave
	/// and Persistence are other names for the local group, which most modules are in.
	/// </summary>
	public enum ModuleType
	{
		Local,
		LocalSave = Local,
		Persistence = Local,
		Temp,
		Sacrosanct,
		Multiplayer,
		CampaignSaves,
		CorrectionPriority
	}
}
