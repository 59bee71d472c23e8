// Stand-in for the engine's Object, written from its callers: names, ids, Destroy, Instantiate that copies,
// and a destroyed object that compares equal to null.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextInstanceID;
		private int m_InstanceID;
		private bool m_Destroyed;
		private string m_Name = "";

		public Object()
		{
			m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
		}

		public string name
		{
			get { return EngineGetName(); }
			set { EngineSetName(value ?? ""); }
		}

		// A component's name is its GameObject's; other objects keep their own.
		internal virtual string EngineGetName()
		{
			return m_Name;
		}

		internal virtual void EngineSetName(string value)
		{
			m_Name = value;
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		internal bool EngineIsDestroyed
		{
			get { return m_Destroyed; }
		}

		internal void EngineMarkDestroyed()
		{
			m_Destroyed = true;
		}

		// Tears the object down now; GameObject and Component add their own work.
		internal virtual void EngineDestroyNow()
		{
			m_Destroyed = true;
		}

		// Makes the copy that Instantiate hands back.
		internal virtual Object EngineCloneObject()
		{
			Object copy = EngineCopyWithNewId();
			copy.m_Name = m_Name + "(Clone)";
			return copy;
		}

		// A field-for-field copy under a new id.
		internal Object EngineCopyWithNewId()
		{
			// Every field, serialised or not, is copied as it stands, references included, where
			// the engine's Instantiate copies only serialised data.
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
			copy.m_Destroyed = false;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
			{
				return;
			}
			FrameLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
			{
				return;
			}
			obj.EngineDestroyNow();
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			// allowDestroyingAssets is ignored here; the engine refuses to destroy an asset unless
			// it is true.
			DestroyImmediate(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				// Any GameObject is flagged here, even a child, where the engine keeps only root
				// objects and warns about the others.
				go.EngineKeptOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			return original.EngineCloneObject();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, position, rotation, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			Object copy = Instantiate(original);
			Transform t = TransformOf(copy);
			if (t != null)
			{
				if (parent != null)
				{
					t.SetParent(parent, false);
				}
				t.SetPositionAndRotation(position, rotation);
			}
			return copy;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Instantiate(original, parent, false);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			Object copy = Instantiate(original);
			Transform t = TransformOf(copy);
			if (t != null && parent != null)
			{
				t.SetParent(parent, instantiateInWorldSpace);
			}
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		private static Transform TransformOf(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				return go.transform;
			}
			Component c = obj as Component;
			if (c != null)
			{
				return c.transform;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				result[i] = (T)found[i];
			}
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in GameObject.EngineAllInScene())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					result.Add(go);
				}
				foreach (Component c in go.EngineComponentList)
				{
					if (type.IsInstanceOfType(c))
					{
						result.Add(c);
					}
				}
			}
			foreach (ScriptableObject so in ScriptableObject.EngineAllLive())
			{
				if (type.IsInstanceOfType(so))
				{
					result.Add(so);
				}
			}
			return result.ToArray();
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object))
			{
				return false;
			}
			return this == o;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}
