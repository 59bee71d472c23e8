/*
 * Holds a lazily created single instance with a fixed catalogue of 26 leaderboards: eleven DWG
 * missions, eleven SS missions and four Quest for Neter difficulties. RequestAllThatWeHaveNotGot
 * starts downloads for boards that were never fetched, have failed, or are Dirty. Each board's
 * LeaderBoardEntryGetter then fills in asynchronously. DeriveFigureOfMeritForPlayer reads
 * whichever of those downloaders are Ready and turns the player's rank on each into a
 * LeaderboardFigureOfMerit entry. Lookups match by exact identifier or by a caller's predicate.
 * Display names and descriptions come from a localisation file loaded in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class LeaderboardList
{
	/// <summary>
	/// Created on first read of Instance and reused afterwards.
	/// </summary>
	private static LeaderboardList _instance = null;

	/// <summary>
	/// Set by the static constructor, which runs before the private instance constructor reads it.
	/// </summary>
	public static ILocFile _locFile;

	/// <summary>
	/// Order matters: GetLeaderboard's fallback returns the first entry.
	/// </summary>
	public List<LeaderboardInfo> Leaderboards { get; private set; }

	static LeaderboardList()
	{
		LeaderboardList._locFile = Loc.GetFile("SteamClient_Leaderboards_List");
	}

	/// <summary>
	/// Boards still Working, Failed, never downloaded, or lacking the player are skipped, so the
	/// result reflects only boards already ready.
	/// </summary>
	public LeaderboardFigureOfMerit DeriveFigureOfMeritForPlayer()
	{
		LeaderboardFigureOfMerit leaderboardFigureOfMerit = new LeaderboardFigureOfMerit();
		foreach (LeaderboardInfo leaderboardInfo in this.Leaderboards)
		{
			if (leaderboardInfo.LeaderboardDownloader != null && leaderboardInfo.LeaderboardDownloader.State == LeaderBoardEntryGetter.eState.Ready)
			{
				float playerRanking = (float)leaderboardInfo.LeaderboardDownloader.GetPlayerRanking();
				// -1 is the value CalculatePlayerRanking leaves when the local user is not among
				// the downloaded rows.
				if (playerRanking != -1f)
				{
					float entryCount = (float)leaderboardInfo.LeaderboardDownloader.EntryCount;
					// Ranks are 1-based, so first place maps to 0. Example: rank 51 of 200 entries
					// gives 50 / 200 = 0.25.
					float positionInScoreboard = (playerRanking - 1f) / entryCount;
					// ImportanceWeighting becomes the entry's mission weight, so a Quest for Neter
					// board (5 to 20) outweighs a mission board (0.1) many times over.
					leaderboardFigureOfMerit.Adjustments.Add(new LeaderboardFigureOfMerit.LeaderboardFigureOfMeritEntry(positionInScoreboard, leaderboardInfo.ImportanceWeighting, leaderboardInfo.LeaderboardName));
				}
			}
		}
		// Runs even when no board qualified; the figure is then 0.
		leaderboardFigureOfMerit.SortAndCalculate();
		return leaderboardFigureOfMerit;
	}

	public LeaderboardInfo GetLeaderboard(string identifier, bool alwaysReturnALeaderboard)
	{
		// Compares the full identifier, including any suffix letter after a space.
		LeaderboardInfo leaderboardInfo = this.Leaderboards.FirstOrDefault((LeaderboardInfo t) => t.LeaderboardIdentifier == identifier);
		if (alwaysReturnALeaderboard)
		{
			// Falls back to the first board when nothing matches; the constructor fills the list,
			// so index 0 exists.
			return leaderboardInfo ?? this.Leaderboards[0];
		}
		return leaderboardInfo;
	}

	public LeaderboardInfo GetLeaderboard(Func<LeaderboardInfo, bool> fnSelect)
	{
		// Returns the first board the predicate accepts, or null if none does.
		return this.Leaderboards.FirstOrDefault((LeaderboardInfo t) => fnSelect(t));
	}

	public static LeaderboardList Instance
	{
		get
		{
			return LeaderboardList._instance ?? (LeaderboardList._instance = new LeaderboardList());
		}
	}

	/// <summary>
	/// Private, so Instance is the only way to get the list.
	/// </summary>
	private LeaderboardList()
	{
		this.Leaderboards = new List<LeaderboardInfo>();
		// Each Get call takes a localisation key and the default text; the first board added here
		// is the one GetLeaderboard falls back to.
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_ACorneredCritterFights", "DWG: A Cornered Critter Fights", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_ACorneredCritterFights_Desc", "Leaderboard for the 1st Deepwater Guard mission", true),
			LeaderboardIdentifier = "0178aadf-d4fe-4f5c-9856-d415930cebe9",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 1"
		});
		// DWG missions 2 to 11 have the same shape as mission 1. Each has weight 0.1, the default
		// Easy difficulty and a numbered Abbrev.
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_SafeguardAndSuppress", "DWG: Safeguard and Suppress", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_SafeguardAndSuppress_Desc", "Leaderboard for the 2nd Deepwater Guard mission", true),
			LeaderboardIdentifier = "ed035484-34a1-473d-83c2-10e352d2c3fe",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 2"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_RiverRat", "DWG: Upgrades, River Rat, Upgrades", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_RiverRat_Desc", "Leaderboard for the 3rd Deepwater Guard mission", true),
			LeaderboardIdentifier = "1faeaf72-7bd7-4d48-a799-4335b8909cfe",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 3"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_ScratchingTheSurface", "DWG: Scratching the Surface", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_ScratchingTheSurface_Desc", "Leaderboard for the 4th Deepwater Guard mission", true),
			LeaderboardIdentifier = "bec8352b-0b4b-448a-a2bb-cae8dbaa4758",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 4"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_CargoCalamity", "DWG: Cargo Calamity", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_CargoCalamity_Desc", "Leaderboard for the 5th Deepwater Guard mission", true),
			LeaderboardIdentifier = "ffaefe25-7897-45fe-b4a2-7c791bbb0d87",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 5"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_TunaTroubles", "DWG: Tuna Troubles", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_TunaTroubles_Desc", "Leaderboard for the 6th Deepwater Guard mission", true),
			LeaderboardIdentifier = "a9672b88-c56c-4a4f-82fb-ad3581c3d2c5",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 6"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_PilferedSeas", "DWG: Pilfered Seas", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_PilferedSeas_Desc", "Leaderboard for the 7th Deepwater Guard mission", true),
			LeaderboardIdentifier = "f07d47de-f490-401e-ba91-1d2b1c6275ce",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 7"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_SpreadingOnesWings", "DWG: Spreading One's Wings", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_SpreadingOnesWings_Desc", "Leaderboard for the 8th Deepwater Guard mission", true),
			LeaderboardIdentifier = "a42e1970-a581-4760-a28b-794b4d39f1e4",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 8"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_VanguardOfVanguards", "DWG: Vanguard of Vanguards", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_VanguardOfVanguards_Desc", "Leaderboard for the 9th Deepwater Guard mission", true),
			LeaderboardIdentifier = "d981f245-f22c-4763-a994-9a20bb96563b",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 9"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_Breakthrough", "DWG: Breakthrough", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_Breakthrough_Desc", "Leaderboard for the 10th Deepwater Guard mission", true),
			LeaderboardIdentifier = "4b2984ae-867e-4005-ab79-37bf01cf3d2a",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 10"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_KingOfErwick", "DWG: The King of Erwick", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_KingOfErwick_Desc", "Leaderboard for the 11th Deepwater Guard mission", true),
			LeaderboardIdentifier = "389fd131-db53-42dd-b793-381f9fb2220d",
			ImportanceWeighting = 0.1f,
			Abbrev = "DWG 11"
		});
		// The Steel Striders boards mirror the DWG ones: weight 0.1 and the default Easy
		// difficulty.
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_ShootingBarrelsInA", "SS: Shooting Barrels in a...Wait, What?", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_ShootingBarrelsInA_Desc", "Leaderboard for the 1st Steel Striders mission", true),
			LeaderboardIdentifier = "6c1a0917-6f1f-4a29-988f-ceb474304aee",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 1"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_Martyrdom", "SS: Martyrdom", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_Martyrdom_Desc", "Leaderboard for the 2nd Steel Striders mission", true),
			LeaderboardIdentifier = "ed1a02ec-e184-4953-a00f-fbd11c09751a",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 2"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_UnseenThreat", "SS: The Unseen Threat", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_UnseenThreat_Desc", "Leaderboard for the 3rd Steel Striders mission", true),
			LeaderboardIdentifier = "ccc85ff9-5f91-4daf-bd5b-a73051af0870",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 3"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_StalwartSpecter", "SS: Stalwart Specter", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_StalwartSpecter_Desc", "Leaderboard for the 4th Steel Striders mission", true),
			LeaderboardIdentifier = "97754239-1921-4c49-9d81-0605baa2f1cc",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 4"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_AProwlersTorment", "SS: A Prowler's Torment", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_AProwlersTorment_Desc", "Leaderboard for the 5th Steel Striders mission", true),
			LeaderboardIdentifier = "a2199332-2edb-4316-a736-38984d1351cc",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 5"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_SweepingTheDust", "SS: Sweeping the Dust", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_SweepingTheDust_Desc", "Leaderboard for the 6th Steel Striders mission", true),
			LeaderboardIdentifier = "0d44d66f-4b07-4827-af19-7570e98d45f0",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 6"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_AHornetsMemoir", "SS: A Hornet's Memoir", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_AHornetsMemoir_Desc", "Leaderboard for the 7th Steel Striders mission", true),
			LeaderboardIdentifier = "56ebcf68-d05d-4237-9334-5bca4b9f87b3",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 7"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_BreakneckBlitz", "SS: Breakneck Blitz", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_BreakneckBlitz_Desc", "Leaderboard for the 8th Steel Striders mission", true),
			LeaderboardIdentifier = "4a4b74f1-db90-47e9-8396-acd1221fa026",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 8"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_CircuitBreaker", "SS: Circuit Breaker", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_CircuitBreaker_Desc", "Leaderboard for the 9th Steel Striders mission", true),
			LeaderboardIdentifier = "cacba127-e3a4-4d8d-9631-98a30fd6e64d",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 9"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_FlightOfFancy", "SS: Flight of Fancy", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_FlightOfFancy_Desc", "Leaderboard for the 10th Steel Striders mission", true),
			LeaderboardIdentifier = "3067ebae-9377-46d7-aff3-228aa67e9a07",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 10"
		});
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_AceCombat", "SS: Ace Combat", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_AceCombat_Desc", "Leaderboard for the 11th Steel Striders mission", true),
			LeaderboardIdentifier = "11418638-1fd3-436e-bf1f-4e0ce07758f3",
			ImportanceWeighting = 0.1f,
			Abbrev = "SS 11"
		});
		// The four Quest for Neter boards share one identifier prefix and differ only by a
		// trailing letter after a space. Their weights rise 5, 10, 15, 20 with difficulty.
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_NeterEasy", "Quest for Neter [Easy]", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_NeterEasy_Desc", "Leaderboard for completing Quest for Neter on Easy difficulty", true),
			LeaderboardIdentifier = "7df59105-1771-47f3-9797-092258848790 e",
			ImportanceWeighting = 5f,
			CampaignDifficulty = DifficultySettings.Easy,
			Abbrev = "QfN Easy"
		});
		// Medium is mapped to ModeratelyHard.
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_NeterMedium", "Quest for Neter [Medium]", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_NeterMedium_Desc", "Leaderboard for completing Quest for Neter on Medium difficulty", true),
			LeaderboardIdentifier = "7df59105-1771-47f3-9797-092258848790 m",
			ImportanceWeighting = 10f,
			CampaignDifficulty = DifficultySettings.ModeratelyHard,
			Abbrev = "QfN Medium"
		});
		// Hard is mapped to VeryHard.
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_NeterHard", "Quest for Neter [Hard]", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_NeterHard_Desc", "Leaderboard for completing Quest for Neter on Hard difficulty", true),
			LeaderboardIdentifier = "7df59105-1771-47f3-9797-092258848790 h",
			ImportanceWeighting = 15f,
			CampaignDifficulty = DifficultySettings.VeryHard,
			Abbrev = "QfN Hard"
		});
		// Very Hard is mapped to Dei and abbreviated "QfN Godly".
		this.Leaderboards.Add(new LeaderboardInfo
		{
			LeaderboardName = LeaderboardList._locFile.Get("String_NeterVeryHard", "Quest for Neter [Very Hard]", true),
			LeaderboardDescription = LeaderboardList._locFile.Get("String_NeterVeryHard_Desc", "Leaderboard for completing Quest for Neter on Very Hard difficulty", true),
			LeaderboardIdentifier = "7df59105-1771-47f3-9797-092258848790 v",
			ImportanceWeighting = 20f,
			CampaignDifficulty = DifficultySettings.Dei,
			Abbrev = "QfN Godly"
		});
	}

	/// <summary>
	/// Boards with a downloader still Working, or Ready and not Dirty, are left alone, so an
	/// in-flight fetch is not restarted.
	/// </summary>
	public void RequestAllThatWeHaveNotGot()
	{
		foreach (LeaderboardInfo leaderboardInfo in this.Leaderboards)
		{
			if (leaderboardInfo.LeaderboardDownloader == null)
			{
				leaderboardInfo.Download();
			}
			else if (leaderboardInfo.LeaderboardDownloader.State == LeaderBoardEntryGetter.eState.Failed)
			{
				// A failed fetch is retried by replacing the downloader outright.
				leaderboardInfo.Download();
			}
			else if (leaderboardInfo.Dirty)
			{
				// Dirty is set after a score is posted, so this fetch picks up the new result.
				leaderboardInfo.Download();
			}
		}
	}
}
