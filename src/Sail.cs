/*
 * Unity component holding a sail's size, winch fractions, derived area and the latest force
 * vectors set by other code. Size or winch changes take effect only after a main-thread dispatch
 * runs Do, which rescales the transform and recomputes area. Unchanged values skip the dispatch.
 */
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

public class Sail : MonoBehaviour, ICallback
{
    public Transform myTransform;
    public Vector3 size = Vector3.one;
    public float boomWinch = 1f;
    public float mastWinch = 1f;
    public float area = 0.5f;
    public Vector3 goodForce = new Vector3();
    public Vector3 badForce = new Vector3();
    public Vector3 windForce = new Vector3();

    public virtual enumSailType GetSailType()
    {
        return enumSailType.threePoint;
    }
    public void CleanUp()
    {
    }

    public void Awake()
    {
        myTransform = transform;

        FindBones();
    }	

    public void SetGoodBadWind(Vector3 good, Vector3 bad, Vector3 wind)
    {
        goodForce = good;
        badForce = bad;
        windForce = wind;
    }
    public virtual Vector3 GetForwardForceDirection()
    {
        return myTransform.forward;
    }
    public void SetSailSize(Vector3 size)
    {
        if(size != this.size)
        {
            this.size = size;
            GameEvents.Callbacks.DispatchToMainThread(this);
        }
    }
    public void SetWinchSettings(float boom, float mast)
    {
        if(boom != boomWinch || mast != mastWinch)
        {
            boomWinch = boom;
            mastWinch = mast;
            GameEvents.Callbacks.DispatchToMainThread(this);
        }
    }
    public Vector3 GetCentralPosition()
    {
        // Moves back along forward by half the boom times its winch, and up by half the mast times
        // its winch; for example, z=4 with boom winch 0.5 moves back 1.
        return myTransform.position - myTransform.forward*(size.z/2f)*boomWinch + myTransform.up*(size.y/2f)*mastWinch;
    }
    public virtual void SailForce(float force)
    {
    }

    public virtual void FindBones()
    {
    }

    public float getUprightFactor()
    {
        // Gives 1 when the right axis is horizontal and 0 when it is vertical; for example,
        // right.y 0.6 gives sqrt(0.64)=0.8.
        float a = myTransform.right.y;
        return Mathf.Sqrt (Mathf.Clamp01 (1f-a*a));
    }

    [MainThread("This is the main thread callback")]
    public virtual void Do()
    {
        // Mast height is halved, and both axes add 0.5, so a zero winch still leaves 0.5 scale.
        // Area uses the unpadded values; for example, y=2, z=3 and both winches at 0.5 gives 1.5.
        myTransform.localScale = new Vector3(size.x, size.y/2f * mastWinch + 0.5f, size.z * boomWinch + 0.5f);
        area = size.y * mastWinch * size.z * boomWinch;

    }
}
