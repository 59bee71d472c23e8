/*
 * Describes one placement step in a building guide: the item, its local position and orientation,
 * their global equivalents and how rotation is checked. Check records a CheckResult against a
 * construct. Helpers sort instructions, clear interfering blocks and test chosen forward and up
 * directions.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public interface IInstruction
    {
        AllConstruct ConstructBuildingOn { get; set; }

        void Check(AllConstruct construct);

        CheckResultFlag CheckResult { get; }

        Vector3i LocalPosition { get; }

        ItemDefinition Item { get; }

        Vector3i LocalForward { get; }

        Vector3i LocalUp { get; }

        RotationCheckType RotationCheckingType { get; }

        Vector3 GlobalPosition { get; }

        Vector3 GlobalForward { get; }

        Vector3 GlobalUp { get; }

        int Sort(int xValue, int yValue, int zValue);

        void ClearOutInterferingBlocks(AllConstruct construct, bool force = false);

        bool ForwardOkay(Vector3i position, Vector3i selectedForward, Vector3i selectedUp);

        bool UpOkay(Vector3i position, Vector3i selectedForward, Vector3i selectedUp);
    }
}
