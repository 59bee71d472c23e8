/*
 * Fires on low health, but only after damage. It tracks the highest alive-block fraction seen and
 * compares against the threshold only once the current fraction falls below 90% of that peak.
 */
using System.Text;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
	public class MinHealthScuttlingRule : ScuttlingRule
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Scuttling_MinHealthScuttlingRule");

		/// <summary>
		/// Peak alive fraction across calls; starts at 0 and never decreases.
		/// </summary>
		private float _maxHealth;

		protected override float PointsToAdd
		{
			get
			{
				return 100000f;
			}
		}

		public MinHealthScuttlingRule(MainConstructScuttlling scuttlingModule, string ruleName) : base(scuttlingModule, ruleName)
		{
		}

		protected override bool CustomCheck(StringBuilder sb)
		{
			float fractionAliveBlocksIncludingSubConstructables = this._construct.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables();
			this._maxHealth = Mathf.Max(this._maxHealth, fractionAliveBlocksIncludingSubConstructables);
			if (fractionAliveBlocksIncludingSubConstructables < this._maxHealth * 0.9f)
			{
				// The threshold is a percentage: a fraction of 0.3 gives 30, which fires against a
				// threshold of 40.
				if (100f * fractionAliveBlocksIncludingSubConstructables < this._thresholdValue.Us)
				{
					sb.Append(_locFile.Get("String_LowHealth", "Low health. ", true));
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}
	}
}
