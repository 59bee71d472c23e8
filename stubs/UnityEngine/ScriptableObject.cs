// Stand-in for the engine's ScriptableObject, written from its callers: a data object; Awake and OnEnable run on creation.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		private static readonly List<ScriptableObject> s_Live = new List<ScriptableObject>();

		/// <summary>
		/// A direct new only adds the instance to the live list and runs no Awake or OnEnable in
		/// this stub; it logs nothing, unlike Unity, which warns that such an object must be made
		/// with CreateInstance instead.
		/// </summary>
		public ScriptableObject()
		{
			lock (s_Live)
			{
				s_Live.Add(this);
			}
		}

		internal static List<ScriptableObject> EngineAllLive()
		{
			lock (s_Live)
			{
				s_Live.RemoveAll(o => o.EngineIsDestroyed);
				return new List<ScriptableObject>(s_Live);
			}
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			return EngineCreateInstance(type, null);
		}

		// An instance whose fields are set (as an asset's are loaded) before its Awake and OnEnable.
		internal static ScriptableObject EngineCreateInstance(Type type, Action<ScriptableObject> load)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			load?.Invoke(so);
			so.RunHook("Awake");
			so.RunHook("OnEnable");
			return so;
		}

		public static ScriptableObject CreateInstance(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type t in a.GetTypes())
				{
					if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t))
					{
						return CreateInstance(t);
					}
				}
			}
			return null;
		}

		private void RunHook(string name)
		{
			for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					m.Invoke(this, null);
					return;
				}
			}
		}

		internal override Object EngineCloneObject()
		{
			Object copy = base.EngineCloneObject();
			lock (s_Live)
			{
				s_Live.Add((ScriptableObject)copy);
			}
			return copy;
		}

		internal override void EngineDestroyNow()
		{
			if (EngineIsDestroyed)
			{
				return;
			}
			RunHook("OnDisable");
			RunHook("OnDestroy");
			base.EngineDestroyNow();
		}
	}
}
