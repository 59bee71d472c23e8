/*
 * Adds 10 forward speed to two bodies: one by velocity change, one by an equal one-step force.
 */
using UnityEngine;

public class AddForceTest : MonoBehaviour
{
	public Rigidbody builtIn;

	public Rigidbody mine;

	public void Start()
	{
		builtIn.AddForce(Vector3.forward * 10f, ForceMode.VelocityChange);
		mine.AddForce(Vector3.forward * 10f * mine.mass / Time.fixedDeltaTime);
	}

	public void FixedUpdate()
	{
	}
}
