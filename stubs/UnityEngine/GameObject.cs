// Stand-in for the engine's GameObject, written from its callers: components, active state, tag, layer, Find,
// and the copy that Instantiate makes of a whole hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		private static readonly HashSet<GameObject> s_Scene = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
		private readonly List<Component> m_Components = new List<Component>();
		private Transform m_Transform;
		private bool m_ActiveSelf = true;
		private bool m_IsAsset;
		internal bool EngineIsPlaceholder;
		// Kept when a scene loads (DontDestroyOnLoad).
		internal bool EngineKeptOnLoad;
		private string m_Tag = "Untagged";

		public GameObject()
			: this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			AttachComponent(m_Transform);
			lock (s_Scene)
			{
				s_Scene.Add(this);
			}
		}

		public GameObject(string name, params Type[] components)
			: this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		private GameObject(string name, bool bare)
		{
			this.name = name;
		}

		// A placeholder asset (a loaded prefab): not in the scene, so its behaviours do not run until copied.
		internal static GameObject EngineCreateAsset(string name)
		{
			GameObject go = new GameObject(name, true);
			go.m_IsAsset = true;
			go.m_Transform = new Transform();
			go.AttachComponent(go.m_Transform);
			return go;
		}

		internal static List<GameObject> EngineAllInScene()
		{
			lock (s_Scene)
			{
				return new List<GameObject>(s_Scene);
			}
		}

		internal List<Component> EngineComponentList
		{
			get { return m_Components; }
		}

		internal bool EngineIsAsset
		{
			get { return m_IsAsset; }
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is stored here; Unity throws a UnityException when the tag is not defined
			// in the tag manager, and FindGameObjectsWithTag throws likewise, while here such tags
			// simply match nothing.
			set { m_Tag = value; }
		}

		/// <summary>
		/// Any int is kept; Unity accepts only layers 0 to 31 and logs an error for others.
		/// </summary>
		public int layer { get; set; }

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_IsAsset || EngineIsDestroyed)
				{
					return false;
				}
				Transform parent = m_Transform != null ? m_Transform.parent : null;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now)
			{
				EnginePropagateActive(now);
			}
		}

		internal void EnginePropagateActive(bool active)
		{
			foreach (Component c in new List<Component>(m_Components))
			{
				if (!c.EngineIsDestroyed)
				{
					c.EngineOnHierarchyActiveChanged(active);
				}
			}
			if (m_Transform == null)
			{
				return;
			}
			foreach (Transform child in m_Transform.EngineChildList())
			{
				if (child.gameObject.m_ActiveSelf)
				{
					child.gameObject.EnginePropagateActive(active);
				}
			}
		}

		private void AttachComponent(Component c)
		{
			c.EngineAttach(this);
			m_Components.Add(c);
		}

		internal void EngineRemoveComponent(Component c)
		{
			m_Components.Remove(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// DisallowMultipleComponent is not checked, so a second copy of such a component is always
		/// added; Unity refuses it and returns null.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				throw new ArgumentException("AddComponent asking for invalid type " + componentType);
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				AddRequired(req.m_Type0);
				AddRequired(req.m_Type1);
				AddRequired(req.m_Type2);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			if (c is RectTransform && !(m_Transform is RectTransform))
			{
				// A RectTransform takes the place of the object's Transform, as a UI object's transform is its RectTransform.
				m_Transform.EngineHandOver((Transform)c);
				m_Components.Remove(m_Transform);
				m_Transform = (Transform)c;
			}
			AttachComponent(c);
			c.EngineOnAdded();
			return c;
		}

		private void AddRequired(Type type)
		{
			if (type != null && !type.IsAbstract && GetComponent(type) == null)
			{
				AddComponent(type);
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return EngineIsPlaceholder ? (T)(object)PlaceholderPart(typeof(T)) : default(T);
		}

		// A placeholder stands for a prefab whose art is not shipped: the engine's own parts asked of it (renderers,
		// particle systems, animators...) are blank ones, a renderer with a blank material; the game's own behaviours
		// are never made up.
		private Component PlaceholderPart(Type type)
		{
			if (type.IsAbstract || type == typeof(Camera) || !typeof(Component).IsAssignableFrom(type) || type.Namespace == null || !type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal))
			{
				return null;
			}
			Component part = AddComponent(type);
			if (part is Renderer renderer)
			{
				renderer.sharedMaterial = new Material(Shader.Find("Standard"));
			}
			return part;
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return EngineIsPlaceholder ? PlaceholderPart(type) : null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (c.GetType().Name == type || c.GetType().FullName == type)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			GetComponents(result);
			return result.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components)
			{
				if (c is T)
				{
					results.Add((T)(object)c);
				}
			}
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> result = new List<Component>();
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					result.Add(c);
				}
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> all = new List<T>();
			CollectInChildren(all, includeInactive, true);
			return all.Count > 0 ? all[0] : default(T);
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> all = new List<T>();
			CollectInChildren(all, includeInactive, false);
			return all.ToArray();
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			GetComponentsInChildren(false, results);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			CollectInChildren(results, includeInactive, false);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> all = new List<Component>();
			CollectInChildren(all, includeInactive, false);
			return all.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		private bool CollectInChildren<T>(List<T> results, bool includeInactive, bool firstOnly)
		{
			if (includeInactive || activeInHierarchy || m_IsAsset)
			{
				foreach (Component c in m_Components)
				{
					if (c is T)
					{
						results.Add((T)(object)c);
						if (firstOnly)
						{
							return true;
						}
					}
				}
			}
			foreach (Transform child in m_Transform.EngineChildList())
			{
				if (child.gameObject.CollectInChildren(results, includeInactive, firstOnly) && firstOnly)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Inactive objects are searched too, whereas Unity's GetComponentInParent without
		/// includeInactive skips components on inactive objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				Component found = t.gameObject.GetComponent(type);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInParent<T>()
		{
			return GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				if (includeInactive || t.gameObject.activeInHierarchy)
				{
					result.AddRange(t.gameObject.GetComponents<T>());
				}
			}
			return result.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>
		/// Behaviours are called whether or not this object is active in the hierarchy; Unity sends
		/// no message to inactive objects.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in new List<Component>(m_Components))
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.EngineIsDestroyed)
				{
					received |= mb.EngineCallByName(methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// The options argument is ignored and every level is sent with DontRequireReceiver, so no
		/// error is ever logged when nothing answers, unlike Unity with RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// As with SendMessageUpwards, options never reach the calls, so RequireReceiver logs no
		/// error when no object in the tree answers, where Unity would.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in m_Transform.EngineChildList())
			{
				if (child.gameObject.activeInHierarchy)
				{
					child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in EngineAllInScene())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (slash < 0)
				{
					if (go.name == first)
					{
						return go;
					}
				}
				else if (go.transform.parent == null && go.name == first)
				{
					Transform found = go.transform.Find(path.Substring(slash + 1));
					if (found != null && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in EngineAllInScene())
			{
				if (go.activeInHierarchy && go.m_Tag == tag)
				{
					result.Add(go);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// The mesh is left empty and no material is set, and every type but Sphere and Capsule
		/// gets a BoxCollider; Unity gives a real shape and default material, a CapsuleCollider to
		/// Cylinder and a MeshCollider to Plane and Quad.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			go.AddComponent<MeshRenderer>();
			switch (type)
			{
				case PrimitiveType.Sphere:
					go.AddComponent<SphereCollider>();
					break;
				case PrimitiveType.Capsule:
					go.AddComponent<CapsuleCollider>();
					break;
				default:
					go.AddComponent<BoxCollider>();
					break;
			}
			return go;
		}

		internal override void EngineDestroyNow()
		{
			if (EngineIsDestroyed)
			{
				return;
			}
			foreach (Transform child in m_Transform.EngineChildList())
			{
				child.gameObject.EngineDestroyNow();
			}
			for (int i = m_Components.Count - 1; i >= 0; i--)
			{
				if (i < m_Components.Count && !(m_Components[i] is Transform))
				{
					m_Components[i].EngineDestroyNow();
				}
			}
			m_Transform.EngineDetachFromParent();
			m_Transform.EngineMarkDestroyed();
			lock (s_Scene)
			{
				s_Scene.Remove(this);
			}
			EngineMarkDestroyed();
		}

		internal override Object EngineCloneObject()
		{
			Dictionary<object, object> map;
			GameObject copy = EngineCloneWithMap(out map);
			return copy;
		}

		// Copies this hierarchy into the scene; the map pairs every original object with its copy.
		internal GameObject EngineCloneWithMap(out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>();
			GameObject copy = CloneHierarchy(map);
			copy.name = name + "(Clone)";
			foreach (object value in new List<object>(map.Values))
			{
				Component comp = value as Component;
				if (comp != null && !(comp is Transform))
				{
					RemapFields(comp, map);
				}
			}
			copy.Register();
			if (copy.activeInHierarchy)
			{
				copy.RunAddedTree();
			}
			return copy;
		}

		private GameObject CloneHierarchy(Dictionary<object, object> map)
		{
			GameObject g = new GameObject(name, true);
			map[this] = g;
			g.m_ActiveSelf = m_ActiveSelf;
			g.m_Tag = m_Tag;
			g.EngineIsPlaceholder = EngineIsPlaceholder;
			g.layer = layer;
			g.isStatic = isStatic;
			g.hideFlags = hideFlags;
			foreach (Component c in m_Components)
			{
				Component cc = c.EngineCloneComponent();
				g.AttachComponent(cc);
				map[c] = cc;
				if (cc is Transform)
				{
					g.m_Transform = (Transform)cc;
				}
			}
			foreach (Transform child in m_Transform.EngineChildList())
			{
				GameObject childCopy = child.gameObject.CloneHierarchy(map);
				childCopy.m_Transform.EngineAttachTo(g.m_Transform);
			}
			return g;
		}

		/// <summary>
		/// Only fields that hold a copied object directly, arrays and List&lt;T&gt; are remapped;
		/// references inside nested serializable classes or other collections still point at the
		/// original hierarchy, whereas Unity's Instantiate remaps those as well.
		/// </summary>
		private static void RemapFields(Component comp, Dictionary<object, object> map)
		{
			for (Type t = comp.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(comp);
					if (value == null)
					{
						continue;
					}
					object mapped;
					if (map.TryGetValue(value, out mapped))
					{
						f.SetValue(comp, mapped);
					}
					else if (value is Array)
					{
						Array copy = (Array)((Array)value).Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							object item = copy.GetValue(i);
							if (item != null && !(item is ValueType) && map.TryGetValue(item, out mapped))
							{
								copy.SetValue(mapped, i);
							}
						}
						f.SetValue(comp, copy);
					}
					else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = (IList)Activator.CreateInstance(value.GetType());
						foreach (object item in (IList)value)
						{
							copy.Add(item != null && !(item is ValueType) && map.TryGetValue(item, out mapped) ? mapped : item);
						}
						f.SetValue(comp, copy);
					}
				}
			}
		}

		// Takes this hierarchy out of the scene as an asset (a prefab the start gives the engine): its behaviours run only in
		// its copies.
		internal void EngineMakeAsset()
		{
			m_IsAsset = true;
			lock (s_Scene)
			{
				s_Scene.Remove(this);
			}
			foreach (Transform child in m_Transform.EngineChildList())
			{
				child.gameObject.EngineMakeAsset();
			}
		}

		private void Register()
		{
			m_IsAsset = false;
			lock (s_Scene)
			{
				s_Scene.Add(this);
			}
			foreach (Transform child in m_Transform.EngineChildList())
			{
				child.gameObject.Register();
			}
		}

		private void RunAddedTree()
		{
			foreach (Component c in new List<Component>(m_Components))
			{
				if (!c.EngineIsDestroyed && activeInHierarchy)
				{
					c.EngineOnAdded();
				}
			}
			foreach (Transform child in m_Transform.EngineChildList())
			{
				if (child.gameObject.activeInHierarchy)
				{
					child.gameObject.RunAddedTree();
				}
			}
		}
	}
}
