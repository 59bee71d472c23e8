/*
 * Runs a story campaign whose intro text, starting board section and timed war declarations all
 * depend on the chosen difficulty, and logs per-faction achievements when certain forces are
 * defeated. DifficultySelected sets _difficulty, Description and the (_east, _north) section.
 * SyncSettings and LoadBeforeInstanceLoaded restore the difficulty and the war flag from the
 * "QfNData" entry that PriorToSave writes. Before the instance loads, ShiftOnInstanceLoaded moves
 * the player's spawn point, fleets and home island by the offset from section (0,0) to that
 * section, and claims the section's territory cell. Begin subscribes OnUpdate and UnitDefeated and
 * OnExit removes them. OnUpdate declares war once after a game-time threshold, and UnitDefeated
 * logs achievements only when Verify passes.
 */
using System;
using System.IO;
using System.Linq;
using SeltaVel.Core;
using static SeltaVel.Core.Constants.Get;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Text;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Planets.Instances.CustomCode
{
    public class NeterScript : AbstractCustomCode
    {
        /// <summary>
        /// Loaded once by the static constructor and shared by every instance; each Get call here
        /// also passes the English text used as the fallback.
        /// </summary>
        public static ILocFile _locFile;
        
        static NeterScript()
        {
            _locFile = Loc.GetFile("Planets_Instances_CustomCode_NeterScript");
        }
        /// <summary>
        /// Campaign launch text, rewritten by DifficultySelected only for non-runtime calls and
        /// read by the launch screen's display.
        /// </summary>
        public string Description;

        /// <summary>
        /// Applying Easy straight away fills Description and sets the start to section (0,0) before
        /// any saved settings are read, so a new campaign has usable text even if nothing is loaded
        /// later.
        /// </summary>
        public NeterScript()
        {
            DifficultySelected(DifficultySettings.Easy, false);
        }

        public override void PopulateCampaignLaunchUiScreen(ConsoleUiScreen screen, bool isFresh)
        {
            // The display gets this object and a getter for Description, so it shows whatever
            // DifficultySelected last wrote rather than a copy taken now.
            screen.CreateStandardSegment().AddInterpretter(new SubjectiveDisplay<NeterScript>(this, M.m<NeterScript>(I => I.Description), M.m<NeterScript>(I => new ToolTip(_locFile.Get("Display_StartingConditionIsDetermined_Tip","Your starting condition is determined by whether you are on 'Easy', 'Medium', 'Hard', or 'Very Hard' difficulty"), 200))));
            screen.CreateSpace();
        }

        public override void SyncSettings(MiscDataSerialisation sync)
        {
            // The "QfNData" key must match the one PriorToSave writes; if no entry is found, the
            // current difficulty and war flag are kept unchanged.
            if (sync.GetInfo<SavedData>("QfNData", out var res))
            {
                // Passing false as isRunTime is what makes DifficultySelected apply the saved
                // difficulty, which also re-derives _east and _north, since those are not saved.
                DifficultySelected(res.Difficulty, false);
                // Restoring the flag keeps OnUpdate from declaring war again after a reload, when
                // game time is already past the threshold.
                _oneHourWarDeclared = res.OneHourWarDeclared;
            }
        }

        public override void BeforeInstanceLoadedForFirstTime()
        {
            // The true call moves the spawn point and fleets and claims the territory cell, the
            // steps that must happen only once.
            ShiftOnInstanceLoaded(_east, _north, true);
        }

        public override void BeforeInstanceLoadedEveryTime()
        {
            // The false call moves only the home island's resource zone, which is therefore
            // shifted each time this runs.
            ShiftOnInstanceLoaded(_east, _north, false);
        }

        public override void OnStart()
        {
        }
        
        /// <summary>
        /// Only the difficulty and the war flag are stored; the start section follows from the
        /// difficulty when it is loaded again.
        /// </summary>
        public override void PriorToSave(MiscDataSerialisation serialisation)
        {
            serialisation.DumpInfo("QfNData", new SavedData() { Difficulty = _difficulty, OneHourWarDeclared = _oneHourWarDeclared});
        }

        /// <summary>
        /// Same restore as SyncSettings and under the same key, run before the instance itself is
        /// loaded.
        /// </summary>
        public override void LoadBeforeInstanceLoaded(MiscDataSerialisation serialisation)
        {
            if (serialisation.GetInfo<SavedData>("QfNData", out var res))
            {
                DifficultySelected(res.Difficulty, false);
                _oneHourWarDeclared = res.OneHourWarDeclared;
            }
        }
        
        /// <summary>
        /// Payload stored under "QfNData"; the defaults Easy and false apply to any property the
        /// stored entry lacks.
        /// </summary>
        public class SavedData
        {
            public DifficultySettings Difficulty { get; set; } = DifficultySettings.Easy;
            public bool OneHourWarDeclared { get; set; } = false;
        }

        /// <summary>
        /// Set by DifficultySelected and read by OnUpdate to pick which war declaration runs.
        /// </summary>
        private DifficultySettings _difficulty = DifficultySettings.Easy;
        /// <summary>
        /// Board section of the start, set per difficulty; with _north it gives both the shift
        /// offset and the territory cell index.
        /// </summary>
        private int _east = 0;
        private int _north = 0;


        /// <summary>
        /// Set once by OnUpdate and saved, so each campaign declares its timed war at most once.
        /// </summary>
        private bool _oneHourWarDeclared = false;

        /// <summary>
        /// The player faction id is the "us" side in every MakeWar call, the owner written into the
        /// start cell, and part of the player fleets' FactionObjectIds.
        /// </summary>
        private readonly ObjectId _playerFactionId = new ObjectId(783346167); // Faction relationship for yourself
        private readonly ObjectId _twinGuardId = new ObjectId(2008041703); // Faction relationship for "Twin Guard"
        private readonly ObjectId _grayTalonsId = new ObjectId(1557749608);  // Faction relationship for "Gray Talons"
        private readonly ObjectId _scarletDawnId = new ObjectId(1963323994); // Faction relationship for "Scarlet Dawn"
        private readonly ObjectId _deepwaterGuardId = new ObjectId(993971311); // Faction relationship for "Deepwater Guard"
        private readonly ObjectId _onyxWatchId = new ObjectId(56092858); // Faction relationship for "Onyx Watch"
        private readonly ObjectId _whiteFlayersId = new ObjectId(1196427404); // Faction relationship for "Cult of the White Flayers"
        private readonly ObjectId _steelStridersId = new ObjectId(752536525); // Faction relationship for "Steel Striders"
        private readonly ObjectId _lightningHoodsId = new ObjectId(1616893782); // Faction relationship for "Lighting Hood Government"

        /// <summary>
        /// Null until Verify first runs, then holds that one directory check result for the life of
        /// this object.
        /// </summary>
        private bool? _verified = null;

        /// <summary>
        /// With Easy the start is (0,0), so the offset is zero and nothing visibly moves. With
        /// Medium it is the universal position of section (18,4) minus that of (0,0), added to each
        /// moved object.
        /// </summary>
        private void ShiftOnInstanceLoaded(int coordEast, int coordNorth, bool justCalledOnce)
        {
            /* This function is called in both "BeforeInstanceLoadedForFirstTime" and "BeforeInstanceLoadedEveryTime".
                Just be careful you don't do an action twice, or if you do, that you have a bool flag to stop it happening twice.
               Example: If you do something like "Faction.Players.DataMemory += 50" that would add 50 to your score twice. */

            // Get the offset from when the player started the instance to where they are in planet coordinates.
            Vector3d offset = StaticCoordTransforms.BoardSectionToUniversalPosition(coordEast, coordNorth) - StaticCoordTransforms.BoardSectionToUniversalPosition(0, 0);

            // "Eriwick Isle" is the home island and is sitting at grid co-ordinates (0,0)
            ObjectId eriwickIsleRzId = new ObjectId(1284018569);

            // "Rogue's Sanctuary" is the player's starting fleet.
            FactionObjectId playerFactionSpawnPointFactionId = new FactionObjectId(_playerFactionId.Id, 1955233212);
            // "Captain's Place of Solitude" is the player's respawn fleet.
            FactionObjectId playerFactionRespawnPointFactionId = new FactionObjectId(_playerFactionId.Id, 1712427434);
            // "Captain's Vigilance" is a SpawnPoint of the player faction.
            ObjectId captainVigilanceFleetId = new ObjectId(1434697961);

            // The += on Position is kept to the true call so it is not repeated on later loads.
            if (justCalledOnce)
            {
                /* Shift the "Captain's Vigilance" SpawnPoint to the right place on the planet. */
                // Find the "Captain's Vigilance" SpawnPoint by its ID.
                var spawnPoint = InstanceSpecification.i.Factions.GetFaction(_playerFactionId).Players.GetSpawnPoint(captainVigilanceFleetId, false);

                // If Spawn Point exists (no point in shifting something that didn't exist, right?) then shift it.
                if (spawnPoint != null) { spawnPoint.Position += offset; }
            }

            // Same single-run rule as the spawn point; each fleet is looked up by its
            // FactionObjectId, which pairs the player faction id with the fleet's own id.
            if (justCalledOnce)
            {
                /* Shift the "Rogue's Sanctuary" (player) and "Captain's Place of Solitude" (respawn point) fleets to the right place on the planet. */
                // Find both fleets by their IDs.
                var fleetRogues = InstanceSpecification.i.Factions.GetFleet(playerFactionSpawnPointFactionId);
                // Each fleet is checked for null on its own, so a missing one does not stop the
                // other from moving.
                var fleetCaptains = InstanceSpecification.i.Factions.GetFleet(playerFactionRespawnPointFactionId);
                // If a fleet exists (no point in shifting something that didn't exist, right?) then shift it.
                if (fleetRogues != null) { fleetRogues.Position += offset; }
                // Both fleets get the same offset, so their positions relative to each other stay
                // the same.
                if (fleetCaptains != null) { fleetCaptains.Position += offset; }
            }

            /* Shift "Eriwick Isle", the home island, to where they are on the planet. */
            // Find the "Eriwick" resource zone by its ID.
            if (justCalledOnce==false)
            {
                // FirstOrDefault gives null when no zone has this id, and the null check then
                // skips the shift. This block runs only on the false call.
                var rz = InstanceSpecification.i.ResourceZones.Zones.FirstOrDefault(t => t.Id == eriwickIsleRzId);
                // If the Resource Zone exists (no point in shifting something that didn't exist, right?) then shift it.
                if (rz != null) { rz.WorldPosition += offset; }                
            }

            // Runs once, on the first load, and indexes the territory grid by the start section,
            // not by (0,0).
            if(justCalledOnce)
            {
                // H is set to ObjectId.NoLinkage and O to the player faction id for the start
                // cell.
                InstanceSpecification.i.Territory.Info[_east, _north].H = ObjectId.NoLinkage;
                InstanceSpecification.i.Territory.Info[_east, _north].O = _playerFactionId;
            }
        }

        /* Do special things based on the user selecting 'Easy,' 'Medium,' 'Hard,' or 'Very hard'. */
        public override void DifficultySelected(DifficultySettings difficulty, bool isRunTime) // runtime is true when clicked in game, false when clicked in campaign launch menu.
        {
            // Runtime calls change nothing at all, so picking a difficulty in game moves neither
            // the start nor the description.
            if (isRunTime == false)
            {
                // Set the difficulty level
                _difficulty = difficulty;
                // Change the campaign description based on this.
                switch (_difficulty)
                {
                    // Easy starts at (0,0), where the home island sits, so the offset is zero.
                    case DifficultySettings.Easy:
                        Description = _locFile.Get("String_EasyStart", "You are known as the River Rat, born on the Eriwick River to humble river scavengers. You were sheltered in your youth about the stories of ruthless, greedy pirates who would stop at nothing to get what they wanted. With only your mother to look up to, you were bound by fear of the waters of Eriwick and their roaming denizens. One day, you found a note saying that your mother was kidnapped, leaving you to fend for yourself on your floating home called the Wanderlust. Soon after you were approached by the one whose name of Captain Sal, a true pirate of power and wealth. He promised to protect you in exchange for the technology your boat was bestowed with by your mother. Your paranoia of being alone was greater than the fear of pirates, so you reluctantly accepted and joined him on the ship named the Prowler while bringing the Wanderlust. Over time you were taught the ways of the water by Sal and his group until the day you were taken to a fortress where you found your mother alongside someone named Ruger. When Ruger mumbled the words \"My child...\", Sal armed the cannons, blasted the fortress to ruin, and abandoned you with your deceased parents before taking the Wanderlust for him and his crew. On a shattered fortress filled with sorrow, it is here that you plot your revenge; revenge not only against Captain Sal, but against all of the Deepwater Guard who support and protect pirates like him. With your revenge comes a snap to your brain; why stop there? You've heard the stories through the grapevine about the other factions and their ways. Within each of them you see a seed of corruption, something that makes them a threat to this world. Perhaps you could change the world for the greater good in an all-out quest for Neter.");
                        _east = 0;
                        _north = 0;
                        break;

                    // Medium starts at section (18,4).
                    case DifficultySettings.Medium:
                        Description = _locFile.Get("String_MediumStart", "Deciding to move on from the tragedies that have befallen you in Eriwick you have sailed to Orhurst where your mother was born. Looking forward to learning about the great technologies and cultures that she grew up in you cast anchor in a small bay off the coast. You quickly fabricate a home here before you venture to the mainland to do a bit of sight seeing. With in a day you find a dignified Emissary pulling up to your meager dock bearing two letters. One from the Lightning Hood Government and One from the Cult of the White Flayers. You read \"From the building and development offices of the 13 sages: You are in violation of building code 432, Section 4a, Sub section 7.Your unauthorized structure has been deemed a safety hazard and will be demolished immediately.Vacate the premise, your bodily harm is not of our concern. Thank you\"  Unnerved by this letter, you open the Letter from the White Flayers \"The Flayed Gods have deemed your existence near our borders blasphemy, you shall be flayed at the alter to our gods at the sunrise.Do not resist the word of the Flayed Gods\"");
                        _east = 18;
                        _north = 4;
                        break;

                    // Hard starts at section (0,18).
                    case DifficultySettings.Hard:
                        Description = _locFile.Get("String_HardStart", "Deciding to move on from the tragedies that have befallen you in Eriwick you journeyed on to see what fortunes await you in the north eastern parts of the Sea of Cordale. Here you find a quiet part of the ocean protected by a series of pristine islands that seems perfect for your new life. However, unknown to you, you have taken up residence in the protected waters of the Twin Guard and they don't take kindly to those who trespass. The Guardian Alliance between the Twins and the Steel Striders swiftly turn their attention to your modest new home");
                        _east = 0;
                        _north = 18;
                        break;

                    // Very Hard starts at section (8,9).
                    case DifficultySettings.VeryHard:
                        Description = _locFile.Get("String_VeryHardStart", "Deciding to move on from the tragedies that have befallen you in Eriwick you have found yourself exploring the open Sea. To your astonishment you find a deep ocean trench filled with untapped minerals and riches beyond your imagining. Deciding that this is your golden ticket you set up a quick home base nearby and prepare to begin mining in the nearby Golden Trench. Unknown to you, you are in violation of \"Ashes Peace Treaty\" that states that no one is allowed to tap into this wealth. Now, all Nations see you as their enemy. Good luck.");
                        _east = 8;
                        _north = 9;
                        break;

                    // _difficulty is already set to Sandbox above, but the description and start
                    // section keep their previous values.
                    case DifficultySettings.Sandbox:
                        break;

                    // Any enum value not listed above throws.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Shows a popup before the war, then sets only the Deepwater Guard hostile.
        /// </summary>
        private void EasyWarDeclaration()
        {
            var text = _locFile.Get("String_WarDec","Well, look at you, all cozy in that there fort. Ye don't look like much of a pirate and in these waters it's a pirate's life. Whether you called us out for war or you just sat there looking like a lazy bum that's easy pickins', you're gonna be moved from that fortress by force!");
            var eventText = new EventText();
            // The title is a fixed English literal, not looked up through _locFile like the
            // message.
            eventText.Title.ScrapableEnglish = @"War!";
            eventText.Message.ScrapableEnglish = text;
            GuiPopUp.Instance.Add(new PopupEvent(eventText));
            MakeWar(_playerFactionId, _deepwaterGuardId);
        }

        /// <summary>
        /// Runs MakeWar against all eight non-player faction ids held as fields.
        /// </summary>
        private void GodlyWarDeclaration()
        {
            /* Enemies to make war with on 'Very Hard': every faction */
            MakeWar(_playerFactionId, _deepwaterGuardId);
            MakeWar(_playerFactionId, _onyxWatchId);
            MakeWar(_playerFactionId, _lightningHoodsId);
            MakeWar(_playerFactionId, _whiteFlayersId);
            MakeWar(_playerFactionId, _steelStridersId);
            MakeWar(_playerFactionId, _twinGuardId);
            MakeWar(_playerFactionId, _scarletDawnId);
            MakeWar(_playerFactionId, _grayTalonsId);
        }
        
        /// <summary>
        /// The change is the gap from the current value down to -20. For example, 10 gives a change
        /// of -30. A value at or below -20 is left alone, so existing hostility is never softened.
        /// Only the us-to-them relationship is read.
        /// </summary>
        private void MakeWar(ObjectId us, ObjectId them)
        {
            float relationship = InstanceSpecification.i.Factions.Relationships.GetRelationship(us, them);
            if (relationship > -20.0f)
            {
                float change = -20.0f - relationship;
                InstanceSpecification.i.Factions.Relationships.ChangeRelationship(us, them, change);
            }
        }

        /// <summary>
        /// Used on Medium.
        /// </summary>
        private void RegularWarDeclaration()
        {
            /* Enemies to make war with if the player starts in the White Flayers' territory, and generally the White Flayers alone */
            MakeWar(_playerFactionId, _whiteFlayersId);
        }

        /// <summary>
        /// Used on Hard.
        /// </summary>
        private void HardWarDeclaration()
        {
            /* Enemies to make war with if the player starts with the Twin Guards and Steel Striders */
            MakeWar(_playerFactionId, _twinGuardId);
            MakeWar(_playerFactionId, _steelStridersId);
        }

        /// <summary>
        /// Both handlers registered here are removed in OnExit, so the two calls stay paired.
        /// </summary>
        public override void Begin() // When this instance begins (ie, when the player loads into it from a corner of a planet) this will be called.
        {
            GameEvents.UpdateEvent.RegWithEvent(OnUpdate);
            GameEvents.UnitDefeated.RegWithEvent(UnitDefeated);
        }

        private void UnitDefeated(object obj)
        {
            // Difficulty comes from the campaign header here, not from the _difficulty field.
            DifficultySettings diff = InstanceSpecification.i.Header.CampaignHeader.Difficulty;
            // Sandbox games never log these achievements.
            if (diff != DifficultySettings.Sandbox)
            {
                // Only Force objects are checked, and each branch compares the force id with a
                // fixed value.
                if (obj is Force f)
                {
                    if (f.Id.Id == 1601395986)
                    {
                        // Each >= test grants a tier whenever diff is at or above it in enum
                        // order, so one defeat can log several tiers at once. The GODLY tier needs
                        // diff to be exactly VeryHard.
                        if (Verify())
                        {
                            if (diff >= DifficultySettings.Easy)
                            {
                                AchievementLogger.LogAchievement("DWG_EASY");
                            }
                            if (diff >= DifficultySettings.Medium)
                            {
                                AchievementLogger.LogAchievement("DWG_MEDIUM");
                            }
                            if (diff >= DifficultySettings.Hard)
                            {
                                AchievementLogger.LogAchievement("DWG_HARD");
                            }
                            if (diff == DifficultySettings.VeryHard)
                            {
                                AchievementLogger.LogAchievement("DWG_GODLY");
                            }
                            // Stats are stored only after a verified defeat, right after the
                            // achievements are logged.
                            StatsLogger.StoreStats();
                        }
                    }
                    else if (f.Id.Id == 1345537563)
                    {
                        // This branch and each one below repeats the same tiered pattern with its
                        // own achievement prefix.
                        if (Verify())
                        {
                            if (diff >= DifficultySettings.Easy)
                            {
                                AchievementLogger.LogAchievement("OW_EASY");
                            }
                            if (diff >= DifficultySettings.Medium)
                            {
                                AchievementLogger.LogAchievement("OW_MEDIUM");
                            }
                            if (diff >= DifficultySettings.Hard)
                            {
                                AchievementLogger.LogAchievement("OW_HARD");
                            }
                            if (diff == DifficultySettings.VeryHard)
                            {
                                AchievementLogger.LogAchievement("OW_GODLY");
                            }
                            StatsLogger.StoreStats();
                        }
                    }
                    else if (f.Id.Id == 962411294)
                    {
                        if (Verify())
                        {
                            if (diff >= DifficultySettings.Easy)
                            {
                                AchievementLogger.LogAchievement("WF_EASY");
                            }
                            if (diff >= DifficultySettings.Medium)
                            {
                                AchievementLogger.LogAchievement("WF_MEDIUM");
                            }
                            if (diff >= DifficultySettings.Hard)
                            {
                                AchievementLogger.LogAchievement("WF_HARD");
                            }
                            if (diff == DifficultySettings.VeryHard)
                            {
                                AchievementLogger.LogAchievement("WF_GODLY");
                            }
                            StatsLogger.StoreStats();
                        }
                    }
                    else if (f.Id.Id == 861098245)
                    {
                        if (Verify())
                        {
                            if (diff >= DifficultySettings.Easy)
                            {
                                AchievementLogger.LogAchievement("TG_EASY");
                            }
                            if (diff >= DifficultySettings.Medium)
                            {
                                AchievementLogger.LogAchievement("TG_MEDIUM");
                            }
                            if (diff >= DifficultySettings.Hard)
                            {
                                AchievementLogger.LogAchievement("TG_HARD");
                            }
                            if (diff == DifficultySettings.VeryHard)
                            {
                                AchievementLogger.LogAchievement("TG_GODLY");
                            }
                            StatsLogger.StoreStats();
                        }
                    }
                    else if (f.Id.Id == 381145447)
                    {
                        if (Verify())
                        {
                            if (diff >= DifficultySettings.Easy)
                            {
                                AchievementLogger.LogAchievement("LH_EASY");
                            }
                            if (diff >= DifficultySettings.Medium)
                            {
                                AchievementLogger.LogAchievement("LH_MEDIUM");
                            }
                            if (diff >= DifficultySettings.Hard)
                            {
                                AchievementLogger.LogAchievement("LH_HARD");
                            }
                            if (diff == DifficultySettings.VeryHard)
                            {
                                AchievementLogger.LogAchievement("LH_GODLY");
                            }
                            StatsLogger.StoreStats();
                        }
                    }
                    else if (f.Id.Id == 1014246998)
                    {
                        if (Verify())
                        {
                            if (diff >= DifficultySettings.Easy)
                            {
                                AchievementLogger.LogAchievement("SS_EASY");
                            }
                            if (diff >= DifficultySettings.Medium)
                            {
                                AchievementLogger.LogAchievement("SS_MEDIUM");
                            }
                            if (diff >= DifficultySettings.Hard)
                            {
                                AchievementLogger.LogAchievement("SS_HARD");
                            }
                            if (diff == DifficultySettings.VeryHard)
                            {
                                AchievementLogger.LogAchievement("SS_GODLY");
                            }
                            StatsLogger.StoreStats();
                        }
                    }
                    else if (f.Id.Id == 88484498)
                    {
                        if (Verify())
                        {
                            if (diff >= DifficultySettings.Easy)
                            {
                                AchievementLogger.LogAchievement("GT_EASY");
                            }
                            if (diff >= DifficultySettings.Medium)
                            {
                                AchievementLogger.LogAchievement("GT_MEDIUM");
                            }
                            if (diff >= DifficultySettings.Hard)
                            {
                                AchievementLogger.LogAchievement("GT_HARD");
                            }
                            if (diff == DifficultySettings.VeryHard)
                            {
                                AchievementLogger.LogAchievement("GT_GODLY");
                            }
                            StatsLogger.StoreStats();
                        }
                    }
                    else if (f.Id.Id == 148008388)
                    {
                        if (Verify())
                        {
                            if (diff >= DifficultySettings.Easy)
                            {
                                AchievementLogger.LogAchievement("SD_EASY");
                            }
                            if (diff >= DifficultySettings.Medium)
                            {
                                AchievementLogger.LogAchievement("SD_MEDIUM");
                            }
                            if (diff >= DifficultySettings.Hard)
                            {
                                AchievementLogger.LogAchievement("SD_HARD");
                            }
                            if (diff == DifficultySettings.VeryHard)
                            {
                                AchievementLogger.LogAchievement("SD_GODLY");
                            }
                            StatsLogger.StoreStats();
                        }
                    }
                }
            }
        }

        private bool Verify()
        {
            // The directory check runs only on the first call, and its result is cached in
            // _verified.
            if (_verified == null)
            {
                string verifyStatement;
                _verified = new NeterVerification(
                        new DirectoryInfo(PermanentPaths.StreamingWorldsDir().ToString()))
                    .Verify(out verifyStatement);
            }

            // Only the directory result is cached. The checksum-error flag, the built-in planet
            // flag and the match of the planet identifier against the fixed string are re-checked
            // on every call, and all four must hold.
            return _verified.Value &&
                   !GameProgression.Instance.ChecksumErrorRecordedInThisInstance &&
                   PlanetLoader.PlanetIsBuiltIn &&
                   Planet.i.File.Header.PlanetIdentifier == "44334e6e-c3ea-4e4f-9f2a-bb3d4f6e0e9d";
        }

        // What happens on update event in game, states what to do when 1 hour is up.
        private void OnUpdate(ITimeStep obj)
        {
            // Once the flag is set, no further checks are made, including after a reload that
            // restores it.
            if (_oneHourWarDeclared == false)
            {
                // War starts after more than 1 game hour, or on Very Hard after more than 0.01
                // hours, which is 36 seconds.
                float timeInHours = GameTimer.Instance.GetGameTimeHours();
                // 1 Hour War
                if (timeInHours > 1 || (_difficulty == DifficultySettings.VeryHard  && timeInHours > .01f))
                {
                    // The flag is set before dispatch, so the declaration runs at most once; for
                    // Sandbox the flag is simply set.
                    _oneHourWarDeclared = true;
                    switch (_difficulty)
                    {
                        case DifficultySettings.Easy:
                            EasyWarDeclaration();
                            break;

                        case DifficultySettings.Medium:
                            RegularWarDeclaration();
                            break;

                        case DifficultySettings.Hard:
                            HardWarDeclaration();
                            break;

                        case DifficultySettings.VeryHard:
                            GodlyWarDeclaration();
                            break;

                        case DifficultySettings.Sandbox:
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the same two handlers Begin registered.
        /// </summary>
        public override void OnExit()
        {
            GameEvents.UpdateEvent.UnregWithEvent(OnUpdate);
            GameEvents.UnitDefeated.UnregWithEvent(UnitDefeated);
        }
    }
}
