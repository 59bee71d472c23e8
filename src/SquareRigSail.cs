/*
 * Square-rig sail whose mast scale is neither halved nor padded, and whose forward force points
 * along whichever side axis faces the wind.
 */
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

public class SquareRigSail : Sail
{
    public override enumSailType GetSailType()
    {
        return enumSailType.squareRig;
    }
    public override void Do()
    {
        this.myTransform.localScale = new Vector3(this.size.x, (this.size.y * this.mastWinch), this.size.z * this.boomWinch + 0.5f);
        this.area = this.size.y * this.mastWinch * this.size.z * this.boomWinch;
    }

    public override Vector3 GetForwardForceDirection()
    {
        // Wind exactly perpendicular to right, a dot product of 0, picks the left side.
        if(Vector3.Dot(myTransform.right, WorldSpecification.i.Physics.WindDirectionAndMagnitude) <= 0f)
            return -myTransform.right;
        else
            return myTransform.right;
    }
}
