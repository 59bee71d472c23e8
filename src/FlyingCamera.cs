/*
 * Builds up a movement force from directional calls, each adding mov along one of the camera's
 * local axes. ApplyForce pushes the total into the Rigidbody, but only when this is not the
 * server. ClearForce resets the total, so it must be called between frames or pushes keep adding
 * up.
 */
using SeltaVel.Core;
using UnityEngine;

public class FlyingCamera : MonoBehaviour
{
    public void ClearForce()
    {
        this.forceVector = new Vector3(0f, 0f, 0f);
    }

    public Vector3 ReturnForce()
    {
        return this.forceVector;
    }

    public void ApplyForce()
    {
        // Only clients move the body here; the server instance leaves the Rigidbody alone.
        if (!Net.IsServer)
        {
            base.transform.GetComponent<Rigidbody>().AddForce(this.forceVector);
        }
    }

    public void Forwards()
    {
        this.forceVector += base.transform.forward * this.mov;
    }

    public void Backwards()
    {
        this.forceVector += -base.transform.forward * this.mov;
    }

    public void SideStepLeft()
    {
        this.forceVector += -base.transform.right * this.mov;
    }

    public void SideStepRight()
    {
        this.forceVector += base.transform.right * this.mov;
    }

    public void Up()
    {
        this.forceVector += base.transform.up * this.mov;
    }

    public void Down()
    {
        this.forceVector += -base.transform.up * this.mov;
    }

    public Vector3 forceVector;

    public float mov = 0.5f;
}
