using System.Text;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
	public class MaxDistanceScuttlingRule : ScuttlingRule
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Scuttling_MaxDistanceScuttlingRule");

		public MaxDistanceScuttlingRule(MainConstructScuttlling scuttlingModule, string ruleName) : base(scuttlingModule, ruleName)
		{
		}

		/// <summary>
		/// Fires only when enemies exist and, for every one of them, the vehicle is beyond range
		/// and moving away.
		/// </summary>
		protected override bool CustomCheck(StringBuilder sb)
		{
			bool flag = false;
			bool flag2 = false;
			bool isAdventure = InstanceSpecification.i.Header.IsAdventure;
			Vector3 velocity = this._construct.Velocity;
			Vector3 centreOfMass = this._construct.CentreOfMass;
			foreach (MainConstruct mainConstruct in StaticConstructablesManager.constructables)
			{
				if (mainConstruct == null || mainConstruct.IsScrapping || mainConstruct.Destroyed || mainConstruct.GetTeam() == this._construct.GetTeam())
				{
					continue;
				}
				flag2 = true;
				Vector3 centreOfMass2 = mainConstruct.CentreOfMass;
				float num = HorizontalDistance(centreOfMass, centreOfMass2);
				if (isAdventure)
				{
					// In adventure mode distances count as a third, so the range is three times
					// larger.
					num /= 3f;
				}
				if (num < this._thresholdValue.Us)
				{
					flag = true;
					break;
				}
				Vector3 normalized = (centreOfMass2 - centreOfMass).normalized;
				// Closing speed toward the enemy, or moving away slower than 5, still counts as in
				// range.
				if (Vector3.Dot(velocity, normalized) > -5f)
				{
					flag = true;
					break;
				}
			}
			if (flag2 && !flag)
			{
				sb.Append(_locFile.Get("String_OfRange", "Out of range. ", true));
				return true;
			}
			return false;
		}
	}
}
