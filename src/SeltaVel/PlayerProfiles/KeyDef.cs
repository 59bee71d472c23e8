using System.Collections.Generic;
using Newtonsoft.Json;
using SeltaVel.Core.Interp;
using UnityEngine;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// One key binding: a key, plus the modifier keys that must be held with it. Saved in the key
	/// map files, so it keeps a parameterless constructor and public fields.
	/// </summary>
	public class KeyDef
	{
		public KeyCode Key = KeyCode.None;

		public KeyMod Mod = KeyMod.None;

		public KeyDef()
		{
		}

		public KeyDef(KeyCode key, KeyMod mod = KeyMod.None)
		{
			Key = key;
			Mod = mod;
		}

		/// <summary>
		/// True when nothing is bound.
		/// </summary>
		[JsonIgnore]
		public bool IsUnbound => Key == KeyCode.None;

		/// <summary>
		/// Whether this binding fires, at the moment given by type, with the other modifier keys
		/// treated as allows says.
		/// </summary>
		public bool IsKey(KeyInputEventType type = KeyInputEventType.Pressed, ModifierAllows allows = ModifierAllows.Alt)
		{
			if (Key == KeyCode.None)
			{
				return false;
			}
			if (!ModifiersMatch(allows))
			{
				return false;
			}
			switch (type)
			{
				case KeyInputEventType.Held:
					return InputWrapper.GetKey(Key);
				case KeyInputEventType.KeyUp:
					return InputWrapper.GetKeyUp(Key);
				default:
					if (InputWrapper.GetKeyDown(Key))
					{
						_pressedAt = Time.time;
						return true;
					}
					return false;
			}
		}

		private float _pressedAt = -1f;

		/// <summary>
		/// Seconds since the key was last seen pressed through IsKey (0 if it never was): read on
		/// release, how long it was held.
		/// </summary>
		public float TimeDownFor => _pressedAt < 0f ? 0f : Time.time - _pressedAt;

		/// <summary>
		/// The modifier keys held right now.
		/// </summary>
		public static KeyMod HeldModifiers()
		{
			KeyMod held = KeyMod.None;
			if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			{
				held |= KeyMod.Shift;
			}
			if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
			{
				held |= KeyMod.Ctrl;
			}
			if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
			{
				held |= KeyMod.Alt;
			}
			return held;
		}

		private bool ModifiersMatch(ModifierAllows allows)
		{
			if (allows == ModifierAllows.Free)
			{
				return true;
			}
			KeyMod held = HeldModifiers();
			KeyMod required = Mod;
			if (allows == ModifierAllows.ControlOn)
			{
				required |= KeyMod.Ctrl;
			}
			if ((held & required) != required)
			{
				return false;
			}
			// A binding to a modifier key itself (LeftShift as "descend", say) is not blocked by
			// that same key being held.
			KeyMod extra = held & ~required & ~ModifierOfKey(Key);
			switch (allows)
			{
				case ModifierAllows.Alt:
					return (extra & ~KeyMod.Alt) == KeyMod.None;
				case ModifierAllows.AllowShift:
				case ModifierAllows.Shift:
					return (extra & ~KeyMod.Shift) == KeyMod.None;
				case ModifierAllows.CtrlAllowsAny:
					return (held & KeyMod.Ctrl) != KeyMod.None || extra == KeyMod.None;
				case ModifierAllows.Either:
					return true;
				default:
					return extra == KeyMod.None;
			}
		}

		private static KeyMod ModifierOfKey(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.LeftShift:
				case KeyCode.RightShift:
					return KeyMod.Shift;
				case KeyCode.LeftControl:
				case KeyCode.RightControl:
					return KeyMod.Ctrl;
				case KeyCode.LeftAlt:
				case KeyCode.RightAlt:
					return KeyMod.Alt;
				default:
					return KeyMod.None;
			}
		}

		/// <summary>
		/// The binding as the player reads it, such as "Ctrl + Z" or "Right mouse button".
		/// </summary>
		public override string ToString()
		{
			return ToString(true);
		}

		/// <summary>
		/// The binding as the player reads it; withModifiers false leaves out the modifier keys.
		/// </summary>
		public string ToString(bool withModifiers)
		{
			string key = KeyName(Key);
			if (!withModifiers || Mod == KeyMod.None)
			{
				return key;
			}
			List<string> parts = new List<string>();
			if ((Mod & KeyMod.Ctrl) != KeyMod.None)
			{
				parts.Add("Ctrl");
			}
			if ((Mod & KeyMod.Shift) != KeyMod.None)
			{
				parts.Add("Shift");
			}
			if ((Mod & KeyMod.Alt) != KeyMod.None)
			{
				parts.Add("Alt");
			}
			parts.Add(key);
			return string.Join(" + ", parts);
		}

		/// <summary>
		/// A readable name for a key.
		/// </summary>
		public static string KeyName(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.None:
					return "Unbound";
				case KeyCode.Mouse0:
					return "Left mouse button";
				case KeyCode.Mouse1:
					return "Right mouse button";
				case KeyCode.Mouse2:
					return "Middle mouse button";
				case KeyCode.Return:
					return "Enter";
				case KeyCode.Escape:
					return "Esc";
				case KeyCode.LeftBracket:
					return "[";
				case KeyCode.RightBracket:
					return "]";
				case KeyCode.Comma:
					return ",";
				case KeyCode.Period:
					return ".";
				case KeyCode.Minus:
					return "-";
				case KeyCode.Equals:
					return "=";
				case KeyCode.Semicolon:
					return ";";
			}
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
			{
				return ((int)(key - KeyCode.Alpha0)).ToString();
			}
			if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9)
			{
				return "Num " + (int)(key - KeyCode.Keypad0);
			}
			if (key >= KeyCode.Mouse3 && key <= KeyCode.Mouse6)
			{
				return "Mouse button " + (int)(key - KeyCode.Mouse0 + 1);
			}
			string name = key.ToString();
			if (name.StartsWith("Keypad"))
			{
				return "Num " + name.Substring(6);
			}
			if (name.StartsWith("Left") && name.Length > 4 && !name.EndsWith("Arrow"))
			{
				return "Left " + name.Substring(4);
			}
			if (name.StartsWith("Right") && name.Length > 5 && !name.EndsWith("Arrow"))
			{
				return "Right " + name.Substring(5);
			}
			return name;
		}

		public override bool Equals(object obj)
		{
			KeyDef other = obj as KeyDef;
			return other != null && other.Key == Key && other.Mod == Mod;
		}

		public override int GetHashCode()
		{
			return ((int)Key * 8) + (int)Mod;
		}
	}
}
