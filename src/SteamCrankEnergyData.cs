/*
 * Stores how full a steam crank node's kinetic energy store is, as a fraction from 0 to 1. On
 * writing, Save computes the fraction from Node before base.Save runs, so the value written is
 * current. Without a node it stores 0. For example, CurrentKinetic 300 and MaxKinetic 1200 store
 * 0.25.
 */
using SeltaVel.Core.Serialisation.AsDouble;

using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;

public class SteamCrankEnergyData : PrototypeSystem
{
    public SteamCrankNode Node;

    [VariableAttribute(0u, "", "")]
    public Var<float> SavedEnergyFraction { get; set; } = new Var<float>(0.0f);

    public SteamCrankEnergyData(uint uniqueId) : base(uniqueId)
    { }

    public override void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
    {
        if (s.Writing)
        {
            SavedEnergyFraction.Us = Node == null ? 0.0f : Mathf.Clamp01(Node.CurrentKinetic / Node.MaxKinetic);
        }
        base.Save(s, criteria);
    }
}
