/*
 * Verification classes for planet content, built on ContentVerification. The base receives a
 * directory, a hash name and a list of file names. CheckRuntime runs the check over the current
 * planet's campaigns, missions and factions. JsonConvert turns each object into text with fixed
 * settings. The Neter variant passes three fixed file names; the generic one passes none.
 */
using System.IO;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Security;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets
{
	public abstract class PlanetVerification : ContentVerification
	{
        protected PlanetVerification(DirectoryInfo directory, string hashName, params string[] fileNames)
            : base(directory, hashName, fileNames)
        {
        }

        public override string CheckRuntime()
		{
			return RunOnObjects(Planet.i.Campaigns,Planet.i.Missions, Planet.i.Factions);
		}

        protected override string JsonConvert(object obj)
        {
            // Indented output with defaults included and no reference ids, and Error handling
            // requested for reference loops, so the same object graph should always give the same
            // text.
            return Helper.Write(obj, TypeNameHandling.Auto, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.Include, ReferenceLoopHandling.Error);
        }
	}

    public class NeterVerification : PlanetVerification
	{
        public NeterVerification(DirectoryInfo directory) : base(directory, "Neter", "Neter.campaign", "Neter.mission", "Neter.faction")
        {
		}
	}

    public class GenericPlanetVerificationForRamHashing : PlanetVerification
    {
        public GenericPlanetVerificationForRamHashing(DirectoryInfo directory, string hashName) : base(directory, hashName)
        {
        }
    }
}
