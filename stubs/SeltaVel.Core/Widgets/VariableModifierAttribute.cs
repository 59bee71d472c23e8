// Replacement for the framework's VariableModifier attribute (how a setting is saved and sent), written from its callers.
using System;

namespace SeltaVel.Core.Widgets
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class VariableModifierAttribute : Attribute
	{
		public SaveModifier Modifier { get; }

		/// <summary>True when the setting is copied along with the object.</summary>
		public bool Copy { get; }

		/// <summary>True when the setting is sent over the network.</summary>
		public bool Networked { get; }

		public VariableModifierAttribute(SaveModifier modifier = SaveModifier.None, bool copy = false, bool networked = false)
		{
			Modifier = modifier;
			Copy = copy;
			Networked = networked;
		}
	}
}
