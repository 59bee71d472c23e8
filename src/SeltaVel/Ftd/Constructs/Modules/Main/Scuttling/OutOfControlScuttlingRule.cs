/*
 * Asks the AI node set whether the construct is out of control and for how long. Past the
 * threshold it fires with an ejecting message; before that it only writes a warning.
 */
using System.Text;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
	public class OutOfControlScuttlingRule : ScuttlingRule
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Scuttling_OutOfControlScuttlingRule");

		protected override float PointsToAdd
		{
			get
			{
				// Overrides the inherited points value with 5.
				return 5f;
			}
		}

		public OutOfControlScuttlingRule(MainConstructScuttlling scuttlingModule, string ruleName) : base(scuttlingModule, ruleName)
		{
		}

		protected override bool CustomCheck(StringBuilder sb)
		{
			bool result;
			float maxTime;
			// maxTime is compared with the threshold. Below it, only a warning is written and the rule
			// does not fire.
			result = this._construct.NodeSets.AiNodes.OutOfControl(out maxTime);
			if (result)
			{
				// Strictly greater: with a threshold of 10, a time of exactly 10 still only warns.
				if (maxTime > this._thresholdValue.Us)
				{
					sb.Append(_locFile.Get("String_LostControl", "Lost control. Ejecting!", true));
					return true;
				}
				sb.Append(_locFile.Get("String_OutOfControl", "Going out of control!", true));
				return false;
			}
			return false;
		}
	}
}
