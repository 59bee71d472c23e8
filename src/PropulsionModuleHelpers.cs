/*
 * Helpers for propulsion blocks. One gives the share of force applied directly for blocks with a
 * down-facing orientation. The other scores how clear the cells behind or ahead of a block are, as
 * a fraction from 0 to 1, and zeroes water propulsion on vehicles over dry cells.
 */
using UnityEngine;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Ftd.Constructs.Modules.Main.Water;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;

public static class PropulsionModuleHelpers
{
    /// <summary>
    /// Returns 0 on subconstructs and for orientations other than RightDown and LeftDown.
    /// </summary>
    public static float CalculateDirectForceFraction(bool isOnSubConstruct, Vector3 localCenterOfMass, Vector3 localPropulsionPosition, Orientations orientation)
    {
        float result = 0f;
        if (!isOnSubConstruct && (orientation == Orientations.RightDown || orientation == Orientations.LeftDown))
        {
            Vector3 offsetFromCom = localCenterOfMass - localPropulsionPosition;
            // Depth along z is ignored; only the offset across the block's plane counts.
            offsetFromCom.z = 0f;
            float distanceFromCom = offsetFromCom.magnitude;
            // Interpolated between 1 at distance 1 and 0 at distance 2, so a distance of 1.5 gives
            // 0.5. The clamp keeps the result within 0 to 1.
            result = Interp.TwoPoints(new Vector2(1f, 1f), new Vector2(2f, 0f), distanceFromCom);
            result = Mathf.Clamp01(result);
        }
        return result;
    }

    /// <summary>
    /// Averages, over a square of lanes around the block, the fraction of each lane that is clear
    /// of obstruction for spaceRequired cells.
    /// </summary>
    public static float CheckPlacement(Block B, float spaceRequired, PropulsionBlockType typeOfPropulsion, int radius = 0, bool checkBackwards = true)
    {
        if (B == null)
        {
            return 0f;
        }
        // A zero requirement counts as fully clear, even before the construct is checked.
        if (spaceRequired == 0f)
        {
            return 1f;
        }
        Vector3i checkDirection = B.LocalPropulsionForwards;
        if (checkBackwards)
        {
            checkDirection *= -1;
        }
        IAllConstructBlock allConstructBlock = B.GetConstructableOrSubConstructable();
        if (allConstructBlock?.AllBasicsRestricted == null)
        {
            return 0f;
        }
        // Example: radius 1 gives a 3 by 3 square, so 9 lanes.
        float laneCount = (float)(2 * radius + 1) * (2 * radius + 1);
        float clearFraction = 0f;
        for (int i = -radius; i <= radius; i++)
        {
            for (int j = -radius; j <= radius; j++)
            {
                Vector3i laneStart = B.LocalRotation * new Vector3i(i, j, 0) + B.LocalPosition;
                int cell;
                // The bound is a float, so spaceRequired 2.5 checks cells 1 and 2 only.
                for (cell = 1; cell <= spaceRequired; cell++)
                {
                    Block blockViaLocalPosition = allConstructBlock.AllBasicsRestricted.GetBlockViaLocalPosition(laneStart + checkDirection * cell);
                    if (blockViaLocalPosition == B)
                    {
                        AdvLogger.LogError("The propulsion block is obstructed by itself ?!", LogOptions.MainInterface | LogOptions.DeveloperFacing);
                    }
                    // Only live blocks that report blocking this block end the lane.
                    if (blockViaLocalPosition && blockViaLocalPosition.IsAlive && blockViaLocalPosition.BlocksPropulsion(B))
                    {
                        break;
                    }
                }
                // After the loop, cell is either the obstructed index or spaceRequired + 1. The
                // decrement gives the count of clear cells: with 4 required and a blocker at cell
                // 3, 2 are clear, which gives 0.5.
                cell--;
                float laneFraction = Interp.TwoPoints(new Vector2(0f, 0f), new Vector2(spaceRequired, 1f), cell);
                laneFraction = Mathf.Clamp01(laneFraction);
                clearFraction += laneFraction;
            }
        }
        clearFraction /= laneCount;
        // Water propulsion on a vehicle gives nothing when the cell just ahead is dry.
        if (allConstructBlock.GetConstructableType() == enumConstructableTypes.vehicle && typeOfPropulsion == PropulsionBlockType.Water)
        {
            // The cast is valid here because the type check above confirmed a vehicle.
            IWaterRestricted pumps = (allConstructBlock as Vehicle).Pumps;
            if (pumps.IsDry(B.LocalPosition + checkDirection))
            {
                return 0f;
            }
        }
        return clearFraction;
    }
}
