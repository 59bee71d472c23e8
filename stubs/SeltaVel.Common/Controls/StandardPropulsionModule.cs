// Replacement for the framework's StandardPropulsionModule, written from its callers.
using System;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// The governed throttle of a propulsion block and the force it can give at full power.
	/// </summary>
	public class StandardPropulsionModule : AdvRespondingModuleVariableGoverner, IPropulsionModule
	{
		public StandardPropulsionModule(uint uniqueId) : base(uniqueId)
		{
		}

		public PropulsionBlockType Type { get; private set; }

		public float NominalMaxForce { get; set; }

		/// <summary>
		/// How much of the force the block's placement lets it give, from 0 to 1.
		/// </summary>
		public float PlacementForceFraction { get; set; } = 1f;

		/// <summary>
		/// How much of the force is applied straight at the block rather than at the centre of mass.
		/// </summary>
		public float DirectForceFraction { get; set; }

		public bool NeedsPower { get; set; } = true;

		public bool AllowBalancingOfThrust { get; set; } = true;

		/// <summary>
		/// Sets the block's kind and force, and offers the standard presets in its interface.
		/// </summary>
		public void ConfigurePropulsion(IControlUser user, PropulsionBlockType type, Action<ISectorTimeStep, float> assess, float nominalMaxForce, float initial = 0f, float min = 0f, float max = 1f, float maxChangePerSecond = 1f)
		{
			Type = type;
			Presets |= AvailablePresets.Standard;
			NominalMaxForce = nominalMaxForce;
			ConfigureAdvanced(user, assess, initial, min, max, maxChangePerSecond);
		}

		public float GetForceToApplyAssumingFullPower()
		{
			return NominalMaxForce * PowerScale.Us * PlacementForceFraction;
		}

		public void GetInteractionMessage(ProTip tip)
		{
			tip.SetSpecial_Interaction(string.Format("{0}: {1:0}% power, {2:0} N at full power", Name ?? Type.ToString(), PowerScale.Us * 100f, GetForceToApplyAssumingFullPower()));
		}
	}
}
