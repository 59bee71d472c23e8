/*
 * Validates one InstanceFaction and gathers every problem it finds into an ErrorReturnHolder. Each
 * problem carries a localised description and a Fix delegate that captures the faction and, where
 * relevant, the spawn point. The list is changed only when a caller runs that delegate, not while
 * the checks enumerate. Spawn-point checks look up forces and fleets across every faction of
 * InstanceSpecification.i, so their result depends on the global instance as well as on the
 * faction passed in.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Faults;
using SeltaVel.Ftd.Avatar;

namespace SeltaVel.Ftd.Planets.Instances.Factions
{
	public static class InstanceFactionChecker
	{
		public static ILocFile _locFile = Loc.GetFile( "Factions_InstanceFactionChecker" );

		/// <summary>
		/// Runs the force spawn-point check, then the non-player spawn check, then
		/// WorldStateFleetChecker on each fleet of the faction. Everything is merged into one
		/// holder, so an empty holder means all checks passed.
		/// </summary>
		public static ErrorReturnHolder Check(InstanceFaction f)
		{
			ErrorReturnHolder errorReturnHolder = new ErrorReturnHolder();
			InstanceFactionChecker.CheckForceSpawnsHaveForceAssignedAndSpawnAtTimeZero( errorReturnHolder, f );
			InstanceFactionChecker.CheckNoSpawnsForNonPlayerFaction( errorReturnHolder, f );
			foreach (WorldStateFleet CheckFleet in f.Fleets.Fleets)
			{
				errorReturnHolder.Combine( WorldStateFleetChecker.Check( CheckFleet ) );
			}
			return errorReturnHolder;
		}

		/// <summary>
		/// Any controller other than FactionController.None is treated as non-player here. One
		/// error covers all of its spawn points, whatever their count, and its fix clears the whole
		/// list.
		/// </summary>
		public static void CheckNoSpawnsForNonPlayerFaction(ErrorReturnHolder e, InstanceFaction f)
		{
			if (f.eController != FactionController.None)
			{
				bool hasSpawnPoints = f.Players.SpawnPointCount > 0;
				if (hasSpawnPoints)
				{
					e.AddError(new ErrorReturn
					{
						Description = InstanceFactionChecker._locFile.Format( "Error_NonPlayerFactionHas", "A non player faction has a spawn point. Non player factions do not need spawn points.", new object[0] ),
						Fix = delegate { f.Players.SpawnPoints.Clear(); },
						FixDescription = InstanceFactionChecker._locFile.Get( "Error_NonPlayerFactionHas_Desc", "Remove all the spawn points for this non player faction (permanent).", true )
					} );
				}
			}
		}

		/// <summary>
		/// Only spawn points whose reference frame is Force are examined. A spawn point is reported
		/// when no force in any faction has its ForceId. It is also reported when the force's fleet
		/// exists and its SpawnTime is not exactly zero. If the force is found but its fleet is
		/// not, nothing is reported. Both reports offer a fix that removes just that spawn point.
		/// </summary>
		private static void CheckForceSpawnsHaveForceAssignedAndSpawnAtTimeZero(ErrorReturnHolder e, InstanceFaction f)
		{
			try
			{
				// Both collections are fetched once, before the loop. AllForces returns a view
				// over a buffer that it clears and refills on every call.
				var forces = InstanceSpecification.i.Factions.AllForces();
				var fleets = InstanceSpecification.i.Factions.AllFleets();
				using (var enumerator = f.Players.SpawnPoints.GetEnumerator())
				while (enumerator.MoveNext())
				{
					InstanceSpawnPoint spawn = enumerator.Current;
					if (spawn.ReferenceFrame == SpawnPointReference.Force)
					{
						var matchingForce = forces.FirstOrDefault(t => t.Id == spawn.ForceId);
						if (matchingForce == null)
						{
							ErrorReturnHolder errorReturnHolder = e;
							ErrorReturn errorReturn = new ErrorReturn();
							errorReturn.Description = InstanceFactionChecker._locFile.Format( "Error_NoValidForceAssigned", "A spawn point (Id: {0}) (Name: {1}) has reference frame FORCE but no valid force assigned. The automatic fix is to remove the spawn point but you can easily fix the problem yourself by assigning a valid force.", new object[]
							{
								spawn.Id,
								spawn.Name
							} );
							errorReturn.Fix = delegate
							{
								f.Players.SpawnPoints.Remove( spawn );
							};
							errorReturn.FixDescription = InstanceFactionChecker._locFile.Get( "Error_NoValidForceAssigned_Desc", "Remove the spawn point entirely.", true );
							errorReturnHolder.AddError( errorReturn );
						}
						else
						{
							// The fleet is matched by the force's FleetId across all factions. For
							// example, a force in a fleet with SpawnTime 30 produces the
							// late-spawn error, while SpawnTime 0 produces none.
							var fleet = fleets.FirstOrDefault(t => t.Id == matchingForce.FleetId);
							if (fleet != null)
							{
								if (fleet.SpawnTime != 0f)
								{
									ErrorReturnHolder errorReturnHolder = e;
									ErrorReturn errorReturn = new ErrorReturn();
									errorReturn.Description = InstanceFactionChecker._locFile.Format( "Error_LateSpawnPoint", "There is a spawn point ({0}) that points to a force ({1}) that spawns after the start of the game (in fleet {2}). This is not allowed. The automatic fix is to remove the spawn point entirely but you can fix it yourself by pointing to another force or spawning the force's fleet at time 0. ", new object[]
							{
								spawn.Name,
								matchingForce.Name,
								fleet.Name
							} );
							errorReturn.Fix = delegate
							{
								f.Players.SpawnPoints.Remove( spawn );
							};
							errorReturn.FixDescription = InstanceFactionChecker._locFile.Get( "Error_LateSpawnPoint_Desc", "Remove the spawn point entirely.", true );
							errorReturnHolder.AddError( errorReturn );
							}
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				// Any exception inside the check becomes a single error instead of propagating, so
				// Check still returns a holder. Its fix sends the exception message and stack
				// trace through EmailDeveloper.
				e.AddError( new ErrorReturn
				{
					Description = InstanceFactionChecker._locFile.Get( "Error_Exception", "An exception was thrown whilst checking an InstanceFactionChecker in the function CheckForceSpawnsHaveForceAssignedAndSpawnAtTimeZero. Please inform the developer by clicking fix", true ),
					Fix = ( () => EmailDeveloper.SendEmail( "InstanceFactionChecker.CheckForceSpawnsHaveForceAssignedAndSpawnAtTimeZero", "Exception caught: " + exception.Message + exception.StackTrace, null ) ),
					FixDescription = InstanceFactionChecker._locFile.Get( "Error_Exception_Desc", "Automatically email the developer (from an FtD mailbox) a report this exception. Just click here.", true )
				} );
			}
		}

	}
}
