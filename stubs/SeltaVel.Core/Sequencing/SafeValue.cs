// Replacement for the framework's SafeValue (a value written by one thread and read whole by any other), written from its callers.
namespace SeltaVel.Core.Sequencing
{
	public class SafeValue<T>
	{
		readonly object _sync = new object();
		T _value;

		/// <summary>The last value set (the type's default until one is).</summary>
		public T Value
		{
			get
			{
				lock (_sync)
				{
					return _value;
				}
			}
		}

		public void SetNewValue(T value)
		{
			lock (_sync)
			{
				_value = value;
			}
		}
	}
}
