/*
 * Rule check that fires when the construct's safe altitude drops below the threshold, writing a
 * localised reason into the caller's builder.
 */
using System.Text;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
	public class MinAltitudeScuttlingRule : ScuttlingRule
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Scuttling_MinAltitudeScuttlingRule");

		public MinAltitudeScuttlingRule(MainConstructScuttlling scuttlingModule, string ruleName) : base(scuttlingModule, ruleName)
		{
		}

		protected override bool CustomCheck(StringBuilder sb)
		{
			// Strictly less: an altitude equal to the threshold does not fire.
			if (this._construct.SafeAltitude < this._thresholdValue.Us)
			{
				sb.Append(_locFile.Get("String_TooLow", "Too low. ", true));
				return true;
			}
			return false;
		}
	}
}
