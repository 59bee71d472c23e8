/*
 * Scraps a construct. StartScrap refuses a second scrap, reports the defeat, tells clients from
 * the server, and runs the Scrap coroutine either across frames in game or to completion at once
 * outside it. Scrap records the vehicle's value, position and owner, marks it as scrapping, scraps
 * subconstructs depth first and then every alive block, and zeroes mass and motion. Finally it
 * kills, destroys or turns the vehicle into a dead blueprint, leaving a material dump if asked.
 */
using System;
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using System.Collections;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scrapping
{
	[ConstructModule(typeof(IScrapping), typeof(IScrappingRestricted))]
	public class MainConstructScrapping : MainConstructModule, IScrapping
	{
		public MainConstructScrapping(MainConstruct C) : base(C)
		{
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
		}

		public void StartScrap(enumScrapType scrapType, enumDumpType dumpType)
		{
			if (_construct.State == enumConstructableState.scrapping)
			{
				AdvLogger.LogInfo("Already scrapping- but been asked to scrap again. Request ignored.", LogOptions.DoNotLogToServer);
				return;
			}
			new GameEvents().__UnitDefeated(_construct.GetForce());
			if (SeltaVel.Core.Net.IsServer)
			{
				_construct.MainMultiplayer.RPCRequest_StartScrap(scrapType);
			}
			if (Constants.Get.IsInGame)
			{
				CoroutineLaunch.StartThisCoroutine(Scrap(scrapType, dumpType));
			}
			else
			{
				// Outside play the iterator is drained in place, so the whole scrap finishes
				// before StartScrap returns.
				IEnumerator coroutine = Scrap(scrapType, dumpType);
				while (coroutine.MoveNext())
				{
				}
			}
		}

		/// <summary>
		/// Checked after each yield. If the module is no longer active, or the construct is gone or
		/// destroyed, the scrap stops there.
		/// </summary>
		private bool OK => Active && _construct != null && !_construct.Destroyed;

		/// <summary>
		/// Value, position and owner are read before any block is scrapped. The alive-only cost
		/// would be empty afterwards, and the dump still needs them after the construct is
		/// destroyed.
		/// </summary>
		private IEnumerator Scrap(enumScrapType scrapType, enumDumpType dumpType)
		{
			//Local copy of the vehicles name
			string nameCache = _construct.GetName();
			//Log the start of the scrap
			AdvLogger.LogEvent("Started the scrap of " + nameCache + ".", LogOptions.LocalOnly);
			//Resize the Dead List ready for the removal of blocks
			_construct.AllBasicsRestricted.Dead.Resize(_construct.AllBasicsRestricted.AliveAndDead.Count);
			//Tell the colliders that scrapping has begun
			_construct.Colliders.ScrappingBegins();
			//Get resources cost of vehicle. Including contents
			ResourcePacket valueOfVehicle = _construct.MainBasicsRestricted.GetResourceCost(ValueQueryType.IncludeContents | ValueQueryType.AliveOnly | ValueQueryType.IncludeSubObjects | ValueQueryType.IncludeDrones);
			//Get the position of the vehicle
			SeltaVel.Core.Types.Vector3d worldPositionOfVehicle = _construct.GameObject.GlobalPosition.GetCoord().UniversalPosition;
			//Get the ownership from the vehicle
			ObjectId ownerOfVehicle = _construct.GetTeam();
			//Set vehicle state as scrapping
			_construct.State = enumConstructableState.scrapping;
			//Stop others from repairing the vehicle
			_construct.RepairsRestricted.AmIAllowingOthersToRepairMe = false;
			//Start to scrap any subconstructs that the vehicle has
			foreach (SubConstruct subConstruct in _construct.AllBasics.SubConstructList)
			{
				try
				{
					//Scrap the subconstruct
					if (subConstruct.Exists)
					{
						ScrapSubConstructable(subConstruct);
					}
				}
				catch (Exception ex)
				{
					AdvLogger.LogException("Caught error during scrap of subconstruct", ex, LogOptions.LogToServer | LogOptions.LocalOnly | LogOptions.DoNotLogToServer);
				}
				// Yields one frame per subconstruct; each subconstruct's whole nested tree is
				// scrapped within that frame.
				yield return null;
				if (!OK)
				{
					yield break;
				}
			}
			int count = 0;
			if (_construct.AllBasicsRestricted.AliveAndDead.Count > 0)
			{
				// Iterates a copy, so changes to the live list while blocks are scrapped do not
				// disturb the loop.
				var Bs = _construct.AllBasicsRestricted.AliveAndDead.GetDeepCopyOfList();
				for (var ii = 0; ii < Bs.Count; ii++)
				{
					if (Bs[ii] != null)
					{
						if (Bs[ii].IsAlive)
						{
							try
							{
								Bs[ii].ScrapBlock();
								count++;
							}
							catch (Exception ex)
							{
								AdvLogger.LogException("Error scrapping a block on main hull", ex, LogOptions.LogToServer | LogOptions.LocalOnly | LogOptions.DoNotLogToServer);
							}
							// Yields when the running count is a multiple of five, so in game the
							// hull is scrapped about five blocks per frame.
							if (count % 5 == 0)
							{
								yield return null;
								if (!OK)
								{
									yield break;
								}
							}
						}
					}
				}
			}
			try
			{
				_construct.PartPhysics.Mass.SetMassToZero();
				//If the construct has a damage module, stop damage calcs
				if (_construct.Damage != null)
				{
					_construct.Damage.DoDamageCalcs = false;
				}
				//Only stop the rigidbody when in game
				if (Constants.Get.IsInGame)
				{
					killit();
				}
			}
			catch (Exception ex)
			{
				AdvLogger.LogException("Error when tidying up the construct ready for finalisation", ex, LogOptions.LogToServer | LogOptions.LocalOnly | LogOptions.DoNotLogToServer);
			}
			// State returns to normal before the final step, whichever scrap type was chosen.
			_construct.State = enumConstructableState.normal;
			if (scrapType == enumScrapType.dontdestroy)
			{
				_construct.SetDead();
			}
			else if (scrapType == enumScrapType.destroy)
			{
				_construct.DestroyCompletely(DestroyReason.Wiped);
			}
			else if (scrapType == enumScrapType.makedeadblueprint)
			{
				_construct.GetForce().MakeDeadBlueprint();
			}
			// Clients never create the dump. It is placed at the recorded position for the
			// recorded owner, and only when the vehicle held some material value.
			if (SeltaVel.Core.Net.NotClient)
			{
				if (dumpType == enumDumpType.Dump)
				{
					if (valueOfVehicle.Material > 0f)
					{
						ResourceDumpSync.CreateNewDump(worldPositionOfVehicle, ownerOfVehicle, valueOfVehicle.Material);
					}
				}
			}
			AdvLogger.LogEvent("Finished the scrap of " + nameCache + ".");
			yield break;
		}

		/// <summary>
		/// Recurses into nested subconstructs first, then scraps this one's alive blocks in a
		/// single pass without yielding. The return value is always true.
		/// </summary>
		private bool ScrapSubConstructable(SubConstruct CSUB)
		{
			foreach (SubConstruct subConstruct in CSUB.AllBasicsRestricted.SubConstructList)
			{
				if (subConstruct.Exists) ScrapSubConstructable(subConstruct);
			}
			CSUB.Colliders.ScrappingBegins();
			if (CSUB.AllBasicsRestricted.AliveAndDead.Count > 0)
			{
				var Bs = CSUB.AllBasicsRestricted.AliveAndDead.GetDeepCopyOfList();
				for (var ii = 0; ii < Bs.Count; ii++)
				{
					if (Bs[ii])
					{
						if (Bs[ii].IsAlive)
						{
							Bs[ii].ScrapBlock();
						}
					}
				}
			}
			CSUB.PartPhysics.Mass.SetMassToZero();
			if (CSUB.Damage != null)
			{
				CSUB.Damage.DoDamageCalcs = false;
			}
			return true;
		}

		private void killit()
		{
			Rigidbody component = _construct.GameObject.GetComponent<Rigidbody>();
			// Velocity is zeroed only on a non-kinematic rigidbody; a kinematic one is left as it
			// is.
			if (component && !component.isKinematic)
			{
				component.velocity = Vector3.zero;
			}
		}
	}
}
