/*
 * Unity-side body of a construct. Awake adds a network view that observes this object and creates
 * a child transform, and ParentUp later places sub-construct bodies under that transform.
 * Transform changes made here are followed by Cache. Collisions are forwarded to the linked
 * AllConstruct, and DestroyYourself drops that link after the base teardown.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

public class AllConstructGameObject : ThreadedGameObject, IAllConstructGameObject
{
	public void LeaveJustYaw()
	{
		// Keeps only the yaw from the local Euler angles, so pitch and roll become zero.
		Vector3 localEulerAngles = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(0f, localEulerAngles.y, 0f);
	}

	public void MainThreadRotate(int i, float f, int i2, Space self)
	{
		myTransform.Rotate(i, f, i2, Space.Self);
		Cache();
	}

	public AllConstruct AllConstruct { get; set; }

	public override void Awake()
	{
		base.Awake();
		gameObject.tag = "Constructable";
		NetworkView networkView = gameObject.AddComponent<NetworkView>();
		networkView.observed = this;
		networkView.stateSynchronization = NetworkStateSynchronization.Unreliable;
		// ParentUp on a child construct reparents into this transform, so the transform has to
		// exist before any child is attached.
		SubconstructableParent = Aux.CreateChildTransformIfItDoesntExist(myTransform, "SUB CONSTRUCT PARENT").transform;
	}

	public Transform SubconstructableParent { get; private set; }

    Quaternion IAllConstructGameObject.SafeGlobalRotationToLocalRotation(Quaternion global) => base.SafeGlobalRotationToLocalRotation(global);

    public void OnCollisionEnter(Collision collision)
	{
        AllConstruct?.Collisions?.OnCollisionEnter(collision);
	}

	public void ParentUp(IAllConstructGameObject parent, Vector3 localPos, Quaternion localRot)
	{
		myTransform.parent = parent.SubconstructableParent;
		myTransform.localPosition = localPos;
		myTransform.localRotation = localRot;
		Cache();
	}

	public override void DestroyYourself()
	{
		base.DestroyYourself();
		AllConstruct = null;
	}

	public T GetComponent<T>() where T : Component
	{
		return gameObject.GetComponent<T>();
	}

	public T AddComponent<T>() where T : Component
	{
		return gameObject.AddComponent<T>();
	}
}
