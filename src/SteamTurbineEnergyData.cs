/*
 * Stores a steam turbine node's state as four fractions from 0 to 1: kinetic energy fill and steam
 * cache fill, each for the front body and the back body. On writing, Save computes them from Node
 * before base.Save runs. Without a node, all four are 0.
 */
using SeltaVel.Core.Serialisation.AsDouble;

using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using UnityEngine;

public class SteamTurbineEnergyData : PrototypeSystem
{
    public SteamTurbineNode Node;

    [VariableAttribute(0u, "", "")]
    public Var<float> SavedFrontEnergyFraction { get; set; } = new Var<float>(0.0f);
    [VariableAttribute(1u, "", "")]
    public Var<float> SavedBackEnergyFraction { get; set; } = new Var<float>(0.0f);
    [VariableAttribute(2u, "", "")]
    public Var<float> SavedFrontSteamCache { get; set; } = new Var<float>(0.0f);
    [VariableAttribute(3u, "", "")]
    public Var<float> SavedBackSteamCache { get; set; } = new Var<float>(0.0f);

    public SteamTurbineEnergyData(uint uniqueId) : base(uniqueId)
    { }

    public override void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
    {
        if (s.Writing)
        {
            // A MaxKinetic of zero or below stores 0 rather than dividing. Example: 50 out of 200
            // stores 0.25.
            SavedFrontEnergyFraction.Us = Node == null || Node.FrontBody.MaxKinetic <= 0 ? 0.0f : Mathf.Clamp01(Node.FrontBody.CurrentKinetic / Node.FrontBody.MaxKinetic);
            SavedBackEnergyFraction.Us = Node == null || Node.BackBody.MaxKinetic <= 0 ? 0.0f : Mathf.Clamp01(Node.BackBody.CurrentKinetic / Node.BackBody.MaxKinetic);
            // The steam cache is Amount over Capacity, clamped into 0 to 1. For example, 30 out of
            // 40 stores 0.75.
            SavedFrontSteamCache.Us = Node == null ? 0.0f : Mathf.Clamp01(Node.FrontBody.Amount / Node.FrontBody.Capacity);
            SavedBackSteamCache.Us = Node == null ? 0.0f : Mathf.Clamp01(Node.BackBody.Amount / Node.BackBody.Capacity);
        }
        base.Save(s, criteria);
    }
}
