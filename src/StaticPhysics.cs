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
    /// Applies torque as two opposite forces at point plus and minus a unit vector perpendicular to
    /// the axis; the forces are each half the axis crossed with that vector.
    /// </summary>
    public static void AddTorqueAtPosition(Rigidbody RB, Vector3 point, Vector3 rotationAxis)
    {
        if ((RB != null) && (!RB.isKinematic))
        {
            var vector7 = new Vector3();
            var vector8 = new Vector3();
            var vector2 = rotationAxis;
            // Uses a different helper vector when the axis is exactly +X, since orthonormalizing
            // against a parallel vector gives no perpendicular.
            if (vector2 != new Vector3(1f, 0f, 0f))
            {
                vector7 = new Vector3(1f, 0f, 0f);
                Vector3.OrthoNormalize(ref vector2, ref vector7);
            }
            else
            {
                vector7 = new Vector3(0f, 1f, 0f);
                Vector3.OrthoNormalize(ref vector2, ref vector7);
            }
            vector8 = Vector3.Cross((rotationAxis * 0.5f), vector7);
            RB.AddForceAtPosition(vector8, point + vector7);
            RB.AddForceAtPosition(-vector8, point - vector7);
        }
    }

    /// <summary>
    /// Returns false as soon as any block of the sub construct, moved by the translation, lands in
    /// an occupied cell of the main construct.
    /// </summary>
    public static bool CheckOverlap(AllConstruct Cmain, SubConstruct Csmall, Vector3 subConstructLocalTranslation)
    {
        if (!Csmall.Parent.IsMain) return true; //Overlaps will overlap and work, as long as they are the same construct.

        int count = Csmall.AllBasicsRestricted.AliveAndDead.Count;
        var vector2 = Csmall.SafeLocalRotation * Vector3.forward;
        var vector3 = Csmall.SafeLocalRotation * Vector3.right;
        var vector4 = Csmall.SafeLocalRotation * Vector3.up;

        var vector5 = Vector3.zero;
        var localPosition = Csmall.SafeLocalPosition;
        for (var i = 0; i < count; i++)
        {
            var block_to_check = Csmall.AllBasicsRestricted.AliveAndDead[i];
            var val = (Vector3)block_to_check.LocalPosition;

            // The block at the local origin and blocks that ignore overlap are skipped.
            if (val == Vector3.zero || block_to_check.IgnoreOverlapCheck())
            {
                continue;
            }

            // The translation is added in the sub construct's local axes before rotating, not in
            // the main construct's axes.
            vector5 = localPosition + ((val.y + subConstructLocalTranslation.y)*vector4) + ((val.z + subConstructLocalTranslation.z)*vector2) + ((val.x + subConstructLocalTranslation.x)*vector3);

            if (!Cmain.AllBasicsRestricted.IsLocalPositionEmptyOrDeadOrIgnoringCollisions((Vector3i)vector5))
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Same check but with a trial rotation instead of a translation; the current position is kept.
    /// </summary>
    public static bool CheckOverlap(AllConstruct Cmain, SubConstruct Csmall, Quaternion subConstructLocalRotation)
    {
        if (!Csmall.Parent.IsMain) return true; //Overlaps will overlap and work, as long as they are the same construct.

        int count = Csmall.AllBasicsRestricted.AliveAndDead.Count;
        var vector2 = subConstructLocalRotation*Vector3.forward;
        var vector3 = subConstructLocalRotation*Vector3.right;
        var vector4 = subConstructLocalRotation*Vector3.up;

        Vector3 val;

        Vector3 vector5;

        var localPosition = Csmall.SafeLocalPosition;
        for (var i = 0; i < count; i++)
        {
            var block_to_check = Csmall.AllBasicsRestricted.AliveAndDead[i];
            val = (Vector3)block_to_check.LocalPosition;

            if (val == Vector3.zero || block_to_check.IgnoreOverlapCheck())
            {
                continue;
            }

            // The float result is cast to Vector3i, so the block is tested against one whole grid
            // cell.
            vector5 = localPosition + (val.y*vector4) + (val.z*vector2) + (val.x*vector3);

            if (!Cmain.AllBasicsRestricted.IsLocalPositionEmptyOrDeadOrIgnoringCollisions((Vector3i)vector5))
            {
                return false;
            }
        }
        return true;
    }

    public static void ApplyGravity(Rigidbody RB)
    {
        // Gravity depends only on the world height of the centre of mass, pointing straight down.
        float alt = RB.worldCenterOfMass.y;

        // Below SpaceBegins gravity is full 9.81; above it it is scaled by the altitude factor.
        if (alt < WorldSpecification.i.Physics.SpaceBegins)
        {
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
        Vector3 val = new Vector3(0f, -9.81f, 0f);

        // At exactly SpaceBegins gravity is not scaled here, while ApplyGravity does scale it
        // there.
        if (alt > WorldSpecification.i.Physics.SpaceBegins)
        {
            val.y *= GetGravityFactorForAltitde(alt);
        }

        return val;
    }

    /// <summary>
    /// Gets the gravity factor at a given altitude. Between 0 and 1. 
    /// </summary>
    public static float GetGravityFactorForAltitde(float alt)
    {
        return WorldSpecification.i.Physics.GetGravityFactorForAltitude(alt);
    }
}
