/*
 * Maps an axis-aligned unit vector to one of six block orientations, logging an error and
 * returning the error value for any other vector.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using UnityEngine;

public static class OrientationCalcs
{
    /// <summary>
    /// From a Vector3 determines the rotation a block will take, assuming
    /// that the block was placed in the normal orientation. 
    /// </summary>
    public static enumBlockOrientations   DetermineBlockOrientation(Vector3 lhs)
    {
        enumBlockOrientations result;

        // Unity's Vector3 == allows only a tiny tolerance, so (0, 0, 0.9) or a slightly rotated
        // forward falls through to the error branch.
        if (lhs == Vector3.forward)
        {
            result = enumBlockOrientations.forwards;
        }
        else if (lhs == -Vector3.forward)
        {
            result = enumBlockOrientations.backwards;
        }
        else if (lhs == Vector3.right)
        {
            result = enumBlockOrientations.right;
        }
        else if (lhs == Vector3.left)
        {
            result = enumBlockOrientations.left;
        }
        else if (lhs == Vector3.up)
        {
            result = enumBlockOrientations.up;
        }
        else if (lhs == Vector3.down)
        {
            result = enumBlockOrientations.down;
        }
        else
        {
            // This is logged on every call with a non-axis vector.
            AdvLogger.LogError("Block orientation error");
            result = enumBlockOrientations.error;
        }
        return result;
    }
}
