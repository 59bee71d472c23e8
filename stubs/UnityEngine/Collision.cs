// Stand-in for the engine's Collision, written from its callers: what touched what (the stand-in reports no collisions).
using System;

namespace UnityEngine
{
	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public Vector3 impulse { get; set; }
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public int contactCount { get { return contacts.Length; } }
		public ContactPoint GetContact(int index) { return contacts[index]; }
	}
}
