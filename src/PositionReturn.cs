/*
 * Follows a construct's position at a chosen reference point and remembers the last non-zero
 * point. That point is the fallback when the construct is gone or no usable point exists. The
 * rotating subclass adds the construct's main-thread rotation and builds a local-to-world matrix
 * from both.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using UnityEngine;
using SeltaVel.Core.Unity;

/// <summary>
/// Returns a construct position (object to follow)
/// </summary>
public class PositionReturnConstruct : PositionReturnAbstract
{
    /// <summary>
    /// Last non-zero position returned; it stays zero until one is seen.
    /// </summary>
    Vector3 _lastPosition = Vector3.zero;
    
    protected AllConstruct _c;
    protected PositionReturnConstructReferenceSelection _pointSelection;
    
    public PositionReturnConstruct(AllConstruct C, PositionReturnConstructReferenceSelection pointSelection = PositionReturnConstructReferenceSelection.SafePosition)
    {
        _c = C;
        _pointSelection = pointSelection;
    }
    
    public override bool Valid
    {
        // Becomes false after CleanUp clears the construct, or once the construct no longer
        // exists.
        get { return _c != null && _c.Exists; }
    }

    public override void CleanUp()
    {
        _c = null;
    }

    public override Vector3 Position
    {
        get
        {
            if (Valid)
            {
                switch (_pointSelection)
                {
                    case PositionReturnConstructReferenceSelection.SafePosition:
                        return UpdateLast(_c.SafePosition);
                    
                    case PositionReturnConstructReferenceSelection.Gcom:
                        // Below this simulation mass the centre of mass is not used, and the last
                        // position is returned instead.
                        if (_c.PartPhysicsRestricted.MassInterface.TotalMass.UnitySimulationMass >=
                            0.0005f)
                        {
                            return UpdateLast(_c.PartPhysicsRestricted.MassInterface.GCOM);
                        }

                        return _lastPosition;
                    
                    case PositionReturnConstructReferenceSelection.MainConstruct:
                        return UpdateLast(_c.iMain.CentreOfMass);

                    case PositionReturnConstructReferenceSelection.Core:
                        return UpdateLast(_c.MainThreadPosition);
                    
                    default:
                        // Unknown selections return the last position without updating it.
                        return _lastPosition;
                }
            }

            return _lastPosition;
        }
    }

    private Vector3 UpdateLast(Vector3 now)
    {
        // A zero vector is returned but not stored, so a later fallback still gives the last real
        // position.
        if (now != Vector3.zero)
        {
            _lastPosition = now;
        }
        return now;
    }
}

/// <summary>
/// Returns a construct position and rotation (object to follow)
/// </summary>
public class PositionAndRotationReturnConstruct : PositionReturnConstruct, IPositionAndRotationReturn
{
    public PositionAndRotationReturnConstruct(AllConstruct C, PositionReturnConstructReferenceSelection pointSelection) : base(C, pointSelection)
    {
    }

    public Quaternion Rotation
    {
        get
        {
            if (Valid)
            {
                return _c.MainThreadRotation;
            }

            // An invalid construct gives the identity rotation, while Position then gives its last
            // known point.
            return Quaternion.identity;
        }
    }

    public Matrix4x4 localToWorldMatrix
    {
        get
        {
            // Builds the matrix by writing into a shared Transformer instance and reading its
            // matrix back straight away.
            Transformer.Instance.position = Position;
            Transformer.Instance.rotation = Rotation;
            return Transformer.Instance.localToWorldMatrix;
        }
    }
}
