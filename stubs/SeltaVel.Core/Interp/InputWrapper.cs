// Replacement for the framework's InputWrapper (the input read by the game, with simulated key hits added), written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Interp
{
	/// <summary>
	/// The engine's key input, with the simulated key hits given to it: a hit reads as the key going down (and held)
	/// in the frame after it was given, as a press does, and is gone after that frame.
	/// </summary>
	public static class InputWrapper
	{
		static readonly List<KeyValuePair<KeyInjectorProvideAHitOnThisKey, int>> Injectors = new List<KeyValuePair<KeyInjectorProvideAHitOnThisKey, int>>();

		public static void AddInjector(KeyInjectorProvideAHitOnThisKey injector)
		{
			Injectors.Add(new KeyValuePair<KeyInjectorProvideAHitOnThisKey, int>(injector, Time.frameCount + 1));
		}

		public static bool GetKey(KeyCode key)
		{
			return Input.GetKey(key) || IsHit(key);
		}

		static readonly Dictionary<KeyCode, int> ReadDown = new Dictionary<KeyCode, int>();

		public static bool GetKeyDown(KeyCode key)
		{
			bool down = Input.GetKeyDown(key) || IsHit(key);
			if (down)
			{
				ReadDown[key] = Time.frameCount;
			}
			return down;
		}

		/// <summary>Whether the game's key reading has seen the key go down this frame.</summary>
		public static bool WasReadDown(KeyCode key)
		{
			return ReadDown.TryGetValue(key, out int frame) && frame == Time.frameCount;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return Input.GetKeyUp(key);
		}

		static bool IsHit(KeyCode key)
		{
			Injectors.RemoveAll(hit => hit.Value < Time.frameCount);
			return Injectors.Exists(hit => hit.Key.Key == key && hit.Value == Time.frameCount);
		}
	}
}
