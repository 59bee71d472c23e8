/*
 * Once a second, on any machine that isn't a network client, moves resources from world resource
 * dumps into nearby forces. The singleton is created on first access to Instance, and its
 * constructor subscribes the pickup pass to the once-per-second event, so no pickups run until
 * something reads Instance. For each dump the pass picks the closest eligible force and checks
 * horizontal range. It then takes as much as the force's headroom allows, scaled by the enemy drop
 * rate, syncs the new dump levels, removes nearly empty dumps and credits the force.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

namespace SeltaVel.Ftd.Rz.Transfer
{
	public class DumpPickupManager
	{
		public static ILocFile _locFile;

		private static DumpPickupManager _instance;

		public static DumpPickupManager Instance
		{
			get
			{
				return DumpPickupManager._instance ?? (DumpPickupManager._instance = new DumpPickupManager());
			}
		}

		static DumpPickupManager()
		{
			DumpPickupManager._instance = null;
			DumpPickupManager._locFile = Loc.GetFile("Resources_Transfer_DumpPickupManager");
		}

		private DumpPickupManager()
		{
			GameEvents.Once_Second.RegWithEvent(new Action<ITimeStep>(this.PickupDumpedResources));
		}

		private void PickupDumpedResources(ITimeStep dt)
		{
			if (Net.IsClient)
			{
				return;
			}
			int dumpCount = InstanceSpecification.i.ResourceZones.DumpCount;
			for (int i = 0; i < dumpCount; i++)
			{
				WorldResourceDump item = InstanceSpecification.i.ResourceZones.Dumps[i];
				Vector3d worldPosition = item.WorldPosition;
				Force force = null;
				// Only the single closest force that passes the filter is tried for each dump; if
				// that force is out of range, no other force gets this dump on this tick, even a
				// farther one in range.
				force = ForceManager.Instance.GetClosestForceToThisUniversePoint(worldPosition, (Force t) => t.State != enumForceState.Blueprint && t.ZENLELIX.DumpPickupOnOff && !t.IsBeingScrapped && t.Data.HasRoomForOneOrMoreResources(item));
				if (force != null)
				{
					Vector3d horizontalOffset = force.GetUniversalPositionOfForce(false) - worldPosition;
					// Zeroing y measures range in the horizontal plane, so a force's height above
					// or below the dump doesn't count toward the distance.
					horizontalOffset.y = 0;
					if (horizontalOffset.magnitude < CampaignConstants.DumpPickupDistance)
					{
						IResourceStore resourceStore = force.GetResourceStore();
						float enemyBlockDestroyedResourceDrop = InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDrop;
						// The floor of 0.0001 keeps the headroom division below from dividing by
						// zero or by a negative rate.
						enemyBlockDestroyedResourceDrop = Mathf.Max(enemyBlockDestroyedResourceDrop, 0.0001f);
						if (item.TeamId == force.FactionId)
						{
							enemyBlockDestroyedResourceDrop = 1f;
						}
						// Headroom is divided by the rate, so a low rate lets more be taken from
						// the dump: with rate 0.5, headroom 100 and 300 material in the dump, 200
						// is taken and 100 is left.
						float materialTaken = Mathf.Min(item.iMaterial.fQuantity, resourceStore.iMaterial.HeadRoom / enemyBlockDestroyedResourceDrop);
						float energyTaken = Mathf.Min(item.iEnergy.fQuantity, resourceStore.iEnergy.HeadRoom / enemyBlockDestroyedResourceDrop);
						if (materialTaken > 0f || energyTaken > 0f)
						{
							item.iMaterial.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(materialTaken);
							item.iEnergy.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(energyTaken);
							if (item.IsEmpty(0.25f))
							{
								InstanceSpecification.i.ResourceZones.Dumps.RemoveAt(i);
								// Stepping i and dumpCount back after RemoveAt keeps the next
								// dump, which now sits at index i, from being skipped, and stops
								// the loop from running past the shortened list.
								i--;
								dumpCount--;
								ResourceDumpSync.DumpLevelsChanged(item.WorldPosition, item.Id, 0f, 0f);
							}
							else
							{
								ResourceDumpSync.DumpLevelsChanged(item.WorldPosition, item.Id, item.iMaterial.fQuantity, item.iEnergy.fQuantity);
							}
							resourceStore.GiveResourceAndExp(materialTaken, energyTaken, item.TeamId, item.WorldPosition);
							if (force.IsInPlay)
							{
								force.C.EventsRestricted.MaterialDumpFound.Happened(materialTaken);
							}
							if (force.FactionId == GAME_STATE.MyTeam)
							{
								int id = force.Id.Id * 112;
								if (item.TeamId != GAME_STATE.MyTeam)
								{
									float enemyDropRate = InstanceSpecification.i.Header.CommonSettings.EnemyBlockDestroyedResourceDrop;
									InfoStore.Add(id, DumpPickupManager._locFile.Format("Info_SalvagedMaterial", "{0} salvaged {1} material from enemy ships!", new object[] { force.Name, Mathf.Round(materialTaken * enemyDropRate) }));
								}
								else
								{
									float ownDropRate = 1f;
									InfoStore.Add(id, DumpPickupManager._locFile.Format("Info_OurShips", "{0} reclaimed {1} from our ships!", new object[] { force.Name, Mathf.Round(materialTaken * ownDropRate) }));
								}
							}
						}
					}
				}
			}
		}
	}
}
