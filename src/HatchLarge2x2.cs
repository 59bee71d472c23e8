/*
 * Builds and animates a large 2x2 hatch by wrapping the carried hatch mesh in a pivot object. The
 * pivot sits at the block's pose plus an axis offset, the mesh sits at the opposite offset inside
 * it, so at rest the mesh is at the block and rotating the pivot swings it about the offset hinge.
 */
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Ftd.Constructs.Modules;
using UnityEngine;

public class HatchLarge2x2 : HatchAbstract {
    protected override int ConnectionType => 6;

    public override float OpeningTime => 4f;

    /// <summary>
    /// Equal and opposite to HatchMeshOffset, so at zero rotation the two cancel and the mesh rests
    /// at the block's position.
    /// </summary>
    protected Vector3 HatchAxisOffset = new Vector3(0f, -0.3f, -0.2f);
    protected Vector3 HatchMeshOffset = new Vector3(0f, 0.3f, 0.2f);

    protected ICarriedObjectReference Hatch;
    protected Transform wrapper;
    protected List<Color> _colors = new List<Color>();

    protected override void InitHatchObjects() {
        this.Hatch = CarryThisWithUs(0, LevelOfDetail.High);
        // Makes the carried object's position relative to this block rather than to the vehicle.
        this.Hatch.SetLocalPosition(this.Hatch.LocalInVehiclePosition - this.LocalPosition);
        SetColor(color);
        var trans = this.Hatch.ObjectItself.transform;
        // Helper placed at the block's world pose, so the wrapper's local offsets are measured in
        // the block's frame.
        Transform oldParent = (new GameObject()).transform;
        oldParent.SetParent(trans.parent, false);
        oldParent.rotation = this.GameWorldRotation;
        oldParent.position = this.GameWorldPosition;

        this.wrapper = (new GameObject()).transform;
        this.wrapper.SetParent(oldParent, false);
        this.wrapper.localRotation = Quaternion.identity;
        this.wrapper.localPosition = this.HatchAxisOffset;

        // Keeps the world pose while reparenting, then the local position is overwritten with the
        // mesh offset.
        trans.SetParent(this.wrapper, true);
        trans.localPosition = this.HatchMeshOffset;
    }

    /// <summary>
    /// Rotates the hinge about its local X axis: openFraction 0 gives 0 degrees, 0.5 gives 45, 1
    /// gives 90.
    /// </summary>
    protected override void UpdateHatchObjectPosition(float openFraction) => this.wrapper.localRotation = Quaternion.Euler(Mathf.LerpAngle(0f, 90f, openFraction), 0f, 0f);
}
