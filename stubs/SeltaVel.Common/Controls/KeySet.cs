// Replacement for the framework's KeySet, written from its callers.
using System.Collections;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// The keys pressed in one frame, asked about one or two at a time; it remembers whether any
	/// key asked about was pressed.
	/// </summary>
	public class KeySet
	{
		private readonly HashSet<object> _keys = new HashSet<object>();

		public KeySet(IEnumerable keys)
		{
			if (keys == null)
			{
				return;
			}
			foreach (object key in keys)
			{
				_keys.Add(key);
			}
		}

		/// <summary>
		/// True once any key asked about with Is or Both was pressed.
		/// </summary>
		public bool SomethingDone { get; private set; }

		public bool Is(object key)
		{
			bool pressed = _keys.Contains(key);
			if (pressed)
			{
				SomethingDone = true;
			}
			return pressed;
		}

		public bool Both(object first, object second)
		{
			bool firstPressed = Is(first);
			bool secondPressed = Is(second);
			return firstPressed && secondPressed;
		}
	}
}
