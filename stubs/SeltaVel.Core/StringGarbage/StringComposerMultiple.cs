// Replacement for the framework's StringComposerMultiple (joins a prefix and a value into a string once, and hands out the same string after), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.StringGarbage
{
	public class StringComposerMultiple<T>
	{
		readonly Dictionary<string, Dictionary<T, string>> _made = new Dictionary<string, Dictionary<T, string>>();

		public string Make(string prefix, T value)
		{
			lock (_made)
			{
				if (!_made.TryGetValue(prefix, out Dictionary<T, string> byValue))
				{
					byValue = new Dictionary<T, string>();
					_made[prefix] = byValue;
				}
				if (!byValue.TryGetValue(value, out string made))
				{
					made = prefix + value;
					byValue[value] = made;
				}
				return made;
			}
		}
	}
}
