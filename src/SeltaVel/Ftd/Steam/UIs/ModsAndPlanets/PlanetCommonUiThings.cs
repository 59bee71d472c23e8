/*
 * Builds a seven-line status report for a planet's files, one line each for header, world,
 * faction, campaign, designer, mission and multiplayer, always in that fixed order. Each line is
 * chosen by one boolean on the PlanetFileChecker, and its text comes from this class's
 * localisation file, keyed per file and per state. The one-argument overload starts from an empty
 * builder, while the two-argument one appends to a caller's builder so the report can follow other
 * text.
 */
using System.Text;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets
{
    public static class PlanetCommonUiThings
    {
        /// <summary>
        /// Shared by both overloads; each key is paired with English text wrapped in Unity
        /// rich-text colour tags, cyan for present and red for absent.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Modding_Create_PlanetCommonUIThings");

        public static string DispFileStatus(PlanetFileChecker p)
        {
            var display = new StringBuilder();
            // Delegates to the appending overload, so both overloads return the same text for the
            // same checker.
            return DispFileStatus(p, display);
        }

        /// <summary>
        /// Returns the whole builder contents, including anything the caller had already put in sb,
        /// not just the seven added lines; AppendLine ends each line with a newline.
        /// </summary>
        public static string DispFileStatus(PlanetFileChecker p, StringBuilder sb)
        {
            if(p.HeaderFileExists)
            {
                sb.AppendLine(_locFile.Get("String_HeaderPresent", "<color=cyan>Header present</color>"));
            }
            else
            {
                sb.AppendLine(_locFile.Get("String_HeaderNotPresent", "<color=red>Header not present</color>"));
            }

            if(p.WorldFileExists)
            {
                sb.AppendLine(_locFile.Get("String_WorldPresent", "<color=cyan>World present</color>"));
            }
            else
            {
                sb.AppendLine(_locFile.Get("String_WorldNotPresent", "<color=red>World not present</color>"));
            }

            // The faction line reads FactionFileExists, independently of the world line.
            if(p.FactionFileExists)
            {
                sb.AppendLine(_locFile.Get("String_FactionPresent", "<color=cyan>Faction present</color>"));
            }
            else
            {
                sb.AppendLine(_locFile.Get("String_FactionNotPresent", "<color=red>Faction not present</color>"));
            }

            if(p.CampaignFileExists)
            {
                sb.AppendLine(_locFile.Get("String_CampaignPresent", "<color=cyan>Campaign present</color>"));
            }
            else
            {
                sb.AppendLine(_locFile.Get("String_CampaignNotPresent", "<color=red>Campaign not present</color>"));
            }

            if(p.DesignerFileExists)
            {
                sb.AppendLine(_locFile.Get("String_DesignerPresent", "<color=cyan>Designer present</color>"));
            }
            else
            {
                sb.AppendLine(_locFile.Get("String_DesignerNotPresent", "<color=red>Designer not present</color>"));
            }

            if(p.MissionFileExists)
            {
                sb.AppendLine(_locFile.Get("String_MissionPresent", "<color=cyan>Mission present</color>"));
            }
            else
            {
                sb.AppendLine(_locFile.Get("String_MissionNotPresent", "<color=red>Mission not present</color>"));
            }

            if(p.MultiplayerFileExists)
            {
                sb.AppendLine(_locFile.Get("String_MultiplayerPresent", "<color=cyan>Multiplayer present</color>"));
            }
            else
            {
                sb.AppendLine(_locFile.Get("String_MultiplayerNotPresent", "<color=red>Multiplayer not present</color>"));
            }

            return sb.ToString();
        }
    }
}
