/*
 * Reads and writes the small header (name, time and game version) that describes a save, using two
 * storage formats. SaveHeader is the JSON-mapped record. HeaderAbstract supplies the current
 * timestamp and game version, plus a backup step that copies a file to a sibling named with
 * "_backup". designsDotState keeps the name and time as tagged ES2 entries. headerDotState writes
 * the whole header as JSON. Both TryGet methods try the file first and then its backup.
 */
using System;
using System.IO;
using SeltaVel.Core.Constants;
using SeltaVel.Core.JsonPlus;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Modes.Campaign.Saving.Headers
{
    public class SaveHeader
    {
        [JsonProperty]
        public string Name { get; set; } = "";
        [JsonProperty]
        public string Time { get; set; } = "";
        [JsonProperty]
        public string GameVersion { get; set; } = "";

        public SaveHeader(string name, string time, string gameVersion)
        {
            Name = name;
            Time = time;
            // Only the version has a null fallback; name and time are stored exactly as passed.
            GameVersion = gameVersion ?? "";
        }

        /// <summary>
        /// This is the constructor used for deserialisation, so any property missing from the JSON
        /// keeps its "" default.
        /// </summary>
        [JsonConstructor]
        public SaveHeader()
        {
        }

    }

    public abstract class HeaderAbstract : ISaveHeaderInterpretter
    {
        public abstract bool TryGet(string name, out SaveHeader header);

        /// <summary>
        /// This uses local time with zero-padded fields and a 24-hour clock, so comparing two of
        /// these strings as text gives the same order as comparing the times.
        /// </summary>
        public string GetDate => DateTime.Now.ToString("yyyy-MM-dd_HH:mm:ss");
        public string GetVersion => Get.Game.GetAsVersionObject().ToString();

        public abstract void WriteFile(string filePath, string saveName);

        /// <summary>
        /// A missing file is ignored. An existing backup is overwritten. When delete is true, the
        /// original is removed and only the "_backup" copy holds the old content.
        /// </summary>
        protected void Backup(string filePath, bool delete = true)
        {
            if (File.Exists(filePath))
            {
                File.Copy(filePath, filePath + "_backup", true);
                if (delete)
                    File.Delete(filePath);

            }
        }
    }

    public class designsDotState : HeaderAbstract
    {
        /// <summary>
        /// Nothing is read unless the file's directory exists. The "_backup" copy is checked only
        /// when the main file yields no header.
        /// </summary>
        public override bool TryGet(string filePath, out SaveHeader header)
        {
            var  folder = Path.GetDirectoryName(filePath);

            if (Directory.Exists(folder))
            {
                if (TryFile(filePath, out header))
                    return true;

                if (TryFile(filePath + "_backup", out header))
                    return true;
            }

            header = null;
            return false;
        }

        private bool TryFile(string filePath, out SaveHeader header)
        {
            // The file and both tags must all be present. The version is left as "" because this
            // format does not store one.
            if (File.Exists(filePath) && ES2.Exists(filePath + "?tag=savename") && ES2.Exists(filePath + "?tag=savetime"))
            {
                var name = ES2.Load<string>(filePath + "?tag=savename");
                var time = ES2.Load<string>(filePath + "?tag=savetime");
                header = new SaveHeader(name, time, "");
                return true;
            }

            header = null;
            return false;
        }

        public override void WriteFile(string filePath, string saveName)
        {
            // The old file is moved aside before writing, so a failed save still leaves the
            // previous header readable through the "_backup" fallback in TryGet.
            Backup(filePath);
            ES2.Save(saveName, filePath + "?tag=savename");
            ES2.Save(GetDate, filePath + "?tag=savetime");
        }
    }

    public class headerDotState : HeaderAbstract
    {
        public override bool TryGet(string name, out SaveHeader header)
        {
            if (TryFile(name, out header))
                return true;

            if (TryFile(name + "_backup", out header))
                return true;

            header = null;
            return false;
        }

        /// <summary>
        /// Any exception while parsing counts as failure. A parse that returns null falls through
        /// to the false result below.
        /// </summary>
        private bool TryFile(string name, out SaveHeader header)
        {
            if (File.Exists(name))
            {
                try
                {
                    header = Helper.Convert<SaveHeader>(name, TypeNameHandling.None);
                    if (header != null)
                        return true;
                }
                catch
                {
                    header = null;
                    return false;
                }
            }

            header = null;
            return false;
        }

        public override void WriteFile(string filePath, string saveName)
        {
            // The original is kept in place and then overwritten by Helper.Write, while "_backup"
            // holds the previous content.
            Backup(filePath, false);

            Helper.Write(filePath, new SaveHeader(saveName, GetDate, GetVersion), TypeNameHandling.Auto, Formatting.Indented);
        }
    }
}
