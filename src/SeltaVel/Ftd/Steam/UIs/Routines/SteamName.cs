/*
 * Mutable holder for a Steam user's display name; its text can change after creation, so anything
 * holding the object sees updates, and ToString returns the current text.
 */
namespace SeltaVel.Ftd.Steam.UIs.Routines
{
    public class SteamName
    {
        public string TheName { get; set; }

        private ulong TheId { get; set; }

        public SteamName()
        {
            TheName = "-";
        }

        public SteamName(string name, ulong id)
        {
            TheName = name;
            TheId = id;
        }

        public SteamName(ulong id)
        {
            TheId = id;
            TheName = "getting name";
        }

        public override string ToString()
        {
            return TheName;
        }
    }
}
