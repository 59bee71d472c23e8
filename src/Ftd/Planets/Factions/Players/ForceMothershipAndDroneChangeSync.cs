/*
 * A lazily created singleton with no other members. Instance builds it on first access and returns
 * that same object afterwards.
 */
namespace Ftd.Planets.Factions.Players
{
    public class ForceMothershipAndDroneChangeSync
    {

        static ForceMothershipAndDroneChangeSync _instance = null;
        public static ForceMothershipAndDroneChangeSync Instance { get { return _instance ?? (_instance = new ForceMothershipAndDroneChangeSync()); } }
        private ForceMothershipAndDroneChangeSync() { }
    }
}
