/*
 * Adds a smaller charge store to a heartstone. Each extension joins its heartstone node's
 * extension list when a feeler flows down to it, and the heartstone then drains and refills it
 * through UseCharge and ChargeUp and reads its totals. Its static values raise the heartstone's
 * drain discount and power cap for each connected extension.
 */
using UnityEngine;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Planets.Instances;

namespace SeltaVel.Blocks.Heartstones
{
    public class HeartStoneExtension : HeartStoneComponent
    {
        private float _charge = 500f;
        private readonly float _maxCharge = 500f;

        /// <summary>
        /// Read by HeartStone: each extension adds 0.1 to the drain divisor, so two extensions
        /// divide the drain by 1.2.
        /// </summary>
        public static float EfficiencyIncrease = 0.1f;

        /// <summary>
        /// Added to the heartstone's per-step power cap once for each extension.
        /// </summary>
        public static float PowerDrawAdd = 10f;


        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = Loc.GetFile("Misc_HeartStone_Extension");

        protected override int ConnectionType
        {
            get
            {
                return -1;
            }
        }

        public override BlockTechInfo GetTechInfo()
        {
            BlockTechInfo result = new BlockTechInfo();
            result.AddSpec(_locFile.Get("TechInfo_HeartstoneCharge", "Increase to heartstone charge", true), _maxCharge);
            result.AddSpec(_locFile.Get("TechInfo_Efficiency","Increase to efficiency",true), EfficiencyIncrease);
            result.AddSpec(_locFile.Get("TechInfo_PotentialRechargePowerDraw","Increase to potential recharge power draw",true), HeartStoneExtension.PowerDrawAdd);
            return result;
        }

        /// <summary>
        /// This is how an extension enters Node.extensions, the list HeartStone walks to drain and
        /// refill charge.
        /// </summary>
        public override void FeelerFlowDown(HeartStoneFeeler feeler)
        {
            Node.extensions.Add(this);
        }

        public float GetCharge()
        {
            return _charge;
        }

        public float GetMaxCharge()
        {
            return _maxCharge;
        }

        /// <summary>
        /// Returns the part not covered, which HeartStone passes on to the next store: with 500
        /// charge and 600 requested, it returns 100 and leaves 0.
        /// </summary>
        public float UseCharge(float chargeUse)
        {
            this._charge -= chargeUse;
            float result = Mathf.Max(0f, -_charge);
            this._charge = Mathf.Max(this._charge, 0f);
            return result;
        }
        /// <summary>
        /// The overflow passed on is the sum modulo the maximum: 450 + 100 gives 550, so 50 is
        /// returned and the charge is capped at 500.
        /// </summary>
        public float ChargeUp(float n)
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
        /// The charge line is shown only once the extension has a node.
        /// </summary>
        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.SetSpecial_Name(_locFile.Get("SpecialName","Heart stone extension",true), _locFile.Get("SpecialDescription","Increases heartstone energy for larger vehicles",true));
            if (Node != null)
            {
                tip.Add(Position.Management, _locFile.Format("Return_ChargeAvailable","Charge available in this block: {0} of {1}", Mathf.Round(_charge).ToString(), _maxCharge.ToString()));
                var feelerStatus = _locFile.Get("Return_Connected","<<Connected>> to heart stone",true);
            }
            tip.InfoOnly = true;
        }

        public override string GetConnectionInstructions()
        {
            return _locFile.Get("Return_Connect", " Connect to heart stone or other connected extensions.",true);
        }
    }
}
