/*
 * Structure body with a kinematic rigidbody and no network state exchange.
 */
using SeltaVel.Core.Help;
using UnityEngine;

public class StructureGameObject : MainConstructGameObject
{
    public override void Awake()
    {
        base.Awake();
        Rigidbody.isKinematic = true;
    }

	public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {}
}
