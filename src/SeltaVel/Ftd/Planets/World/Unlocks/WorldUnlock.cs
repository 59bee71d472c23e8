using SeltaVel.Core.Id;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Factions;
using Object = UnityEngine.Object;


namespace SeltaVel.Ftd.Planets.World.Unlocks
{
	/// <summary>
	/// A single unlock.  Holds the details on how the unlock is checked and on where the descriptions for the unlock states are.
	/// Then has the list of things to actually unlock
	/// </summary>
	public class WorldUnlock
	{
		/// <summary>
		/// The name of the unlock
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The description to use when the check fails
		/// </summary>
		public string PreCompletionDescription { get; set; }

		/// <summary>
		/// The description to use when the check succeeds
		/// </summary>
		public string PostCompletionDescription { get; set; }

		/// <summary>
		/// A little note about when the check is meant to happen
		/// </summary>
		public string UnlockNotes { get; set; }

		/// <summary>
		/// The type of check to make.  Restricted to types with associated code to determine them
		/// in the <see cref="CheckDescriber"/> class.  Defaults to check permanently locked.  Those checks
		/// will never succeed.
		/// </summary>
		public UnlockCheckType CheckType { get; set; }

		/// <summary>
		/// What argument does the system need. Just an int. Not sure why the float.
		/// </summary>
		public float FirstArgument { get; set; }

		/// <summary>
		/// What ObjectId does the system need
		/// </summary>
		public ObjectId FirstObjectId { get; set; }

		/// <summary>
		/// The actual unlocks to pass on to the player
		/// </summary>
		public List<UnlockTarget> Targets { get; set; }

		/// <summary>
		/// The last check made against this unlock
		/// </summary>
		[JsonIgnore]
		private CheckResult LastCheck { get; set; }

		/// <summary>
		/// Constructor with some defaults
		/// </summary>
		public WorldUnlock()
		{
			Name = "New unlock";
			PreCompletionDescription = "Pre completion description";
			PostCompletionDescription = "Post completion description";
			UnlockNotes = "Notes on what is unlocked";
			Targets = new List<UnlockTarget>();
		}

		/// <summary>
		/// Used by the editor
		/// </summary>
		public WorldUnlock Copy()
		{
			return new WorldUnlock
			{
				Name = this.Name,
				PreCompletionDescription = this.PreCompletionDescription,
				PostCompletionDescription = this.PostCompletionDescription,
				UnlockNotes = this.UnlockNotes,
				CheckType = this.CheckType,
				FirstArgument = this.FirstArgument,
				FirstObjectId = this.FirstObjectId.Copy(),
				Targets = new List<UnlockTarget>(this.Targets.Select(t => t.Copy())),
			};
		}

		/// <summary>
		/// Adds a new unlock target to the list
		/// </summary>
		public UnlockTarget AddTarget(UnlockTarget newT)
		{
			Targets.Add(newT);
			return newT;
		}

		/// <summary>
		/// Checks the unlock passes.  If the time taken since the last check is too short it will 
		/// return the earlier result.
		/// </summary>
		public CheckResult Check(float time = 5f)
		{
			// A cached result is reused until more than time seconds of game time have passed.
			// Because CheckResult records Time.time, the interval follows game time, not real
			// time.
			if (this.LastCheck == null || (double)this.LastCheck.TimeSinceCheck > (double)time)
			{
				CheckResult checkResult = null;
				switch (this.CheckType)
				{
					case UnlockCheckType.PermanentlyLocked:
						checkResult = CheckDescriber.PermanentlyLocked();
						break;
					case UnlockCheckType.MissionCompletion:
						// The float argument is truncated to an int, so 2.9 checks mission 2.
						checkResult = CheckDescriber.MissionComplete(this.FirstObjectId, (int)this.FirstArgument);
						break;
					case UnlockCheckType.ExperienceLevel:
						checkResult = CheckDescriber.PlayerLevel((int)this.FirstArgument);
						break;
					default:
						checkResult = CheckDescriber.PermanentlyLocked();
						break;
				}
				// The result always carries the unlock's name and notes, and the description is
				// chosen by whether the check passed.
				if (checkResult.status)
					checkResult.AddDescription(Name, PostCompletionDescription, UnlockNotes);
				else
					checkResult.AddDescription(Name, PreCompletionDescription, UnlockNotes);
				this.LastCheck = checkResult;
			}
			return this.LastCheck;
		}
	}

	/// <summary>
	/// Stores the result of an unlock check
	/// </summary>
	public class CheckResult
	{
		public bool status;

		public string complianceStatement;

		public string name;

		public string description;

		public string unlockNotes;

		/// <summary>
		/// A value of -1 marks a result that has not been time-stamped. The constructor always
		/// overwrites it.
		/// </summary>
		public float timeChecked = -1f;

		public CheckResult(bool status, string complianceStatement)
		{
			this.status = status;
			this.complianceStatement = complianceStatement;
			this.timeChecked = UnityEngine.Time.time;
		}

		public void AddDescription(string name, string description, string unlockNotes)
		{
			this.name = name;
			this.description = description;
			this.unlockNotes = unlockNotes;
		}

		public float TimeSinceCheck
		{
			get
			{
				return UnityEngine.Time.time - this.timeChecked;
			}
		}
	}

	/// <summary>
	/// Describes the check in terms of results.
	/// </summary>
	internal class CheckDescriber
	{
		public static ILocFile _locFile;

		static CheckDescriber()
		{
			_locFile = Loc.GetFile("Planets_World_CheckDescriber");
		}

		/// <summary>
		/// This one can never be unlocked.
		/// </summary>
		public static CheckResult PermanentlyLocked()
		{
			return new CheckResult(false, _locFile.Get("String_ThisIsPermanentlyLocked", "This is permanently locked", true));
		}

		/// <summary>
		/// Has the player completed a mission in a specific faction
		/// </summary>
		public static CheckResult MissionComplete(ObjectId faction, int mission)
		{
			bool val = false;
			// The mission is found by faction and index, and the first match wins. When no
			// instance or no persistence record exists, the check reports the mission as not
			// completed.
			InstanceSpecification instanceSpecification = Planet.i.GetInstancesByType(Instances.Headers.InstanceType.Mission).Instances.FirstOrDefault(t => t.Header.MissionHeader.FactionId == faction && t.Header.MissionHeader.MissionIndex == mission);
			if (instanceSpecification != null)
			{
				Instances.InstancePersistentSetups.InstancePersistence persistenceStorage = Planet.i.InstancePersistenceStorage.GetPeristentInfo(instanceSpecification.Header.Id, Instances.Headers.InstanceType.Mission);
				if (persistenceStorage != null)
				{
					val = persistenceStorage.PriorPerformance.Completed;
				}
			}
			string complianceStatement;
			if (val)
			{
				complianceStatement = _locFile.Format("String_CompletedMission", "You have completed {0} mission {1}", FactionSpecifications.i.GetName(faction), mission);
			}
			else
			{
				complianceStatement = _locFile.Format("String_CompleteMission", "Complete {0} mission {1}", FactionSpecifications.i.GetName(faction), mission);
			}
			return new CheckResult(val, complianceStatement);
		}

		/// <summary>
		/// Has the player reached a cretain level of experience.
		/// </summary>
		public static CheckResult PlayerLevel(int levelRequired)
		{
			var status = false;
			var desc = _locFile.Format("String_NeedToReach", "You need to reached experience level {0} to unlock", levelRequired);
			// The status is set to true unconditionally, so this check currently always passes
			// whatever the level argument is.
			status = true;
			desc = _locFile.Format("String_ReachedLevel", "You have reached level {0}", levelRequired);
			return new CheckResult(status, desc);
		}
	}
}
