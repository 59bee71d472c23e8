/*
 * Keeps a construct's heartstone charge pool, made of this block's own store plus every extension
 * in its node's list. Once StateChanged registers it, each fixed step recharges same-team players
 * inside the construct, then drains charge in proportion to the construct's alive block count,
 * taking from extensions first and this block last. Any shortfall damages the node once a grace
 * period measured from BlockStart has passed. Refilling comes from a recurring power request built
 * in BlockStart: IdealUse sizes the request from missing charge, and Use turns allocated power
 * into charge, filling this block before extensions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Common.StatusChecking;

using SeltaVel.Core.Logger;
using SeltaVel.Core.Help;

using SeltaVel.Core.Timing;
using System.Xml.Serialization;
using SeltaVel.Blocks.FuelEngines;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects;

using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Blocks;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.Heartstones
{
    public class HeartStone : Block, IGoverningBlock<HeartStoneNode>
    {
        /// <summary>
        /// Own store only; extension charge stays in each extension and is summed by
        /// GetChargeAndMaxCharge. Starts full.
        /// </summary>
        private float _charge = 1000f;
        private readonly float _maxCharge = 1000f;
        /// <summary>
        /// Charge drained per alive block per fixed step, before the extension discount applied in
        /// UseChargeInFixedUpdate.
        /// </summary>
        private readonly float _dechargePerBlock = 0.001f;
        /// <summary>
        /// Power units per unit of charge: IdealUse multiplies missing charge by it, and Use
        /// divides allocated power by it.
        /// </summary>
        private readonly float _powerPerCharge = 10;
        /// <summary>
        /// Reset in BlockStart; shortfalls only damage the node once Since exceeds _gracePeriod (5
        /// seconds).
        /// </summary>
        public SeltaVel.Core.Widgets.GameTime _gracePeriodTimer = new SeltaVel.Core.Widgets.GameTime();
        private readonly float _gracePeriod = 5f;
        /// <summary>
        /// Its Get and Set are handed to the power request in BlockStart, so the request reads and
        /// writes priority through this object.
        /// </summary>
        public PowerUserData PriorityData
        {
            get;
            set;
        } = new PowerUserData(0u);



        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = Loc.GetFile("Misc_HeartStone");

        /// <summary>
        /// Base power cap per fixed step, copied into the request at BlockStart; each extension
        /// adds HeartStoneExtension.PowerDrawAdd on top of it.
        /// </summary>
        public float _powerUsePerFixedUpdate = 20;

        private IPowerRequestRecurring _powerUse;

        public SeltaVel.Blocks.Heartstones.HeartStoneNode Node
        {
            get;
            set;
        }

        public INode NodeInterface
        {
            get
            {
                return Node;
            }
        }

        /// <summary>
        /// Starts the grace timer and builds the recurring power request whose callbacks, IdealUse
        /// and Use, drive recharging; StateChanged registers and removes this same request.
        /// </summary>
        public override void BlockStart()
        {
            base.BlockStart();
            _gracePeriodTimer.Now();
            _powerUse = new PowerRequestRecurring(this, PowerRequestType.HeartStone, PriorityData.Get, PriorityData.Set)
            {
                PowerUsePerFixedStep = _powerUsePerFixedUpdate,
                fnCalculateIdealPowerUse = IdealUse,
                fnUseAllocatedPower = Use
            };
        }


        /// <summary>
        /// Skips dead blocks and blocks without a node, since GetChargeAndMaxCharge reads Node.
        /// Totals are rounded before the 95% test: with one extension (max 1500), a total of 1400
        /// is under 1425 and flags an error. The warning compares the construct's alive-and-dead
        /// block count with the total maximum charge, e.g. 1600 blocks against 1500.
        /// </summary>
        public override void CheckStatus(IStatusUpdate updater)
        {
            base.CheckStatus(updater);
            if (!IsAlive || Node == null)
            {
                return;
            }

            float charge;
            float maxCharge;
            GetChargeAndMaxCharge(out charge, out maxCharge);

            if (Mathf.Round(charge) < 0.95 * Mathf.Round(maxCharge))
            {
                updater.FlagError(this, _locFile.Get("Error_NotCharged","Not charged enough",true));
            }

            if (MainConstruct.AllBasicsRestricted.AliveAndDead.Count > maxCharge)
            {
                updater.FlagWarning(this, _locFile.Get("Error_HeartstoneExtensions", "Not enough heartstone extensions", true));
            }
        }

        /// <summary>
        /// Registration and removal are mirrored: the node sender, heartstone store entry,
        /// fixed-step drain and power user are all added when the block becomes available and all
        /// removed when it or the construct is lost.
        /// </summary>
        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            if (change.IsAvailableToConstruct)
            {
                MainConstruct.NodeSetsRestricted.HeartStoneNodes.AddSender(this);
                MainConstruct.iBlockTypeStorage.HeartstoneStore.Add(this);
                MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(UseChargeInFixedUpdate);
                MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(_powerUse);
            }
            else if (change.IsLostToConstructOrConstructLost)
            {
                MainConstruct.NodeSetsRestricted.HeartStoneNodes.RemoveSender(this);
                MainConstruct.iBlockTypeStorage.HeartstoneStore.Remove(this);
                MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(UseChargeInFixedUpdate);
                MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(_powerUse);
            }
            // A repair refills only this block's own store, and no refill happens when placement
            // is Off; that case is logged instead.
            if (change.IsRepaired)
            {
                if (InstanceSpecification.i.Header.CommonSettings.HeartstonePlacement == HeartStonePlacement.Off)
                {
                    AdvLogger.LogWarning("Heart stones should not be repairable in story mode", SeltaVel.Core.Logger.LogOptions.FileOnly);
                }
                else
                {
                    _charge = _maxCharge;
                }
            }

        }

        /// <summary>
        /// Requests the smaller of the power needed to fill the missing charge and the step cap.
        /// Example: a total of 1200 of 1500 with one extension needs 300 charge, or 3000 power,
        /// against a cap of 20 + 10 = 30, so IdealPower is 30. Below half charge it also posts an
        /// info message when the block is on the local team.
        /// </summary>
        private void IdealUse(IPowerRequestRecurring request)
        {
            GetChargeAndMaxCharge(out var total, out var totalMax);
            var maxChargeToAdd = totalMax - total;
            var chargePotentialUse = _powerPerCharge * maxChargeToAdd;
            var maxPotentialPowerAdd = request.PowerUsePerFixedStep + Node.extensions.Count * HeartStoneExtension.PowerDrawAdd;

            request.IdealPower = Mathf.Min(chargePotentialUse, maxPotentialPowerAdd);

            if (total < totalMax / 2)
            {
                if (GetTeam() == GAME_STATE.MyTeam)
                {
                    InfoStore.Add(_locFile.Get("Info_ChargeUnder50","Heartstone charge is less than 50%! Provide engine power quickly!",true));
                }
            }


        }

        /// <summary>
        /// Allocated power becomes charge at one unit per _powerPerCharge, so 30 power gives 3
        /// charge.
        /// </summary>
        private void Use(IPowerRequestRecurring request)
        {
            ChargeUpAll(request.PowerAllocated / _powerPerCharge);
        }


        public override BlockTechInfo GetTechInfo()
        {
            BlockTechInfo result = new BlockTechInfo();
            result.AddSpec(_locFile.Get("TechInfo_MaximumHeartCharge", "Maximum heart charge", true), _maxCharge);
            result.AddSpec(_locFile.Get("TechInfo_HeartChargeCostPerBlock", "heart charge cost per block on vehicle", true), _dechargePerBlock);
            result.AddSpec(_locFile.Get("TechInfo_PowerUsed","Power used to create heart charge",true), _powerPerCharge);
            result.AddSpec(_locFile.Get("TechInfo_MaximumPowerUse","Maximum power use",true), _powerUsePerFixedUpdate);
            result.AddStatement(_locFile.Format("TechInfo_GracePeriod","There is a grace period of {0} seconds after spawning before the heartstone will activate", _gracePeriod));
            result.AddStatement(_locFile.Get("TechInfo_RechargesNearbyAvatarEnergyBars", "Recharges nearby avatar energy bars which is important in some game modes", true));

            return result;
        }

        /// <summary>
        /// Example: 2000 alive blocks with two extensions drain 2000 × 0.001 / 1.2 ≈ 1.67 charge
        /// this step. Player recharging happens before the drain.
        /// </summary>
        private void UseChargeInFixedUpdate(ITimeStep dt)
        {
            if (Node != null)
            {

                ChargeUpAutomatons();
                var chargeUse = (this.MainConstruct.AllBasicsRestricted.GetNumberAliveBlocksIncludingSubConstructables() * this._dechargePerBlock) / (1f + HeartStoneExtension.EfficiencyIncrease * Node.extensions.Count);
                var chargeShortfall = this.UseChargeAll(chargeUse);
                // The shortfall is the charge the whole pool could not supply; it is ignored
                // during the grace period after BlockStart.
                if (chargeShortfall > 0f && _gracePeriodTimer.Since > _gracePeriod)
                {
                    Node.DamageHeartStone(chargeShortfall);
                }
            }
        }

        /// <summary>
        /// Skipped on network clients, and outside a game.
        /// </summary>
        private void ChargeUpAutomatons()
        {
            if (Net.NetworkType == NetworkType.Client)
            {
                return;
            }
            if (Constants.Get.IsInGame)
            {
                this.ChargeUpNearbyPlayers();
            }
        }

        /// <summary>
        /// Recharges only players on this block's team whose position lies inside the construct's
        /// global bounds.
        /// </summary>
        private void ChargeUpNearbyPlayers()
        {
            foreach (PlayerSetupBase player in Objects.Instance.Players.Objects)
            {
                if (player.team == GetTeam())
                {
                    if (MainConstruct.AllBasicsRestricted.InBoundsGlobal(player.transform.position))
                    {
                        player.i_world_sEnergy.ChargeUp();
                    }
                }
            }
        }

        /// <summary>
        /// Repair is refused only when heartstone placement is Off.
        /// </summary>
        public override bool CanIRepairBlock()
        {
            if (InstanceSpecification.i.Header.CommonSettings.HeartstonePlacement == HeartStonePlacement.Off)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drains extensions in list order, each passing on the part it could not cover, and draws
        /// on this block only for the rest; the value returned is what even this block could not
        /// cover.
        /// </summary>
        private float UseChargeAll(float chargeUse)
        {
            if (chargeUse == 0f)
            {
                return 0f;
            }

            var i = 0;
            var count = Node.extensions.Count;

            i = 0;
            for (; i < count; i++)
            {
                chargeUse = Node.extensions[i].UseCharge(chargeUse);

                if (chargeUse == 0f)
                {
                    return 0f;
                }

            }
            return UseChargeThis(chargeUse);
        }


        /// <summary>
        /// Fills in the reverse order of UseChargeAll: this block first, then extensions in list
        /// order, each passing on what did not fit. Node is only needed for the extension stage.
        /// </summary>
        public void ChargeUpAll(float charge)
        {
            if (charge == 0f)
            {
                return;
            }
            charge = ChargeUpThis(charge);
            if (charge == 0f)
            {
                return;
            }
            int i = 0;
            if (this.Node == null)
            {
                return;
            }
            int count = this.Node.extensions.Count;
            i = 0;
            while (i < count)
            {
                charge = this.Node.extensions[i].ChargeUp(charge);
                if (charge == 0f)
                {
                    break;
                }
                i++;
            }
        }


        /// <summary>
        /// Returns the unmet part and clamps the store at zero: with 5 charge and 8 requested, the
        /// result is 3 and the charge becomes 0.
        /// </summary>
        public float UseChargeThis(float chargeUse)
        {
            this._charge -= chargeUse;
            float result = Mathf.Max(0f, -_charge);
            this._charge = Mathf.Max(this._charge, 0f);
            return result;
        }


        /// <summary>
        /// Past the maximum, the amount passed on is the sum modulo the maximum: 900 + 300 gives
        /// 1200, so 200 is returned and the charge stays at 1000.
        /// </summary>
        public float ChargeUpThis(float n)
        {
            this._charge += n;
            float result = 0f;
            if (this._charge > this._maxCharge)
            {
                result = this._charge % this._maxCharge;
            }
            this._charge = Mathf.Min(this._charge, this._maxCharge);
            return result;
        }


        /// <summary>
        /// Totals this block and every extension in Node.extensions; it reads Node with no null
        /// check, so callers need a connected node.
        /// </summary>
        public void GetChargeAndMaxCharge(out float charge, out float max)
        {
            charge = this._charge;
            max = this._maxCharge;
            for (int i = 0; i < this.Node.extensions.Count; i++)
            {
                charge += this.Node.extensions[i].GetCharge();
                max += this.Node.extensions[i].GetMaxCharge();
            }
        }



        /// <summary>
        /// Charge out repeats the per-step drain formula of UseChargeInFixedUpdate. Maximum charge
        /// in is the power cap divided by _powerPerCharge, e.g. 30 / 10 = 3.
        /// </summary>
        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            float totalCharge;
            float totalMaxCharge;
            GetChargeAndMaxCharge(out totalCharge, out totalMaxCharge);
            float chargeOut = (MainConstruct.AllBasicsRestricted.GetNumberAliveBlocksIncludingSubConstructables() * _dechargePerBlock) / (1f + HeartStoneExtension.EfficiencyIncrease * Node.extensions.Count);
            float maxPower = _powerUse.PowerUsePerFixedStep + Node.extensions.Count * HeartStoneExtension.PowerDrawAdd;

            tip.InfoOnly = true;
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Heart stone", true), _locFile.Get("SpecialDescription", "Supply player energy to survive in story missions and adventure mode", true));
            tip.Add(Position.Management, _locFile.Format("Return_ChargeAvailable", "Charge available in this block: {0} of {1}", Mathf.Round(_charge).ToString(), _maxCharge.ToString()));
            tip.Add(Position.Management, _locFile.Format("Return_ChargeAvailableInTotal", "Charge available in total: {0} of {1}", Mathf.Round(totalCharge).ToString(), totalMaxCharge.ToString()));
            tip.Add(Position.Management, _locFile.Format("Return_ConnectedToExtensions","Connected to {0} extensions.", Node.extensions.Count.ToString()));
            tip.Add(Position.Management, _locFile.Format("Return_MaximumCharge","Charge out: {0}... maximum charge in: {1}", Rounding.R1(chargeOut).ToString(), (maxPower/_powerPerCharge).ToString()));
        }

        /// <summary>
        /// After the base check, placement is allowed only when the placement setting equals zero
        /// and the main construct holds no heartstone yet; any other setting refuses.
        /// </summary>
        public override bool CanWePlaceOnThisConstructable(AllConstruct C)
        {
            bool result = base.CanWePlaceOnThisConstructable(C);
            if (!result)
            {
                return false;
            }
            if (InstanceSpecification.i.Header.CommonSettings.HeartstonePlacement == 0)
            {
                return C.Main.iBlockTypeStorage.HeartstoneStore.Count < 1;
            }
            return false;
        }


        /// <summary>
        /// Removal is allowed only when placement is On.
        /// </summary>
        public override bool CanIRemoveBlock()
        {
            return InstanceSpecification.i.Header.CommonSettings.HeartstonePlacement == HeartStonePlacement.On;
        }
    }
}
