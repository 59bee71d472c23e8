/*
 * Ammo ejector variant that releases shells from its rear instead of its top, by overriding only
 * the ejection point and direction of AdvAmmoEjector.
 */
using UnityEngine;

public class AdvAmmoEjectorBack : AdvAmmoEjector
{
    public override Vector3 WorldEjectionPoint
    {
        // Two units behind the block along its forward axis, moving backwards, in place of the
        // base one-back, one-up point.
        get => this.GameWorldPosition - this.GameWorldForwards * 2f;
    }

    public override Vector3 WorldEjectionDirection
    {
        get => -this.GameWorldForwards;
    }
}
