/*
 * Server-side force holder: the force is set whole from outside and pushed into the Rigidbody when
 * ApplyForce is called.
 */
using UnityEngine;

public class FlyingCameraServer : MonoBehaviour
{
    public void SetForce(Vector3 force)
    {
        this.forceVector = force;
    }

    public void ApplyForce()
    {
        base.transform.GetComponent<Rigidbody>().AddForce(this.forceVector);
    }

    public Vector3 forceVector;
}
