/*
 * Holds physics tuning values and helpers for constructs. The helpers apply an off-centre force
 * pair to produce a pure torque, test whether a subconstruct's blocks overlap occupied cells of
 * the main construct, and compute gravity by altitude. Gravity is 9.81 downward below the world's
 * SpaceBegins height and is scaled by a factor from the world specification above it. ApplyGravity
 * applies that force to a body, while the other gravity methods only return it. Every field is a
 * public mutable static, so any caller can change the tuning.
 */
using System;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Contains commonly used physics configurations
/// </summary>
public static class StaticPhysics
{
    public static float ForcePerSpeedPerMetreSquaredForOneAxisControlSurface = 0.8f;
    public static float buoyancyUpForce = 3;

    public static float dragPerKilo = .01f;
    public static float angularDragPerKilo = 1;

    /// <summary>
    /// The damage done to a construct from an explosion is mulitplied by this number to
    /// generate the force that it is subject to. 
    /// </summary>
    public static float explosionDamageToForceFactor = .2f;

    /// <summary>
    /// Two opposite forces are applied at the point plus and minus a unit perpendicular, so they
    /// cancel as forces and leave a torque equal to rotationAxis. With an axis of (0,0,2) and a
    /// perpendicular of (1,0,0), each force is (0,±1,0) and the torque totals (0,0,2). A null or
    /// kinematic body gets nothing.
    /// </summary>
    public static void AddTorqueAtPosition(Rigidbody RB, Vector3 point, Vector3 rotationAxis)
    {
        if ((RB != null) && (!RB.isKinematic))
        {
            var perpendicular = new Vector3();
            var force = new Vector3();
            var axis = rotationAxis;
            // When the axis is exactly (1,0,0), Y is used as the perpendicular seed instead of X,
            // since X would be parallel to it.
            if (axis != new Vector3(1f, 0f, 0f))
            {
                perpendicular = new Vector3(1f, 0f, 0f);
                Vector3.OrthoNormalize(ref axis, ref perpendicular);
            }
            else
            {
                perpendicular = new Vector3(0f, 1f, 0f);
                Vector3.OrthoNormalize(ref axis, ref perpendicular);
            }
            // The original axis is used here rather than the normalized copy, so the torque scales
            // with its length.
            force = Vector3.Cross((rotationAxis * 0.5f), perpendicular);
            RB.AddForceAtPosition(force, point + perpendicular);
            RB.AddForceAtPosition(-force, point - perpendicular);
        }
    }

    public static bool CheckOverlap(AllConstruct Cmain, SubConstruct Csmall, Vector3 subConstructLocalTranslation)
    {
        if (!Csmall.Parent.IsMain) return true; //Overlaps will overlap and work, as long as they are the same construct.

        // Dead blocks are checked as well as live ones.
        int count = Csmall.AllBasicsRestricted.AliveAndDead.Count;
        var forward = Csmall.SafeLocalRotation * Vector3.forward;
        var right = Csmall.SafeLocalRotation * Vector3.right;
        var up = Csmall.SafeLocalRotation * Vector3.up;

        var mainPosition = Vector3.zero;
        var localPosition = Csmall.SafeLocalPosition;
        for (var i = 0; i < count; i++)
        {
            var block_to_check = Csmall.AllBasicsRestricted.AliveAndDead[i];
            var blockPosition = (Vector3)block_to_check.LocalPosition;

            // The block at the subconstruct's origin and blocks that opt out are skipped.
            if (blockPosition == Vector3.zero || block_to_check.IgnoreOverlapCheck())
            {
                continue;
            }

            // The translation is added to each block coordinate in the subconstruct's rotated
            // frame. With no rotation, a local position of (0,0,5), a block at (1,0,0) and a
            // translation of (0,0,1), the result is (1,0,6).
            mainPosition = localPosition + ((blockPosition.y + subConstructLocalTranslation.y)*up) + ((blockPosition.z + subConstructLocalTranslation.z)*forward) + ((blockPosition.x + subConstructLocalTranslation.x)*right);

            if (!Cmain.AllBasicsRestricted.IsLocalPositionEmptyOrDeadOrIgnoringCollisions((Vector3i)mainPosition))
            {
                // The check stops at the first block that lands on an occupied cell.
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// This overload tests a candidate rotation in place of the current one and applies no
    /// translation.
    /// </summary>
    public static bool CheckOverlap(AllConstruct Cmain, SubConstruct Csmall, Quaternion subConstructLocalRotation)
    {
        if (!Csmall.Parent.IsMain) return true; //Overlaps will overlap and work, as long as they are the same construct.

        int count = Csmall.AllBasicsRestricted.AliveAndDead.Count;
        var forward = subConstructLocalRotation*Vector3.forward;
        var right = subConstructLocalRotation*Vector3.right;
        var up = subConstructLocalRotation*Vector3.up;

        Vector3 blockPosition;

        Vector3 mainPosition;

        var localPosition = Csmall.SafeLocalPosition;
        for (var i = 0; i < count; i++)
        {
            var block_to_check = Csmall.AllBasicsRestricted.AliveAndDead[i];
            blockPosition = (Vector3)block_to_check.LocalPosition;

            if (blockPosition == Vector3.zero || block_to_check.IgnoreOverlapCheck())
            {
                continue;
            }

            mainPosition = localPosition + (blockPosition.y*up) + (blockPosition.z*forward) + (blockPosition.x*right);

            if (!Cmain.AllBasicsRestricted.IsLocalPositionEmptyOrDeadOrIgnoringCollisions((Vector3i)mainPosition))
            {
                return false;
            }
        }
        return true;
    }

    public static void ApplyGravity(Rigidbody RB)
    {
        float alt = RB.worldCenterOfMass.y;

        // At exactly SpaceBegins the altitude factor is applied.
        if (alt < WorldSpecification.i.Physics.SpaceBegins)
        {
            // Multiplying by mass under ForceMode.Force gives the same 9.81 acceleration at any
            // mass.
            RB.AddForce(-Vector3.up * 9.81f * RB.mass, ForceMode.Force);
        }
        else
        {
            RB.AddForce(-Vector3.up * GetGravityFactorForAltitde(alt) * 9.81f*RB.mass, ForceMode.Force);
        }
    }

    public static Vector3 GravityReturnForce(Rigidbody RB)
    {
        float alt = RB.worldCenterOfMass.y;

        // This uses the centre of mass height and returns the force without applying it.
        return GetGravityForAltitude(alt) * RB.mass;
    }

    public static Vector3 GravityReturnForce(float alt, float mass)
    {
        return GetGravityForAltitude(alt) * mass;
    }

    /// <summary>
    /// Returns the direction and power of gravity at the given altitude.
    /// </summary>
    public static Vector3 GetGravityForAltitude(float alt)
    {
        Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // At exactly SpaceBegins gravity stays unscaled.
        if (alt > WorldSpecification.i.Physics.SpaceBegins)
        {
            gravity.y *= GetGravityFactorForAltitde(alt);
        }

        return gravity;
    }

    /// <summary>
    /// Gets the gravity factor at a given altitude. Between 0 and 1. 
    /// </summary>
    public static float GetGravityFactorForAltitde(float alt)
    {
        return WorldSpecification.i.Physics.GetGravityFactorForAltitude(alt);
    }
}
