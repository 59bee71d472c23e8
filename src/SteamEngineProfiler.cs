/*
 * Registers the steam engine profiling timers with a profile collection. OnAdd creates one "Steam
 * engines" grouping, places eight basic profiles in it, one per stage such as crank lines,
 * turbines, valves and network mapping, and exposes them through the properties.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

public class SteamEngineProfiler : AbstractModule<SteamEngineProfiler>
{
    /// <summary>
    /// Each profile property stays null until OnAdd has run, so nothing can be timed through this
    /// module before it is added.
    /// </summary>
    public IProfile SteamTotal { get; private set; }
    public IProfile SteamCrankLines { get; private set; }
    public IProfile SteamTurbines { get; private set; }
    public IProfile SteamJets { get; private set; }
    public IProfile SteamDistribution { get; private set; }
    public IProfile SteamValves { get; private set; }
    public IProfile SteamNetworkMap { get; private set; }
    public IProfile SteamStatUpdate { get; private set; }

    public override void OnAdd(IProfileCollection collection)
    {
        // All eight profiles share this grouping, so they appear together under one heading.
        var steamEngines = new Grouping(collection, "Steam engines");
        SteamTotal = new BasicProfileInDefault(collection, steamEngines, "Steam engine total");
        SteamCrankLines = new BasicProfileInDefault(collection, steamEngines, "Running crank lines");
        SteamTurbines = new BasicProfileInDefault(collection, steamEngines, "Running turbines");
        SteamJets = new BasicProfileInDefault(collection, steamEngines, "Steam jets");
        SteamDistribution = new BasicProfileInDefault(collection, steamEngines, "Steam distribution");
        SteamValves = new BasicProfileInDefault(collection, steamEngines, "Valve pressure checks");
        SteamNetworkMap = new BasicProfileInDefault(collection, steamEngines, "Steam network mapping");
        SteamStatUpdate = new BasicProfileInDefault(collection, steamEngines, "Steam stat update");
    }
}
