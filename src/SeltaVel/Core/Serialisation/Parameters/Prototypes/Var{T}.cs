using System;
using System.Collections.Generic;
using SeltaVel.Core.Response;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A value that tells whoever registered with SetChangeAction each time it changes, passing the
	/// new value, the old one and why it changed.
	/// </summary>
	public class Var<T> : Var
	{
		protected T _us;

		protected string _name = string.Empty;

		private readonly List<Action<T, T, ChangeFunctionCallType>> _changeActions = new List<Action<T, T, ChangeFunctionCallType>>();

		private readonly List<Action<T, ChangeFunctionCallType>> _justSetActions = new List<Action<T, ChangeFunctionCallType>>();

		/// <summary>
		/// Where the value really lives, for a variable made on a backing source; null otherwise.
		/// </summary>
		private readonly IBackingSource<T> _source;

		/// <summary>
		/// The value the variable started with, which Reset returns it to.
		/// </summary>
		public T Initial { get; protected set; }

		/// <summary>
		/// Whether a change with nobody registered to hear it is worth reporting.
		/// </summary>
		public bool ErrorIfNoChangeCallback { get; set; } = true;

		public Var(T initial)
		{
			Initial = initial;
			_us = initial;
		}

		public Var(T initial, PrototypeSystem owner) : this(initial)
		{
			Owner = owner;
		}

		/// <summary>
		/// A variable whose value lives in the source: once the source is linked to its object (see
		/// LinkUp) reads and writes go there; until then the source keeps the value itself.
		/// </summary>
		public Var(IBackingSource<T> source)
		{
			_source = source;
			Initial = source.Get();
			_us = Initial;
		}

		public virtual T Us
		{
			get
			{
				if (_source != null)
				{
					_us = _source.Get();
				}
				return _us;
			}
			set
			{
				// A locked variable keeps its value against ordinary writes.
				if (Locked)
				{
					return;
				}
				Set(value, ChangeFunctionCallType.Change);
			}
		}

		public bool Locked { get; set; }

		/// <summary>The stored value, read without going through Us.</summary>
		public T _Us => _us;

		public T Get => Us;

		public T GetValue()
		{
			return Us;
		}

		public T Variable
		{
			get { return Us; }
			set { Us = value; }
		}

		/// <summary>Whether anyone has registered to hear of changes yet.</summary>
		public bool ChangeActionAlreadySet => _changeActions.Count > 0;

		/// <summary>For a flags enumeration: whether the value holds the flag.</summary>
		public bool CheckFlag(T flag)
		{
			return ((Enum)(object)_us).HasFlag((Enum)(object)flag);
		}

		public override Type ValueType => typeof(T);

		public override object UsObject
		{
			get { return Us; }
			set { Set((T)value, ChangeFunctionCallType.Load); }
		}

		/// <summary>
		/// Sets the value, telling the listeners why when it really changes.
		/// </summary>
		public void Set(T value, ChangeFunctionCallType why)
		{
			T old = _source != null ? _source.Get() : _us;
			_us = value;
			if (_source != null)
			{
				_source.Set(value);
			}
			for (int i = 0; i < _justSetActions.Count; i++)
			{
				_justSetActions[i](value, why);
			}
			if (!EqualityComparer<T>.Default.Equals(old, value))
			{
				CallChangeActions(value, old, why);
				if (Owner != null)
				{
					Owner.SomethingChanged(ChangeResponseType.Default);
				}
			}
		}

		/// <summary>
		/// Sets the value from outside (from a control, another player or a copy). Unless no action
		/// is asked for, the listeners hear of it.
		/// </summary>
		public void ControlSyncType(T value, ChangeResponseType response = ChangeResponseType.Default)
		{
			if (response == ChangeResponseType.NoAction)
			{
				_us = value;
				if (_source != null)
				{
					_source.Set(value);
				}
				return;
			}
			Set(value, ChangeFunctionCallType.External);
		}

		/// <summary>
		/// Registers a listener. With callNow it hears the current value at once; unless
		/// addToExisting, it replaces the listeners registered before.
		/// </summary>
		public void SetChangeAction(Action<T, T, ChangeFunctionCallType> action, bool callNow = false, bool addToExisting = false)
		{
			if (!addToExisting)
			{
				_changeActions.Clear();
			}
			_changeActions.Add(action);
			if (callNow)
			{
				action(_us, _us, ChangeFunctionCallType.FirstTime);
			}
		}

		public void SetChangeAction(Action action, bool callNow = false, bool addToExisting = false)
		{
			SetChangeAction((T newValue, T oldValue, ChangeFunctionCallType why) => action(), callNow, addToExisting);
		}

		/// <summary>
		/// Registers an action told the new value and the reason on every set, even when the value
		/// does not change. With callNow it hears the current value at once; unless addToExisting,
		/// it replaces the actions registered before.
		/// </summary>
		public void SetJustSetAction(Action<T, ChangeFunctionCallType> action, bool callNow = false, bool addToExisting = false)
		{
			if (!addToExisting)
			{
				_justSetActions.Clear();
			}
			_justSetActions.Add(action);
			if (callNow)
			{
				action(Us, ChangeFunctionCallType.FirstTime);
			}
		}

		public override void ClearChangeActions()
		{
			_changeActions.Clear();
			_justSetActions.Clear();
		}

		public override void LinkUp(object source)
		{
			if (_source != null)
			{
				_source.LinkUp(source);
			}
		}

		/// <summary>
		/// Tells the listeners the current value again, as if it had just been set.
		/// </summary>
		public void ForceChangeCallback(ChangeFunctionCallType why)
		{
			CallChangeActions(_us, _us, why);
		}

		public override void Reset()
		{
			Us = Initial;
		}

		/// <summary>
		/// True while the value is still the default.
		/// </summary>
		public override bool RetainsDefaultValue()
		{
			return EqualityComparer<T>.Default.Equals(_us, Initial);
		}

		/// <summary>
		/// Makes another value the default. A variable still holding the old default takes the new
		/// one.
		/// </summary>
		public void AlterDefault(T newDefault)
		{
			bool wasDefault = RetainsDefaultValue();
			Initial = newDefault;
			if (wasDefault)
			{
				Us = newDefault;
			}
		}

		/// <summary>Changes the default only; the current value stays as it is.</summary>
		public void AlterDefaultWithoutModifyingCurrentValue(T newDefault)
		{
			Initial = newDefault;
		}

		protected void CallChangeActions(T newValue, T oldValue, ChangeFunctionCallType why)
		{
			for (int i = 0; i < _changeActions.Count; i++)
			{
				_changeActions[i](newValue, oldValue, why);
			}
		}

		/// <summary>
		/// A variable can stand wherever its value is wanted.
		/// </summary>
		public static implicit operator T(Var<T> variable)
		{
			return variable.Us;
		}

		public override string ToString()
		{
			return _us == null ? string.Empty : _us.ToString();
		}
	}
}
