/*
 * Every frame, puts this object height units above the target at the same x and z, without copying
 * its rotation.
 */
using UnityEngine;

public class follow : MonoBehaviour
{
    public void Update()
    {
        base.transform.position = new Vector3(this.target.position.x, this.target.position.y + this.height, this.target.position.z);
    }

    public void Main()
    {
    }

    public Transform target;

    public float height;
}
