/*
 * Runs repair arms for an avatar on the server. Every second FindC chooses a construct near the
 * avatar that its team may repair. Each physics step, RunFixedUpdate gives any idle arm a damaged
 * block from that construct. A Repair coroutine then waits three seconds, repairs the block if it
 * is still dead, frees the arm and tells clients to drop the target. The selector, movement, team
 * and SetNumberOfArms must be supplied before RunFixedUpdate or FindC can work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core;

namespace SeltaVel.Ftd.Avatar.Repair
{
	[Serializable]
	internal class sRepair : MonoBehaviour, I_cRepair_sRepair, I_s_sRepair
	{
		private I_sRepair_cRepair i_sRepair_cRepair;

		private I_All_ConstructableSelector i_All_ConstructableSelector;

		private I_All_Movement i_All_Movement;

		private ObjectId team;

		[RPC]
		public void Client_TargetBlock(int armIndex, NetworkViewID CNVID, Vector3 LP)
		{
			AdvLogger.LogError("should never be called", LogOptions._AlertDevInGame | LogOptions.Popup);
		}

		[RPC]
		public void Client_Untarget(int armIndex)
		{
			AdvLogger.LogError("should never be called", LogOptions._AlertDevInGame | LogOptions.Popup);
		}

		public void unnetworked_Set_I_sRepair_cRepair(I_sRepair_cRepair i_sRepair_cRepair)
		{
			this.i_sRepair_cRepair = i_sRepair_cRepair;
		}

		public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector i_All_ConstructableSelector)
		{
			this.i_All_ConstructableSelector = i_All_ConstructableSelector;
		}

		public void Set_I_All_Movement(I_All_Movement i_All_Movement)
		{
			this.i_All_Movement = i_All_Movement;
		}

		public void SetTeam(ObjectId team)
		{
			this.team = team;
		}

		/// <summary>
		/// Creates and fills the arm array and starts FindC repeating every second, after a
		/// one-second delay.
		/// </summary>
		public void SetNumberOfArms(bool isVisual, int i)
		{
			this.numberOfArms = i;
			this.arms = new RepairArmStuff[i];
			this.FindArms();
			base.InvokeRepeating("FindC", 1f, 1f);
		}

		[RPC]
		public void Server_ActivateRepairs(bool onOff)
		{
			this.repairModeActive = onOff;
		}

		public void RunFixedUpdate()
		{
			if (!this.repairModeActive || this.C == null || this.C.Destroyed)
			{
				return;
			}
			// Only arms 0 and 1 are checked, so numberOfArms must be at least 2.
			for (int i = 0; i < 2; i++)
			{
				// A search that finds nothing sets lastCheckedForRepairs, so idle arms wait more
				// than 2 seconds before searching again (empty at t=10, next search after t=12). A
				// search that finds a block leaves the timer alone.
				if (this.arms[i].state == enumRepairArmState.idle && Time.time - this.lastCheckedForRepairs > 2f && this.repairModeActive && this.C.RepairsRestricted.AmIAllowingOthersToRepairMe)
				{
					this._resourceStore.CalculateForGameWorldPosition(this.team, base.transform.position, false);
					RepairStub repairStub = new RepairStub(this._resourceStore);
					repairStub.SetRepairEntity(this.arms[i]);
					this.C.RepairsRestricted.WhichBlockCanIRepair(repairStub);
					if (repairStub.IsThereABlockToRepair())
					{
						this.arms[i].AssignBlock(repairStub.blockToRepair);
						// The client is informed before the arm turns active and the coroutine
						// starts.
						this.InformClientOfNewRepair(i);
						this.arms[i].state = enumRepairArmState.active;
						base.StartCoroutine(this.Repair(i));
					}
					else
					{
						this.lastCheckedForRepairs = Time.time;
					}
				}
			}
		}

		private void UntargetAnyCurrentTargets()
		{
			int j = 0;
			while (j < 2)
			{
				j++;
			}
		}

		private void InformClientOfNewRepair(int armIndex)
		{
			Block block = this.arms[armIndex].target;
			if (this.i_sRepair_cRepair != null)
			{
				this.i_sRepair_cRepair.unnetworked_Client_TargetBlock(armIndex, block);
			}
			if (Net.IsServer)
			{
				base.GetComponent<NetworkView>().RPC("Client_TargetBlock", RPCMode.Others, new object[]
				{
					armIndex,
					block.GetConstructableOrSubConstructable().NetworkView.viewID,
					block.LocalPosition
				});
			}
		}

		/// <summary>
		/// Clears a destroyed C, then takes the selector's choice if it returns one. If the avatar
		/// root fails C's bounds test with margin -15, it falls back to the closest construct by
		/// ray. Last, C is cleared when the team may not repair it.
		/// </summary>
		private void FindC()
		{
			if (this.C != null && this.C.Destroyed)
			{
				this.C = null;
			}
			AllConstruct allConstruct = this.i_All_ConstructableSelector.Get_LookSC_LookC_CloseCRay_CloseC();
			if (allConstruct != null)
			{
				this.C = allConstruct.Main;
			}
			if (this.C != null && !this.C.AllBasicsRestricted.InBoundsGlobalMargin(this.i_All_Movement.GetRootTransform().position, -15))
			{
				this.C = this.i_All_ConstructableSelector.Get_CloseCRay();
			}
			if (this.C != null && !GAME_STATE.RepairLogic(this.team, this.C.GetTeam()))
			{
				this.C = null;
			}
		}

		public void FindArms()
		{
			for (int i = 0; i < this.numberOfArms; i++)
			{
				this.arms[i] = new RepairArmStuff();
				this.arms[i].deadIfNull = base.transform;
			}
		}

		public IEnumerator Repair(int arm)
		{
			// The target is captured before the wait because AssignBlock(null) below clears the
			// arm's target.
			Block B = this.arms[arm].target;
			yield return new WaitForSeconds(3f);
			this.arms[arm].AssignBlock(null);
			this.arms[arm].state = enumRepairArmState.idle;
			// Only a block that is dead but not deleted is repaired. A block revived or removed
			// during the wait is skipped, but clients are still told to untarget the arm.
			if (B && !B.IsAlive && B.IsNotDeleted)
			{
				RepairStub RS;
				if (this.C != null)
				{
					RS = new RepairStub(this._resourceStore)
					{
						ExternalSource = true
					};
				}
				else
				{
					RS = new RepairStub(this._resourceStore)
					{
						ExternalSource = true
					};
				}
				RS.YouCanRepairThisBlock(B);
				B.MainConstruct.RepairsRestricted.RepairBlock(RS);
			}
			if (this.i_sRepair_cRepair != null)
			{
				this.i_sRepair_cRepair.unnetworked_Client_Untarget(arm);
			}
			if (Net.IsServer)
			{
				base.GetComponent<NetworkView>().RPC("Client_Untarget", RPCMode.Others, new object[]
				{
					arm
				});
			}
			yield break;
		}

		/// <summary>
		/// Starts on; Server_ActivateRepairs sets it, and RunFixedUpdate returns at once while it
		/// is off.
		/// </summary>
		private bool repairModeActive = true;

		private MainConstruct C = null;

		/// <summary>
		/// Set to -1 so the first search runs without waiting.
		/// </summary>
		private float lastCheckedForRepairs = -1f;

		private ResourceStoreGroup _resourceStore = new ResourceStoreGroup();

		private RepairArmStuff[] arms = null;

		private int numberOfArms = 2;
	}
}
