/*
 * Fires when the construct's maximum power, not its current power, falls strictly below the
 * threshold, appending a localised low-power reason.
 */
using System.Text;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
	public class MinPowerStorageScuttlingRule : ScuttlingRule
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Scuttling_MinPowerStorageScuttlingRule");

		protected override float PointsToAdd
		{
			get
			{
				return 1f;
			}
		}

		public MinPowerStorageScuttlingRule(MainConstructScuttlling scuttlingModule, string ruleName) : base(scuttlingModule, ruleName)
		{
		}

		protected override bool CustomCheck(StringBuilder sb)
		{
			if (this._construct.PowerUsageCreationAndFuel.MaxPower < this._thresholdValue.Us)
			{
				// Same text key as the current-power rule, so the two reasons read alike.
				sb.Append(_locFile.Get("String_LowPower", "Low power. ", true));
				return true;
			}
			return false;
		}
	}
}
