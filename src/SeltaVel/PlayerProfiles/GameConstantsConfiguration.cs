using System.Collections.Generic;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// A set of game rule constants, as chosen by a world, a game instance or the player. Each kind
	/// of constant is held once and made with its default the first time it is asked for.
	/// </summary>
	public class GameConstantsConfiguration
	{
		/// <summary>
		/// The constants held, in the order they were first asked for. Stored with the owner.
		/// </summary>
		public List<GameConfigAttribute> Attributes = new List<GameConfigAttribute>();

		public T GetAttribute<T>() where T : GameConfigAttribute, new()
		{
			string key = typeof(T).Name;
			for (int i = 0; i < Attributes.Count; i++)
			{
				GameConfigAttribute held = Attributes[i];
				if (held.Key != key)
				{
					continue;
				}
				T typed = held as T;
				if (typed == null)
				{
					// Read back from a file as the base type: swap in one of the right kind.
					typed = new T();
					typed.CopyFrom(held);
					Attributes[i] = typed;
				}
				return typed;
			}
			T created = new T();
			Attributes.Add(created);
			return created;
		}

		/// <summary>
		/// The constant of the given kind (a GameConfigAttribute subclass), made with its default
		/// if not yet held.
		/// </summary>
		public GameConfigAttribute GetAttribute(System.Type type)
		{
			string key = type.Name;
			for (int i = 0; i < Attributes.Count; i++)
			{
				GameConfigAttribute held = Attributes[i];
				if (held.Key != key)
				{
					continue;
				}
				if (held.GetType() != type)
				{
					GameConfigAttribute typed = (GameConfigAttribute)System.Activator.CreateInstance(type);
					typed.CopyFrom(held);
					Attributes[i] = typed;
					return typed;
				}
				return held;
			}
			GameConfigAttribute created = (GameConfigAttribute)System.Activator.CreateInstance(type);
			Attributes.Add(created);
			return created;
		}

		public float GetValue<T>() where T : GameConfigAttribute, new()
		{
			return GetAttribute<T>().Value;
		}

		/// <summary>
		/// True when any constant here has been set away from its default.
		/// </summary>
		public bool AnythingBeingOverriden()
		{
			foreach (GameConfigAttribute attribute in Attributes)
			{
				if (attribute.Modified)
				{
					return true;
				}
			}
			return false;
		}

		public GameConstantsConfiguration DeepCopy()
		{
			GameConstantsConfiguration copy = new GameConstantsConfiguration();
			foreach (GameConfigAttribute attribute in Attributes)
			{
				GameConfigAttribute clone = (GameConfigAttribute)System.Activator.CreateInstance(attribute.GetType());
				clone.Key = attribute.Key;
				clone.CopyFrom(attribute);
				copy.Attributes.Add(clone);
			}
			return copy;
		}

		/// <summary>
		/// Takes on every constant that the other configuration has set.
		/// </summary>
		public void ApplyModified(GameConstantsConfiguration other)
		{
			foreach (GameConfigAttribute theirs in other.Attributes)
			{
				if (!theirs.Modified)
				{
					continue;
				}
				GameConfigAttribute ours = Find(theirs.Key);
				if (ours == null)
				{
					ours = (GameConfigAttribute)System.Activator.CreateInstance(theirs.GetType());
					ours.Key = theirs.Key;
					Attributes.Add(ours);
				}
				ours.CopyFrom(theirs);
			}
		}

		/// <summary>
		/// Puts every constant back to its default.
		/// </summary>
		public void ResetAll()
		{
			foreach (GameConfigAttribute attribute in Attributes)
			{
				attribute.Reset();
			}
		}

		/// <summary>
		/// After loading: drops empty and repeated entries (the first of a key stays) and turns
		/// entries read back as the base type into their own kind, keeping their values.
		/// </summary>
		public void PostLoadInitiate()
		{
			HashSet<string> seen = new HashSet<string>();
			for (int i = 0; i < Attributes.Count; i++)
			{
				GameConfigAttribute held = Attributes[i];
				if (held == null || !seen.Add(held.Key))
				{
					Attributes.RemoveAt(i);
					i--;
					continue;
				}
				if (held.GetType() == typeof(GameConfigAttribute))
				{
					foreach (System.Type type in typeof(GameConfigAttribute).Assembly.GetTypes())
					{
						if (type.Name == held.Key && type.IsSubclassOf(typeof(GameConfigAttribute)) && !type.IsAbstract)
						{
							GetAttribute(type);
							break;
						}
					}
				}
			}
		}

		private GameConfigAttribute Find(string key)
		{
			foreach (GameConfigAttribute attribute in Attributes)
			{
				if (attribute.Key == key)
				{
					return attribute;
				}
			}
			return null;
		}
	}
}
