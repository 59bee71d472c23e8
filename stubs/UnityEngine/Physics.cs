// Stand-in for the engine's Physics, written from its callers: nothing is in the physics world, so casts and overlaps hit nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		/// <summary>
		/// These settings are only stored here: with no simulation in this stub, changing gravity,
		/// the bounce threshold or the solver values moves nothing, whereas Unity applies them on
		/// every physics step.
		/// </summary>
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static float bounceThreshold { get; set; } = 2f;
		public static float defaultContactOffset { get; set; } = 0.01f;
		public static int defaultSolverIterations { get; set; } = 6;
		public static bool autoSimulation { get; set; } = true;
		public static bool queriesHitTriggers { get; set; } = true;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public const int IgnoreRaycastLayer = 4;
		private static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();
		private static readonly HashSet<long> s_IgnoredLayers = new HashSet<long>();

		private static long Pair(int a, int b)
		{
			return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null)
			{
				return;
			}
			long key = Pair(collider1.GetInstanceID(), collider2.GetInstanceID());
			if (ignore)
			{
				s_IgnoredPairs.Add(key);
			}
			else
			{
				s_IgnoredPairs.Remove(key);
			}
		}

		public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
		{
			return s_IgnoredPairs.Contains(Pair(collider1.GetInstanceID(), collider2.GetInstanceID()));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			IgnoreLayerCollision(layer1, layer2, true);
		}

		/// <summary>
		/// Layers are not range-checked in this stub, so any pair of ints is stored; Unity requires
		/// both layers to lie in 0 to 31.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			long key = Pair(layer1, layer2);
			if (ignore)
			{
				s_IgnoredLayers.Add(key);
			}
			else
			{
				s_IgnoredLayers.Remove(key);
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return s_IgnoredLayers.Contains(Pair(layer1, layer2));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray)
		{
			return false;
		}

		public static bool Raycast(Ray ray, float maxDistance)
		{
			return false;
		}

		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			return new RaycastHit[0];
		}

		/// <summary>
		/// The results buffer is never written and 0 is always returned here, whereas Unity fills
		/// the buffer with the hits found in the scene and returns their count.
		/// </summary>
		public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance)
		{
			return 0;
		}

		public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask)
		{
			return 0;
		}

		public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
		{
			return 0;
		}

		public static bool Linecast(Vector3 start, Vector3 end)
		{
			return false;
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			return false;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			return new RaycastHit[0];
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return new Collider[0];
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return new Collider[0];
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			return new Collider[0];
		}

		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results)
		{
			return 0;
		}

		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
		{
			return 0;
		}

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
		{
			return new Collider[0];
		}

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
		{
			return new Collider[0];
		}

		public static bool CheckSphere(Vector3 position, float radius)
		{
			return false;
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			return false;
		}

		public static bool CheckBox(Vector3 center, Vector3 halfExtents)
		{
			return false;
		}

		/// <summary>
		/// Empty in this stub, so no body moves and no contact is produced; Unity advances the
		/// physics scene by step seconds.
		/// </summary>
		public static void Simulate(float step)
		{
		}

		/// <summary>
		/// Empty here; Unity pushes pending Transform changes into the physics scene so that the
		/// next query sees them.
		/// </summary>
		public static void SyncTransforms()
		{
		}
	}
}
