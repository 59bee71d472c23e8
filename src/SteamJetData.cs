/*
 * Keeps the steam jet's usage limit and saves how full the jet was. The jet reference is set from
 * outside and read only while a save is being written.
 */
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

public class SteamJetData : PrototypeSystem
{
    public static ILocFile _locFile = Loc.GetFile("Steam_Jet");

    /// <summary>
    /// While this is null, Save writes 0 as the fill fraction.
    /// </summary>
    public SteamJet Jet = null;

    [LocalSliderScraped(0u, "###Steam_Jet.Attribute_MaxSteamConsumption",
        "Max steam usage", "Limit the maximum power in form of pressurized steam that can be used by this jet",
        0f, 5000f, 1f)]
    public VarFloatClamp MaxSteam { get; set; } = new VarFloatClamp(5000f, 0f, 5000f);

    [Variable(1u, "", "")]
        public Var<float> SavedSteamCache { get; set; } = new Var<float>(0.0f);

    public SteamJetData(uint uniqueId) : base(uniqueId)
    {
    }
    
    /// <summary>
    /// Refreshes the cached fill fraction only when writing and before base.Save serialises the
    /// variables, so the file gets the jet's state at save time; when reading, base.Save loads the
    /// stored value.
    /// </summary>
    public override void Save(
      SuperSaverBytesWithId s,
      SaveCriteria criteria)
    {
      if (s.Writing)
        this.SavedSteamCache.Us = this.Jet == null ? 0.0f : Mathf.Clamp01(this.Jet.Amount / this.Jet.Capacity);
      base.Save(s, criteria);
    }
}
