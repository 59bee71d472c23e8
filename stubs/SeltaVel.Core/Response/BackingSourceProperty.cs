// Replacement for the framework's BackingSourceProperty, written from its callers.
using System.Reflection;

namespace SeltaVel.Core.Response
{
	/// <summary>
	/// A value kept in the named property of an object of type TSource. Until an object is linked
	/// it keeps the value itself.
	/// </summary>
	public class BackingSourceProperty<T, TSource> : IBackingSource<T> where TSource : class
	{
		private readonly PropertyInfo _property;

		private TSource _source;

		private T _value;

		public BackingSourceProperty(string propertyName)
		{
			PropertyName = propertyName;
			_property = typeof(TSource).GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
		}

		public string PropertyName { get; }

		public bool Linked => _source != null;

		/// <summary>
		/// From now on reads and writes go to this object; objects of another type are ignored.
		/// </summary>
		public void LinkUp(object source)
		{
			TSource typed = source as TSource;
			if (typed != null)
			{
				_source = typed;
			}
		}

		public T Get()
		{
			if (_source != null && _property != null)
			{
				return (T)_property.GetValue(_source);
			}
			return _value;
		}

		public void Set(T value)
		{
			if (_source != null && _property != null && _property.CanWrite)
			{
				_property.SetValue(_source, value);
				return;
			}
			_value = value;
		}
	}
}
