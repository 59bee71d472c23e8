using System;
using System.Collections.Generic;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The player's bindings for one set of actions (an enum), saved with the profile. Actions
	/// missing from the saved file get their default binding, so actions added to the game later
	/// still work for old profiles.
	/// </summary>
	public abstract class KeyMap<TInput> : ProfileModule<Dictionary<TInput, KeyDef>> where TInput : struct, Enum
	{
		/// <summary>
		/// The binding an action has when the player has not changed it.
		/// </summary>
		public abstract KeyDef GetDefault(TInput input);

		public KeyDef GetKeyDef(TInput input)
		{
			KeyDef def;
			if (!Internal.TryGetValue(input, out def) || def == null)
			{
				def = GetDefault(input);
				Internal[input] = def;
			}
			return def;
		}

		public void SetKeyDef(TInput input, KeyDef def)
		{
			Internal[input] = def ?? new KeyDef();
		}

		/// <summary>
		/// Puts one action, or with no argument every action, back to its default binding.
		/// </summary>
		public void ResetToDefault(TInput input)
		{
			Internal[input] = GetDefault(input);
		}

		public void ResetToDefaults()
		{
			Internal.Clear();
		}

		public bool IsKey(TInput input, KeyInputEventType type = KeyInputEventType.Pressed, ModifierAllows allows = ModifierAllows.Alt)
		{
			return GetKeyDef(input).IsKey(type, allows);
		}

		/// <summary>
		/// +1 while the positive action's key is held, -1 while the negative's is, 0 for both or
		/// neither. Modifier keys do not matter.
		/// </summary>
		public float GetAxis(TInput positive, TInput negative)
		{
			float value = 0f;
			if (IsKey(positive, KeyInputEventType.Held, ModifierAllows.Either))
			{
				value += 1f;
			}
			if (IsKey(negative, KeyInputEventType.Held, ModifierAllows.Either))
			{
				value -= 1f;
			}
			return value;
		}

		/// <summary>
		/// The action's binding as text for tutorials and hints, such as "Ctrl + Z".
		/// </summary>
		public string DescribeKeyInputSimple(TInput input)
		{
			return GetKeyDef(input).ToString();
		}

		public override void PostLoad(LoadStatus loadStatus)
		{
			if (Internal == null)
			{
				Internal = new Dictionary<TInput, KeyDef>();
			}
		}
	}
}
