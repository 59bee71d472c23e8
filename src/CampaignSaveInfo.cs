/*
 * Describes one campaign save slot: its name, time, folder, instance id, game version and
 * validity, with SetBroken recording a reason and text when the save cannot be used.
 */
using SeltaVel.Core.Id;

public class CampaignSaveInfo
{
	public int Slot { get; set; }

	public string Name { get; set; } = "";

	public string TempName { get; set; }

	public string Time { get; set; } = "";

	public string FolderPath { get; set; }

	public CampaignSaveInfo.Validity Valid { get; set; } = CampaignSaveInfo.Validity.Valid;

	public string BrokenString { get; set; } = "";

	public ObjectId InstanceId { get; set; }

	public string GameVersion { get; set; } = "";

	public void SetBroken(CampaignSaveInfo.Validity reason, string invalidReason)
	{
		this.BrokenString = invalidReason;
		this.Valid = reason;
	}

	public enum Validity
	{
		Valid,
		Empty,
		Broken,
		OutOfDate
	}
}
