/*
 * Fires when at least one live hostile construct exists yet none counts as in range. It scans the
 * global construct list, skips null, scrapping, destroyed and same-team entries, and stops at the
 * first enemy in range.
 */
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

		protected override bool CustomCheck(StringBuilder sb)
		{
			bool enemyInRange = false;
			bool enemyExists = false;
			bool isAdventure = InstanceSpecification.i.Header.IsAdventure;
			Vector3 velocity = this._construct.Velocity;
			Vector3 centreOfMass = this._construct.CentreOfMass;
			foreach (MainConstruct enemy in StaticConstructablesManager.constructables)
			{
				if (enemy == null || enemy.IsScrapping || enemy.Destroyed || enemy.GetTeam() == this._construct.GetTeam())
				{
					continue;
				}
				enemyExists = true;
				Vector3 enemyCentreOfMass = enemy.CentreOfMass;
				float distance = HorizontalDistance(centreOfMass, enemyCentreOfMass);
				if (isAdventure)
				{
					// In adventure mode the distance is divided by 3, so a threshold of 1000
					// admits enemies up to 3000 away.
					distance /= 3f;
				}
				if (distance < this._thresholdValue.Us)
				{
					enemyInRange = true;
					break;
				}
				Vector3 towardEnemy = (enemyCentreOfMass - centreOfMass).normalized;
				// A farther enemy still counts unless the construct's velocity along the line to
				// it is -5 or lower, meaning it is moving away.
				if (Vector3.Dot(velocity, towardEnemy) > -5f)
				{
					enemyInRange = true;
					break;
				}
			}
			if (enemyExists && !enemyInRange)
			{
				sb.Append(_locFile.Get("String_OfRange", "Out of range. ", true));
				return true;
			}
			return false;
		}
	}
}
