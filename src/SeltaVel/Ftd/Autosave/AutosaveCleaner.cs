/*
 * Deletes old vehicle autosave blueprint files while keeping a thinned-out history. Clean walks
 * each subfolder of the player's autosave folder. CleanFolder parses the timestamp from each
 * *.blueprint name and sorts the files newest first. Depending on the profile's autosave type, it
 * then either keeps only the newest N or tags each file with a KeepReason by age and spacing
 * before deleting. Files whose names do not parse are never touched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.PlayerProfiles;
using Assets.Scripts.Persistence;

namespace SeltaVel.Ftd.Autosave
{
    public class AutosaveCleaner
    {
        /// <summary>
        /// Pairs a file with the timestamp parsed from its name and the verdict CleanFolder assigns
        /// to it.
        /// </summary>
        public class Autosave
        {
            public DateTime Date { get; }
            public IFileSource File;
            public KeepReason KeepReason = KeepReason.Unprocessed;

            public Autosave(IFileSource file, DateTime date)
            {
                File = file;
                Date = date;
            }
        }
        /// <summary>
        /// None marks files one to three days old that are kept but not counted against the daily
        /// history limit.
        /// </summary>
        public enum KeepReason { None, Recent, DailyHistory, Unprocessed, WillDelete, Latest }
        private MVehicleAutosave _options;
        public int MostRecentToKeep { get { return _options.LatestSlotsToPreserve; } }
        public int DailyHistoryToKeep { get { return _options.HistorySlotsToPreserve; } }

        public AutosaveCleaner()
        {
            _options = ProfileManager.Instance.GetModule<MVehicleAutosave>();
        }

        /// <summary>
        /// Only direct subfolders are cleaned; files lying in the root autosave folder are not
        /// looked at. Returns the total number of deletions across all subfolders.
        /// </summary>
        public int Clean()
        {
            var folder = GameFolders.GetPlayerAutosaveSource(false);

            int filesDeleted = 0;

            foreach (var subFolder in folder.GetFolders())
            {
                filesDeleted += CleanFolder(subFolder);
            }

            return filesDeleted;
        }

        private int CleanFolder(IFolderSource folder)
        {
            int filesDeleted = 0;

            IEnumerable<IFileSource> fileInfos = folder.GetFiles("*.blueprint");


            var fileInfoList = new List<Autosave>();

            foreach (var fileInfo in fileInfos)
            {
                DateTime dateStamp;
                if (InterpretFilename(fileInfo.FileName, out dateStamp))
                {
                    fileInfoList.Add(new Autosave(fileInfo, dateStamp));
                }
            }

            // When there are no more parsed files than MostRecentToKeep, nothing is deleted in
            // either mode.
            if (fileInfoList.Count <= MostRecentToKeep)
            {

            }
            else
            {
                // The negated comparison sorts newest first, so index 0 is the latest save.
                fileInfoList.Sort((x, y) => -x.Date.CompareTo(y.Date));

                if (_options.AutosaveType == AutosaveType.Simple)
                {
                    // Simple mode deletes everything past the first MostRecentToKeep. With 5 to
                    // keep and 8 files, indices 5 to 7 are deleted.
                    for (var ii = MostRecentToKeep; ii < fileInfoList.Count; ii++)
                    {
                        fileInfoList[ii].File.Delete();
                        filesDeleted++;
                    }
                }
                else
                {
                    // Tracks the date of the most recently kept file while walking back in time.
                    var lastSaveTime = fileInfoList[0].Date;
                    DateTime now = DateTime.Now;
                    fileInfoList[0].KeepReason = KeepReason.Latest;
                    for (int ii = 1; ii < fileInfoList.Count; ii++)
                    {
                        if (ii < MostRecentToKeep)
                        {
                            fileInfoList[ii].KeepReason = KeepReason.Latest;
                            continue;
                        }
                        var sinceNextSave = now - fileInfoList[ii].Date;
                        var type = KeepReason.None;
                        int allowableTimeDifference = 15; //i.e. save every 15 minutes

                        // The minimum gap grows with age. Files under 10 minutes old need 1
                        // minute, up to 3 hours need 15, up to a day need 60, up to 3 days need 4
                        // hours, and older files need a full day and are tagged DailyHistory.
                        if (sinceNextSave.TotalMinutes < 10)
                        {
                            allowableTimeDifference = 1;
                            type = KeepReason.Recent;
                        }
                        else if (sinceNextSave.TotalHours <= 3)
                        {
                            allowableTimeDifference = 15;
                            type = KeepReason.Recent;
                        }
                        else if (sinceNextSave.TotalDays <= 1)
                        {
                            allowableTimeDifference = 60;
                            type = KeepReason.Recent;
                        }
                        else if (sinceNextSave.TotalDays <= 3)
                        {
                            allowableTimeDifference = 4 * 60;
                        }
                        else
                        {
                            type = KeepReason.DailyHistory;
                            allowableTimeDifference = 24 * 60;
                        }

                        // Measures the gap to the previously kept, newer file. For example, with a
                        // kept save at 14:00, a two-hour-old save at 13:50 is only 10 minutes back
                        // and is flagged for deletion. A following save at 13:40 is 20 minutes
                        // from 14:00 and is kept.
                        var diff = lastSaveTime - fileInfoList[ii].Date;

                        if (diff.TotalMinutes >= allowableTimeDifference)
                        {
                            fileInfoList[ii].KeepReason = type;
                            lastSaveTime = fileInfoList[ii].Date;
                            continue;
                        }
                        else
                        {
                            Core.Logger.AdvLogger.LogInfo($"Flagging autosave {fileInfoList[ii].File.FilePath} for deletion as {Core.Help.Rounding.R2(diff.TotalHours)} hours since the next save and {Core.Help.Rounding.R2(sinceNextSave.TotalHours)} hours since the present day", Core.Logger.LogOptions.NoStackTrace);
                            fileInfoList[ii].KeepReason = KeepReason.WillDelete;
                        }

                    }

                    int keptSaves = 0;

                    // Deletes flagged files, then keeps only the first DailyHistoryToKeep
                    // DailyHistory files, which are the newest because of the sort. With 7 to
                    // keep, the eighth and older are deleted.
                    for (var ii = 0; ii < fileInfoList.Count; ii++)
                    {
                        if (fileInfoList[ii].KeepReason == KeepReason.WillDelete)
                        {
                            if (!fileInfoList[ii].File.Delete())
                            {
                                Core.Logger.AdvLogger.LogError($"Error deleting {fileInfoList[ii].File.FilePath}", Core.Logger.LogOptions.NoStackTrace);
                            }

                            // The count rises for every attempted deletion; a failed one is only
                            // logged.
                            filesDeleted++;
                        }
                        else if (fileInfoList[ii].KeepReason == KeepReason.DailyHistory)
                        {
                            keptSaves++;
                            if (keptSaves > DailyHistoryToKeep)
                            {
                                if (!fileInfoList[ii].File.Delete()) {
                                    Core.Logger.AdvLogger.LogError($"Error deleting {fileInfoList[ii].File.FilePath}", Core.Logger.LogOptions.NoStackTrace);
                                }
									
                                filesDeleted++;
                            }
                        }
                    }
                }
            }

            return filesDeleted;
        }

        /// <summary>
        /// Takes the last two space-separated parts of the name as date and time and drops anything
        /// after the first dot of the time part. It then parses them exactly with DateFormatCode,
        /// in the invariant culture, as local time.
        /// </summary>
        private bool InterpretFilename(string name, out DateTime dateStamp)
        {
            try
            {
                string[] components = name.Split(' ');
                string timeString = components[components.Length - 1];
                string dateString = components[components.Length - 2];
                timeString = timeString.Split('.').FirstOrDefault();

                if (DateTime.TryParseExact(dateString + " " + timeString, VehicleAutosave.DateFormatCode, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dateStamp))
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                dateStamp = new DateTime();
                Core.Logger.AdvLogger.LogException("Parsing exception", e, Core.Logger.LogOptions.FileOnly | Core.Logger.LogOptions.NoStackTrace);
                return false;
            }
        }
    }
}
