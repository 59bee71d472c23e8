// Replacement for the framework's output of a breadboard component, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Circuits.ComponentTypes.Bases
{
	/// <summary>
	/// One output of a breadboard component: the value last set on it, passed to every input linked to it.
	/// </summary>
	public class AOutput
	{
		public AOutput(Component owner, bool latched)
		{
			Owner = owner;
			Latched = latched;
		}

		public Component Owner { get; private set; }

		public bool Latched { get; private set; }

		public object Value { get; private set; }

		public List<BInput> Links { get; } = new List<BInput>();

		public void SetValue<T>(T value)
		{
			Value = value;
			foreach (BInput input in Links)
			{
				input.Receive(value);
			}
		}

		public float GetFloat()
		{
			return Value == null ? 0f : Convert.ToSingle(Value);
		}

		public void LinkTo(BInput input)
		{
			if (!Links.Contains(input))
			{
				Links.Add(input);
			}
		}
	}
}
