/*
 * Fires when the construct's current power reading falls strictly below the threshold, appending a
 * localised low-power reason to the caller's builder.
 */
using System.Text;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
	public class MinPowerQuantityScuttlingRule : ScuttlingRule
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Scuttling_MinPowerQuantityScuttlingRule");

		protected override float PointsToAdd
		{
			get
			{
				// Overrides the inherited points value with 1, the same as the material and
				// power-storage rules.
				return 1f;
			}
		}

		public MinPowerQuantityScuttlingRule(MainConstructScuttlling scuttlingModule, string ruleName) : base(scuttlingModule, ruleName)
		{
		}

		protected override bool CustomCheck(StringBuilder sb)
		{
			if (this._construct.PowerUsageCreationAndFuel.Power < this._thresholdValue.Us)
			{
				sb.Append(_locFile.Get("String_LowPower", "Low power. ", true));
				return true;
			}
			return false;
		}
	}
}
