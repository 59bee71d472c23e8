/*
 * Wraps one supply-group member for a transfer pass over one resource type. Prime snapshots the
 * member's stored quantity, maximum and procurement fraction, and the transfer logic then adjusts
 * Quantity using GetAvailable and GetDesired. Finish writes the new quantity back and adds the net
 * change to a per-resource total. ResetBeforeRunning clears those totals and the flags, and
 * WorthTransfering checks whether either total moved.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
    public class SupplyForce
    {
        /// <summary>
        /// These totals keep growing across Finish calls until ResetBeforeRunning sets them to
        /// zero.
        /// </summary>
        public double MaterialChange;
        public double EnergyChange;
        /// <summary>
        /// These hold the last results of GetAvailable and GetDesired.
        /// </summary>
        public double TempAvailable;
        public double TempDesired;

        public IMemberOfSupplyGroup Force { get; private set; }

        public SpecialSupplyResultFlag SpecialFlag { get; set; } = SpecialSupplyResultFlag.None;

        public SupplyForce(IMemberOfSupplyGroup f)
        {
            Force = f;
        }

        public double RateLimit => Force.MaterialTransmissionPerSecond;

        public SupplyType SupplyType => Force.SupplyGroup;

        public void LogChange(enumResourceType e, double d)
        {
            switch (e)
            {
                case enumResourceType.material:
                    MaterialChange += d;
                    return;
                case enumResourceType.energy:
                    EnergyChange += d;
                    return;
                default:
                    AdvLogger.LogError("Unknown resource type", LogOptions._AlertDevInGame);
                    return;
            }
        }

        public void ResetBeforeRunning()
        {
            SpecialFlag = SpecialSupplyResultFlag.None;
            // Both the local flag and the member's flag are cleared, because Finish copies
            // SpecialFlag onto the member.
            Force.SpecialSupplyResultFlag = SpecialSupplyResultFlag.None;
            MaterialChange = 0.0;
            EnergyChange = 0.0;
        }

        public Inds SupplyChainIndex { get; private set; }

        public void Prime(enumResourceType type)
        {
            SupplyChainIndex = SupplyGroupProcessingModule.I2E(Force.SupplyChainIndex);
            IResourcePacket resourceObject = Force.GetResourceStore().GetResourceObject(type);
            Quantity = resourceObject.fQuantity;
            // This baseline lets Change report the net transfer since Prime.
            InitialQuantity = Quantity;
            Maximum = resourceObject.Maximum;
            ProcurementConstant = Force.GetProcurementLevel(type);
        }

        public void Finish(enumResourceType type)
        {
            LogChange(type, Change);
            Force.GetResourceStore().GetResourceObject(type).SetQuantity(Quantity);
            Force.SpecialSupplyResultFlag = SpecialFlag;
        }

        public double InitialQuantity { get; private set; }

        public double Quantity { get; set; }

        public double Maximum { get; private set; }

        public double ProcurementConstant { get; private set; }

        /// <summary>
        /// For example, a Maximum of 200 with a constant of 0.25 gives a level of 50.
        /// </summary>
        public double ProcurementLevel => Maximum * ProcurementConstant;

        public double Change => Quantity - InitialQuantity;

        public double AvailableSpace => Math.Max(0.0, 1.0 * Maximum - Quantity);

        public double GetAvailable(GiveGaugeSetting gauge)
        {
            GiveGaugeSetting giveGaugeSetting = gauge;
            // Only the enum value 0 is accepted; any other value throws.
            if (giveGaugeSetting != 0)
                throw new ArgumentOutOfRangeException(nameof(gauge), gauge, null);
            // With a quantity of 80 and a level of 50, the available amount is 30; at or below the
            // level it is 0.
            TempAvailable = Math.Max(0.0, Quantity - ProcurementLevel);
            return TempAvailable;
        }

        public double GetDesired(TakeGaugeSetting gauge)
        {
            switch (gauge)
            {
                // With a quantity of 30, a level of 50 and a maximum of 200, UpToProc wants 20 and
                // Full wants 170.
                case TakeGaugeSetting.UpToProc:
                    TempDesired = Math.Max(0.0, ProcurementLevel - Quantity);
                    break;
                case TakeGaugeSetting.Full:
                    TempDesired = Math.Max(0.0, 1.0 * Maximum - Quantity);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(gauge), gauge, null);
            }
            return TempDesired;
        }

        public bool WorthTransfering()
        {
            // The threshold is the single-precision 0.1 widened to double.
            return Math.Abs(MaterialChange) > 0.10000000149011612 || Math.Abs(EnergyChange) > 0.10000000149011612;
        }
    }
}
