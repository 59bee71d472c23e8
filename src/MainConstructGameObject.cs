/*
 * Gives the construct body a gravity-free rigidbody and moves it through the rigidbody's
 * MovePosition and MoveRotation. DestroyYourself clears the MainConstruct link after the base has
 * cleared AllConstruct.
 */
using SeltaVel.Core;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using UnityEngine;

public class MainConstructGameObject : AllConstructGameObject, IMainConstructGameObject, IAllConstructGameObject
{
	public override void Awake()
	{
		base.Awake();
		// Derived Awake methods call this first and then set isKinematic on the Rigidbody assigned
		// here.
		Rigidbody = gameObject.EnsureComponent<Rigidbody>();
		Rigidbody.useGravity = false;
	}

	public MainConstruct MainConstruct { get; set; }

	public void MainThreadMoveRigidbody(Vector3 position)
	{
		Rigidbody.MovePosition(position);
	}

	public void MainThreadRotateRigidbody(Quaternion newRotation)
	{
		Rigidbody.MoveRotation(newRotation);
	}

	public override void DestroyYourself()
	{
		base.DestroyYourself();
		MainConstruct = null;
	}

	Quaternion IAllConstructGameObject.SafeGlobalRotationToLocalRotation(Quaternion global) => base.SafeGlobalRotationToLocalRotation(global);
}
