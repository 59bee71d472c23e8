/*
 * Sub-construct body whose network serialisation hook sends and reads nothing.
 */
using SeltaVel.Core.Help;
using UnityEngine;

public class SubConstructGameObject : AllConstructGameObject
{
	public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {}
}
