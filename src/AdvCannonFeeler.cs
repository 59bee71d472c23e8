/*
 * Feeler for advanced cannon networks. It carries the autoloader direction, the last shell rack
 * met and a rail magnet flag. Its constructor copies the governing block's position and rotation
 * into the MeshMaker fields.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Modding;

using UnityEngine;

public sealed class AdvCannonFeeler : GenericFeeler<AdvCannonNode>
{
    public AdvCannonFeeler(AdvCannonNode sender) : base(sender)
    {
        this.MeshMakerLocalPosition = sender.GoverningBlock.LocalPosition;
        this.MeshMakerLocalRotation = sender.GoverningBlock.LocalRotation;
    }

    public Vector3i autoloaderLocalDirection;

    public IShellRackModel lastShellRack;

    public bool lastRailMagnetCapacityAdded;

    public Vector3i MeshMakerLocalPosition;

    public Quaternion MeshMakerLocalRotation;
}
