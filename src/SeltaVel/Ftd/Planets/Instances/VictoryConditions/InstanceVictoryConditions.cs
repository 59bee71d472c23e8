/*
 * Holds an instance's victory conditions in three lists and decides which one, if any, has been
 * met. A group condition is met only when every partial condition pointing at it through
 * GroupConditionId passes, while full conditions stand alone. AssessConditions checks groups
 * before full conditions and returns the header of the first one met. The Add methods set default
 * texts and register items, DeepCopy duplicates all three lists, and PatchConditions repairs links
 * in each condition's settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions
{
	[Serializable]
	public class InstanceVictoryConditions
	{
		public static ILocFile _locFile = Loc.GetFile("VictoryConditions_InstanceVictoryConditions");
		
		public InstanceVictoryConditions()
		{
			GroupConditions = new List<GroupCondition>();
			PartialConditions = new List<PartialCondition>();
			FullConditions = new List<FullCondition>();
		}

		public List<GroupCondition> GroupConditions { get; set; }
		public List<PartialCondition> PartialConditions { get; set; }
		public List<FullCondition> FullConditions { get; set; }

		/// <summary>
		/// Returns null when nothing is met. Both loops run in list order, so when several
		/// conditions pass at once the earliest group decides, or failing that the earliest full
		/// condition.
		/// </summary>
		public ConditionHeader AssessConditions()
		{
			// take each group on its own. If all conditions are met then we can return a claim!
			foreach (var group in GroupConditions)
			{
				var success = true;
				// A group with no partial conditions never wins, because anyConditions stays
				// false.
				var anyConditions = false;

				foreach (var condition in PartialConditions.Where(t => t.GroupConditionId == group.Id))
				{
					anyConditions = true;
					// The && short-circuits, so once one partial fails the rest of that group are
					// not assessed. For example, with partials met, unmet and met, only the first
					// two are evaluated.
					success = success && ConditionAssesser.AssessCondition(
						condition.Settings,
						InstanceSpecification.i, 
						AssessmentType.ActiveInstance).GetStatus().ConditionMet;
				}

				if (success && anyConditions)
				{
					return group.Header;
				}
			}

			//no group condition set has been met so let's look at singular conditions
			foreach (var condition in FullConditions)
			{
				if (ConditionAssesser.AssessCondition(
					condition.Settings,
					InstanceSpecification.i,
					AssessmentType.ActiveInstance).GetStatus().ConditionMet)
				{
					return condition.Header;
				}
			}

			return null;
		}

		public GroupCondition AddGroupCondition(GroupCondition newGroupCondition)
		{
			// New group and full conditions get placeholder English texts before they are added.
			newGroupCondition.Header.OneLiner.ScrapableEnglish = _locFile.Get("String_NewGroupCondition","New group condition",true);
			newGroupCondition.Header.Summary.ScrapableEnglish = _locFile.Get("String_SummaryOfCondition","Summary of condition",true);
			newGroupCondition.Header.PassFailDescription.ScrapableEnglish = _locFile.Get("String_ConditionIsMet","Message displayed when the condition is met and victory / failure screen is presented.",true);
			
			GroupConditions.Add(newGroupCondition);
			// A fresh Id is assigned after the group is added, replacing any Id the caller set.
			newGroupCondition.InsertIntoSpecification(new ObjectId(true));
			return newGroupCondition;
		}

		public PartialCondition AddPartialCondition(PartialCondition newPartialCondition)
		{
			// No Id or group link is set here. The partial keeps the Id from its constructor and
			// whatever GroupConditionId the caller gave it.
			PartialConditions.Add(newPartialCondition);
			return newPartialCondition;
		}

		public FullCondition AddFullCondition(FullCondition newFullCondition)
		{
			newFullCondition.Header.OneLiner.ScrapableEnglish = _locFile.Get("String_NewFullCondition","New full condition",true);
			newFullCondition.Header.Summary.ScrapableEnglish = _locFile.Get("String_SummaryOfCondition","Summary of condition",true);
			newFullCondition.Header.PassFailDescription.ScrapableEnglish = _locFile.Get("String_ConditionIsMet","Message displayed when the condition is met and victory / failure screen is presented.",true);
			
			FullConditions.Add(newFullCondition);
			return newFullCondition;
		}

		public GroupCondition GetGroupCondition(ObjectId id)
		{
			// Returns null if no group has a matching Id.
			return GroupConditions.FirstOrDefault(t => t.Id == id);
		}

		public PartialCondition GetPartialCondition(ObjectId id)
		{
			return PartialConditions.FirstOrDefault(t => t.Id == id);
		}

		public InstanceVictoryConditions DeepCopy()
		{
			var copy = new InstanceVictoryConditions();
			// Copies keep their Ids, so the GroupConditionId links in the copied partials still
			// match the copied groups.
			GroupConditions.ForEach(t => copy.GroupConditions.Add(t.DeepCopy()));
			FullConditions.ForEach(t => copy.FullConditions.Add(t.DeepCopy()));
			PartialConditions.ForEach(t => copy.PartialConditions.Add(t.DeepCopy()));
			return copy;
		}

		public void PatchConditions(InstanceSpecification instanceSpecification)
		{
			foreach (var t in this.FullConditions)
			{
				// Each patch is wrapped on its own, so an exception in one condition is logged and
				// the remaining conditions are still patched.
				try
				{
					t.Settings.PatchCondition(instanceSpecification);
				}
				catch (Exception e)
				{
					Core.Logger.AdvLogger.LogException("Error caught whilst trying to patch a full condition",  e);
				}
			}

			foreach (var t in this.PartialConditions)
			{
				try
				{
					t.Settings.PatchCondition(instanceSpecification);
				}
				catch (Exception e)
				{
					Core.Logger.AdvLogger.LogException("Error caught whilst trying to patch a partial condition", e);
				}
			}
		}
	}
}
