/*
 * Holds weapon control settings as clamped values. Each setting has a slider attribute that gives
 * its label, tooltip and range, and TargetSelection reads RangeBracket from here.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Core.Serialisation;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public class WcData : PrototypeSystem
	{
		public static ILocFile _locFile;
		public WcData(uint uniqueId) : base(uniqueId)
		{
		}
		static WcData()
		{
			_locFile = Loc.GetFile("AI_WeaponControlBlock_Data");
		}

        /// <summary>
        /// Defaults to the maximum of 40 per second; the tooltip says 0 means only turret
        /// orientation is controlled.
        /// </summary>
        [LocalSliderScraped(0u, "###AI_WeaponControlBlock_Data.Attribute_MaximumFireRatePerSecond", "Maximum fire rate {0} per second", "The fire rate per second. Set to 0 to only control turret orientation", 0f, 40f, 1f, 40f, NoLimit = NoLimitMode.MinOnly)]
		public VarFloatClamp MaximumFireRate { get; set; } = new VarFloatClamp(40f, 0f, 40f, NoLimitMode.MinOnly);

		/// <summary>
		/// Defaults to the full span of 0 to 5000 m; TargetSelection enforces each end only when
		/// that end's flag is set.
		/// </summary>
		[LocalSliderScraped(1u, "###AI_WeaponControlBlock_Data.Attribute_RangeBracket", "Range bracket {0}m to {1}m", "The shortest and longest range to engage at.", 0f, 5000f, 1f, NoLimit = NoLimitMode.MinOnly)]
		public VarVector2PairClamp RangeBracket { get; set; } = new VarVector2PairClamp(new UnityEngine.Vector2(0, 5000), 10f, 0f, 5000f, NoLimitMode.MinOnly);

		/// <summary>
		/// Defaults to -500, which is the slider's lowest value.
		/// </summary>
		[LocalIntSliderScraped(3u, "###AI_WeaponControlBlock_Data.Attribute_Priority", "Priority {0}", "When a weapon is controlled by several LWCs or AMCC (for example, one for the turret and one for the weapon itself), then the LWC or AMCC with the higher priority will be used to aim, if they both have the same priority then the one placed last will be used to aim.", -500, 500, 1, 1)]
		public Var<int> Priority { get; set; } = new Var<int>(-500);
	}
}
