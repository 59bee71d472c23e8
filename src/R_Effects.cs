using SeltaVel.Core.Particles;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Effects;
using UnityEngine;

/// <summary>
/// References to the effect prefabs prepared in the engine that propulsion blocks, missiles and
/// harpoons use. Each path must match a prefab under a Resources folder.
/// </summary>
public class R_Effects
{
	public static ComponentLoader<AdvancedPropellerEffects> AdvPropEffect = new ComponentLoader<AdvancedPropellerEffects>("R_Effects/AdvPropEffect");

	public static ComponentLoader<AdvancedJetEffects> AdvancedJetEffect = new ComponentLoader<AdvancedJetEffects>("R_Effects/AdvancedJetEffect");

	public static ComponentLoader<AdvancedJetEffects> JetEffect_B = new ComponentLoader<AdvancedJetEffects>("R_Effects/JetEffect_B");

	public static ComponentLoader<AdvancedJetEffects> AdvancedCustomJetEffect = new ComponentLoader<AdvancedJetEffects>("R_Effects/AdvancedCustomJetEffect");

	public static ComponentLoader<LineRenderer> HarpoonLine = new ComponentLoader<LineRenderer>("R_Effects/HarpoonLine");
}
