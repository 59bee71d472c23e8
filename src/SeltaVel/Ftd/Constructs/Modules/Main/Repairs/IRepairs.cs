/*
 * Declares repair permissions for repairing itself, repairing others and accepting repairs, plus
 * calls that pick and repair blocks from a stub. Only the full interface receives the notice of a
 * repair reported through multiplayer sync.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Repairs
{
    public interface IRepairs : IRepairsRestricted, IFullModuleInterface
    {
        void AnExternalRepairWasJustReportedViaMultiplayerSync();
    }

    public interface IRepairsRestricted : IRestrictedModuleInterface
    {
        /// <summary>
        /// Read-only, unlike the two permissions below, which also have setters.
        /// </summary>
        bool AmIAllowedToRepairMyself { get; }

        bool AmIAllowedToRepairOthers { get; set; }

        bool AmIAllowingOthersToRepairMe { get; set; }

        void WhichBlockCanIRepair(RepairStub stub);

        bool HasReceivedExternalRepairsInTimeWindow(float time);

        void RepairBlock(RepairStub stub);
    }
}
