// Stand-in for the engine's MonoBehaviour, written from its callers: the magic methods (found by reflection,
// cached per type) and coroutines, run by FrameLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal sealed class EngineHooks
		{
			public MethodInfo Awake;
			public MethodInfo OnEnable;
			public MethodInfo Start;
			public MethodInfo Update;
			public MethodInfo FixedUpdate;
			public MethodInfo LateUpdate;
			public MethodInfo OnGUI;
			public MethodInfo OnDisable;
			public MethodInfo OnDestroy;
			public MethodInfo OnApplicationQuit;
		}

		private static readonly Dictionary<Type, EngineHooks> s_Hooks = new Dictionary<Type, EngineHooks>();
		private static readonly Dictionary<string, MethodInfo> s_ByName = new Dictionary<string, MethodInfo>();

		internal bool EngineAwoken;
		internal bool EngineStarted;
		internal bool EngineEnabled;
		internal List<Coroutine> EngineCoroutines = new List<Coroutine>();
		internal EngineHooks EngineMethods;

		public bool useGUILayout { get; set; } = true;

		internal static EngineHooks EngineHooksFor(Type type)
		{
			lock (s_Hooks)
			{
				EngineHooks hooks;
				if (!s_Hooks.TryGetValue(type, out hooks))
				{
					hooks = new EngineHooks();
					hooks.Awake = Find(type, "Awake");
					hooks.OnEnable = Find(type, "OnEnable");
					hooks.Start = Find(type, "Start");
					hooks.Update = Find(type, "Update");
					hooks.FixedUpdate = Find(type, "FixedUpdate");
					hooks.LateUpdate = Find(type, "LateUpdate");
					hooks.OnGUI = Find(type, "OnGUI");
					hooks.OnDisable = Find(type, "OnDisable");
					hooks.OnDestroy = Find(type, "OnDestroy");
					hooks.OnApplicationQuit = Find(type, "OnApplicationQuit");
					s_Hooks[type] = hooks;
				}
				return hooks;
			}
		}

		private static MethodInfo Find(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					return m;
				}
			}
			return null;
		}

		private static MethodInfo FindByName(Type type, string name, object value)
		{
			string key = type.FullName + "::" + name + "::" + (value == null ? "" : value.GetType().FullName);
			lock (s_ByName)
			{
				MethodInfo found;
				if (s_ByName.TryGetValue(key, out found))
				{
					return found;
				}
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name)
						{
							continue;
						}
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
						{
							found = m;
							break;
						}
					}
				}
				s_ByName[key] = found;
				return found;
			}
		}

		// Calls a method of this behaviour by its name (SendMessage, Invoke); says whether there was one.
		internal bool EngineCallByName(string methodName, object value)
		{
			MethodInfo m = FindByName(GetType(), methodName, value);
			if (m == null)
			{
				return false;
			}
			object result = EngineCall(m, m.GetParameters().Length == 0 ? null : new object[] { value });
			if (result is IEnumerator)
			{
				StartCoroutine((IEnumerator)result);
			}
			return true;
		}

		internal object EngineCall(MethodInfo method)
		{
			return EngineCall(method, null);
		}

		private object EngineCall(MethodInfo method, object[] args)
		{
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal override void EngineOnAdded()
		{
			EngineMethods = EngineHooksFor(GetType());
			if (gameObject.activeInHierarchy)
			{
				RunAwakeAndEnable();
			}
		}

		internal override void EngineOnHierarchyActiveChanged(bool active)
		{
			if (active)
			{
				RunAwakeAndEnable();
			}
			else
			{
				RunDisable();
				StopAllCoroutines();
			}
		}

		internal override void EngineOnEnabledChanged(bool value)
		{
			if (!EngineAwoken || !gameObject.activeInHierarchy)
			{
				return;
			}
			if (value)
			{
				RunEnable();
			}
			else
			{
				RunDisable();
			}
		}

		private void RunAwakeAndEnable()
		{
			if (EngineMethods == null)
			{
				EngineMethods = EngineHooksFor(GetType());
			}
			if (!EngineAwoken)
			{
				EngineAwoken = true;
				FrameLoop.Register(this);
				EngineCall(EngineMethods.Awake);
				if (EngineIsDestroyed)
				{
					return;
				}
			}
			if (enabled && gameObject.activeInHierarchy)
			{
				RunEnable();
			}
		}

		private void RunEnable()
		{
			if (EngineEnabled)
			{
				return;
			}
			EngineEnabled = true;
			EngineCall(EngineMethods.OnEnable);
		}

		private void RunDisable()
		{
			if (!EngineEnabled)
			{
				return;
			}
			EngineEnabled = false;
			EngineCall(EngineMethods.OnDisable);
		}

		internal override void EngineDestroyNow()
		{
			if (EngineIsDestroyed)
			{
				return;
			}
			RunDisable();
			if (EngineAwoken)
			{
				EngineCall(EngineMethods.OnDestroy);
			}
			StopAllCoroutines();
			FrameLoop.Unregister(this);
			base.EngineDestroyNow();
		}

		// As the engine does, a copy is a new instance that gets the serialised fields: public ones and those marked
		// [SerializeField], less [NonSerialized] ones.
		internal override Component EngineCloneComponent()
		{
			MonoBehaviour copy = (MonoBehaviour)Activator.CreateInstance(GetType(), true);
			copy.EngineCopyEnabledFrom(this);
			copy.hideFlags = hideFlags;
			copy.useGUILayout = useGUILayout;
			for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))
					{
						continue;
					}
					// Each field's value is copied as it stands, so a serialised list, array or
					// class instance ends up shared with the original, and references to objects
					// inside the copied hierarchy still point at the originals. The engine
					// deep-copies serialised data, remaps such references to the clones, and
					// leaves fields of types it does not serialise, such as a Dictionary, at their
					// new-instance values.
					f.SetValue(copy, f.GetValue(this));
				}
			}
			return copy;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			Coroutine c = new Coroutine(this, routine);
			EngineCoroutines.Add(c);
			FrameLoop.Register(this);
			c.Advance();
			if (c.Done)
			{
				EngineCoroutines.Remove(c);
			}
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = FindByName(GetType(), methodName, value);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = EngineCall(m, m.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
			if (routine == null)
			{
				return null;
			}
			Coroutine c = StartCoroutine(routine);
			c.MethodName = methodName;
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in EngineCoroutines.ToArray())
			{
				if (ReferenceEquals(c.Routine, routine))
				{
					c.Done = true;
					EngineCoroutines.Remove(c);
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.Done = true;
				EngineCoroutines.Remove(routine);
			}
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineCoroutines.ToArray())
			{
				if (c.MethodName == methodName)
				{
					c.Done = true;
					EngineCoroutines.Remove(c);
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineCoroutines.ToArray())
			{
				c.Done = true;
			}
			EngineCoroutines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			FrameLoop.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			FrameLoop.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			FrameLoop.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			FrameLoop.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return FrameLoop.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return FrameLoop.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
