/*
 * Keeps a fixed table of 40 campaign save slot entries and fills it by scanning each slot folder
 * of a planet file on disk. GetSaveNames walks the slots in order, reads the newer JSON header
 * first and falls back to the older header format, then marks each entry Valid, Broken, OutOfDate
 * or Empty. The selected slot is not stored here: it is read from and written to the persistence
 * module of the current player profile, so every Selection-based accessor reflects that shared
 * profile value. A new or reset table holds only null entries, so GetSaveNames must run before
 * FirstEmptySlot or the Selection accessors are used.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Modes.Campaign.Saving.Headers;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using Newtonsoft.Json;
using UnityEngine;

public class CampaignSaveInfoHolder
{
	/// <summary>
	/// Starts at -1 until something assigns it.
	/// </summary>
	public static float LastSaveTime { get; set; } = -1f;

	static CampaignSaveInfoHolder()
	{
		// Loaded once in the static constructor, so all instances share one localisation file for
		// slot labels and broken-save messages.
		_locFile = Loc.GetFile("Campaign_Saving_SaveInfoHolder");
	}

	public CampaignSaveInfoHolder()
	{
		// GetSaveNames writes Saves[i] for every i from 0 to 39, so this count and that loop bound
		// must stay equal.
		MaxCount = 40;
		Saves = new CampaignSaveInfo[MaxCount];
	}

	public CampaignSaveInfo[] Saves { get; private set; }

	
	public int MaxCount { get; private set; }

	public int FirstEmptySlot
	{
		get
		{
			// Reads t.Valid on each entry in turn, so it needs the array filled (as after
			// GetSaveNames), or a null entry ahead of the first empty one throws; Broken and
			// OutOfDate slots are not counted as free, and -1 means no slot is Empty.
			CampaignSaveInfo campaignSaveInfo = Saves.FirstOrDefault((CampaignSaveInfo t) => t.Valid == CampaignSaveInfo.Validity.Empty);
			if (campaignSaveInfo == null)
			{
				return -1;
			}
			return campaignSaveInfo.Slot;
		}
	}

	public int Selection
	{
		get
		{
			// Kept in the profile's MPersistence module, so the value is shared with anything else
			// using that profile.
			return ProfileManager.Instance.GetModule<MPersistence>().CampaignSaveSlot;
		}
		set
		{
			ProfileManager.Instance.GetModule<MPersistence>().CampaignSaveSlot = value;
		}
	}

	
	/// <summary>
	/// When true, GetSaveNames also deserialises each existing state file to read its instance Id,
	/// which costs an extra file load per slot.
	/// </summary>
	public bool GetInstanceId { get; set; } = false;

	public void ResetSaveNames()
	{
		// Replaces the array with null entries of the same MaxCount; callers must rescan before
		// using the Selection accessors again.
		Saves = new CampaignSaveInfo[MaxCount];
	}

	public bool IsValid(int i)
	{
		// Checks range and null first, so any int, including the -1 from FirstEmptySlot, returns
		// false instead of throwing; only Valid entries pass, not Broken or OutOfDate ones.
		return i >= 0 && i < Saves.Length && Saves[i] != null && Saves[i].Valid == CampaignSaveInfo.Validity.Valid;
	}

	public bool SelectionValid
	{
		get
		{
			return IsValid(Selection);
		}
	}

	public bool IsExisting(int i)
	{
		// Unlike IsValid, accepts Broken and OutOfDate entries as well; only Empty or null slots
		// fail.
		return i >= 0 && i < Saves.Length && Saves[i] != null && Saves[i].Valid != CampaignSaveInfo.Validity.Empty;
	}

	public bool SelectionExists
	{
		get
		{
			return IsExisting(Selection);
		}
	}

	public bool SelectionIndexValid
	{
		get
		{
			// Checks the index range only, not whether the slot holds a save.
			return Selection >= 0 && Selection < Saves.Length;
		}
	}

	public string SelectionName
	{
		get
		{
			// Indexes without checks, so callers should confirm SelectionIndexValid (and a
			// non-null entry) first, or this throws; the same holds for SelectionTempName and
			// SelectedSave.
			return Saves[Selection].Name;
		}
	}

	public string SelectionTempName
	{
		get
		{
			return Saves[Selection].TempName;
		}
	}

	public CampaignSaveInfo SelectedSave
	{
		get
		{
			return Saves[Selection];
		}
	}

	public string[] GetAsStringArray(Func<CampaignSaveInfo, string> fnToString)
	{
		string[] slotLabels = new string[MaxCount];
		for (int i = 0; i < MaxCount; i++)
		{
			if (IsValid(i))
			{
				slotLabels[i] = fnToString(Saves[i]);
			}
			else
			{
				// Every slot that is not Valid, including Broken and OutOfDate ones, gets the
				// localised empty label, e.g. a broken slot 3 shows "Slot 3: Empty".
				slotLabels[i] = string.Format(_locFile.Get("String_Slot", "Slot {0}: Empty", true), i);
			}
		}
		return slotLabels;
	}

	public void GetSaveNames(PlanetFile file, SaveFileType type)
	{
		if (file == null)
		{
			return;
		}
		// May be null, in which case the out-of-date check further down is skipped for every slot.
		Version version = VersionConversion.ConvertToVersion(file.Header.SavesMustBeAtOrAboveThisVersion);
		int i = 0;
		while (i <= 39)
		{
			try
			{
				// A missing slot folder means the slot is free and is marked Empty.
				if (Directory.Exists(file.GetSaveSlotFolder(i, type).FullName))
				{
					IFileSource saveSlotStateFileSource_State = file.GetSaveSlotStateFileSource_State(i, type);
					SaveHeader headerHandle;
					// The || short-circuits, so the older header format is only read when the new
					// JSON header cannot be loaded.
					if (new headerDotState().TryGet(file.GetSaveSlotStateFileSource_Header(i, type, HeaderType.NewJsonHeaderDotState).FilePath, out headerHandle) || new designsDotState().TryGet(file.GetSaveSlotStateFileSource_Header(i, type, HeaderType.OldEs2DesignDotState).FilePath, out headerHandle))
					{
						Saves[i] = new CampaignSaveInfo
						{
							Name = headerHandle.Name,
							Time = headerHandle.Time,
							GameVersion = headerHandle.GameVersion,
							Slot = i,
							Valid = CampaignSaveInfo.Validity.Valid,
							TempName = headerHandle.Name,
							FolderPath = file.GetSaveSlotFolder(i, type).FullName
						};
						// A header without its state file keeps the header's name but is marked
						// Broken.
						if (!saveSlotStateFileSource_State.Exists)
						{
							Saves[i].SetBroken(CampaignSaveInfo.Validity.Broken, _locFile.Get("String_NotExist", "The state.state file does not exist", true));
						}
						else if (GetInstanceId)
						{
							Saves[i].InstanceId = saveSlotStateFileSource_State.LoadData<InstanceSpecificationHeaderLoader>(PreserveReferencesHandling.None).Header.Id;
						}
						if (version != null)
						{
							Version saveVersion = VersionConversion.ConvertToVersion(Saves[i].GameVersion);
							// A save whose version cannot be parsed counts as out of date, as does
							// one below the planet's minimum, e.g. a save from version 2.0 when
							// 2.1 is required.
							if (saveVersion == null || saveVersion < version)
							{
								Saves[i].SetBroken(CampaignSaveInfo.Validity.OutOfDate, _locFile.Format("String_StartANewCampaign", "{0} has been changed- please start a new campaign", new object[]
								{
									file.Header.Name
								}));
							}
						}
					}
					else
					{
						// A slot folder with no readable header of either format becomes a Broken
						// placeholder named "Empty".
						Saves[i] = new CampaignSaveInfo
						{
							Name = "Empty",
							Time = "",
							Slot = i,
							TempName = "Empty"
						};
						Saves[i].SetBroken(CampaignSaveInfo.Validity.Broken, _locFile.Get("String_NotFindAHeaderFile", "Could not find a header file for this save", true));
					}
				}
				else
				{
					Saves[i] = new CampaignSaveInfo
					{
						Name = "Empty",
						Time = "",
						Slot = i,
						TempName = "Empty",
						Valid = CampaignSaveInfo.Validity.Empty
					};
				}
			}
			catch (Exception ex)
			{
				// Any exception is recorded on that slot alone and logged, and the loop carries
				// on, so one bad save does not stop the other slots being scanned.
				Saves[i] = new CampaignSaveInfo
				{
					Name = "Error",
					Time = "",
					Slot = i,
					TempName = "Error"
				};
				Saves[i].SetBroken(CampaignSaveInfo.Validity.Broken, ex.ToString());
				AdvLogger.LogException("Unhandled exception- should be looked into.", ex, LogOptions.LogNever);
			}
			i++;
		}
	}

	/// <summary>
	/// Static and shared by every instance; assigned once by the static constructor.
	/// </summary>
	public static ILocFile _locFile;
}
