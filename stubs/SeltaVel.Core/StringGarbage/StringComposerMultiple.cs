// Replacement for the framework's StringComposerMultiple (joins a prefix and a value, or fills a format with the value, into a string once, and hands out the same string after), written from its callers.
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
					made = prefix.Contains("{0}") ? string.Format(prefix, value) : prefix + value;
					byValue[value] = made;
				}
				return made;
			}
		}

		public string Make<TValue>(string prefix, TValue value) where TValue : T
		{
			return Make(prefix, (T)value);
		}
	}
}
