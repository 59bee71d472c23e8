/*
 * Holds the saved engagement filters for a local weapon controller as clamped slider values: an
 * altitude bracket, maximum speed, minimum size in blocks, maximum detection error, a signature
 * type and a detection signature bracket. Each property's scraped attribute supplies its
 * localisation key, label format, description and slider range. The property initialiser builds
 * the clamped value itself.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public class LwcData : PrototypeSystem
	{
		static LwcData()
		{
			LwcData._locFile = Localisation.Loc.GetFile("AI_LocalWeaponController_Data");
		}

		/// <summary>
		/// The pair type holds a minimum and a maximum together. For altitude, both the default
		/// pair and the slider span run from -50 to 2000 metres.
		/// </summary>
		[LocalSliderScraped(0u, "###AI_LocalWeaponController_Data.Attribute_AltitudeBracket", "Altitude bracket {0}m up to {1}m", "Min and max altitudes to engage.", -50f, 2000f, 1f, NoLimit = NoLimitMode.MoveEverythingAlongWithMinAndMaxLimits)]
		public VarVector2PairClamp AltitudeBracket { get; set; } = new VarVector2PairClamp(new Vector2(-50f, 2000f), 50f, -50f, 2000f, NoLimitMode.MoveEverythingAlongWithMinAndMaxLimits);

		[LocalSliderScraped(2u, "###AI_LocalWeaponController_Data.Attribute_MaximumSpeed", "Maximum speed to engage {0} m/s", "We will not engage targets above this speed", 0f, 200f, 1f, 200f, NoLimit = NoLimitMode.MoveMax)]
		public VarFloatClamp MaximumSpeedToEngage { get; set; } = new VarFloatClamp(200f, 0f, 200f, NoLimitMode.MoveMax);

		/// <summary>
		/// Unlike speed and detection error, which cap what is engaged, size sets a floor. Its
		/// slider starts at 1 block and steps by 10 up to 5000.
		/// </summary>
		[LocalSliderScraped(3u, "###AI_LocalWeaponController_Data.Attribute_EngageVehiclesAboveBlocks", "Engage vehicles above {0} blocks", "We will not engage targets below this size", 1f, 5000f, 10f, 5000f, NoLimit = NoLimitMode.MoveMin)]
		public VarFloatClamp MinimumSizeToEngage { get; set; } = new VarFloatClamp(1f, 1f, 5000f, NoLimitMode.MoveMin);

		[LocalSliderScraped(4u, "###AI_LocalWeaponController_Data.Attribute_MaximumDetectionError", "Engage vehicles below {0}m detection error", "We will not engage targets above this detection error", 10f, 200f, 1f, 20f, NoLimit = NoLimitMode.MoveMax)]
		public VarFloatClamp MaximumDetectionErrorToEngage { get; set; } = new VarFloatClamp(200f, 10f, 200f, NoLimitMode.MoveMax);

		/// <summary>
		/// SignatureType is a float slider stepping by 1 from -1 to 6, so it only takes whole
		/// values, each naming a detection type for the signature filter.
		/// </summary>
		[LocalSliderScraped(5u, "###AI_LocalWeaponController_Data.Attribute_SignatureType", "Signature type to filter on: {0}", "The detection type to use in the signature filter", -1f, 6f, 1f, -1f, NoLimit = NoLimitMode.MoveMin)]
		public VarFloatClamp SignatureType { get; set; } = new VarFloatClamp(-1f, -1f, 6f, NoLimitMode.MoveMax);

		/// <summary>
		/// The detection signature bracket defaults to its full slider span, 0 to 10000, so out of
		/// the box it passes every signature in that range.
		/// </summary>
		[LocalSliderScraped(6u, "###AI_LocalWeaponController_Data.Attribute_SignatureBracket", "Detection signature range {0}m up to {1}m", "Min and max detection signatures to engage", 0f, 10000f, 1f, NoLimit = NoLimitMode.MoveEverythingAlongWithMinAndMaxLimits)]
		public VarVector2PairClamp DetectionSignatureBracket { get; set; } = new VarVector2PairClamp(new Vector2(0f, 10000f), 0f, 0f, 10000f, NoLimitMode.MoveEverythingAlongWithMinAndMaxLimits);

		public LwcData(uint uniqueId) : base(uniqueId)
		{
		}

		/// <summary>
		/// Loaded by the static constructor above and shared by all instances.
		/// </summary>
		public static ILocFile _locFile = null;
	}
}
