// Replacement for the framework's input of a breadboard component, written from its callers.
using System;

namespace SeltaVel.Common.Circuits.ComponentTypes.Bases
{
	/// <summary>
	/// One input of a breadboard component: the value last received, and whether one has been
	/// received since the component last ran.
	/// </summary>
	public class BInput
	{
		public BInput(Component owner, bool latched)
		{
			Owner = owner;
			Latched = latched;
		}

		public Component Owner { get; private set; }

		/// <summary>
		/// A latched input must receive a value before its component may run.
		/// </summary>
		public bool Latched { get; private set; }

		public object Value { get; private set; }

		public bool Ready { get; private set; }

		/// <summary>
		/// True when the input has received a value, or need not.
		/// </summary>
		public bool ReadyToRunOrNotLatched
		{
			get
			{
				return Ready || !Latched;
			}
		}

		public void Receive(object value)
		{
			Value = value;
			Ready = true;
		}

		public void Consume()
		{
			Ready = false;
		}

		/// <summary>
		/// The value received, with a value that is not a number read as nothing.
		/// </summary>
		public float GetCleanFloat()
		{
			float value = GetFloat();
			return float.IsNaN(value) || float.IsInfinity(value) ? 0f : value;
		}

		public float GetFloat()
		{
			if (Value == null)
			{
				return 0f;
			}
			if (Value is bool)
			{
				return (bool)Value ? 1f : 0f;
			}
			return Convert.ToSingle(Value);
		}
	}
}
