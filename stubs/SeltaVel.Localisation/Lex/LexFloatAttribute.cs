// Replacement for the framework's LexFloatAttribute, written from its callers.
using System;

namespace SeltaVel.Localisation.Lex
{
	/// <summary>
	/// Names a float member that text can refer to, with a description of it.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class LexFloatAttribute : Attribute
	{
		public LexFloatAttribute(string name, string description)
		{
			Name = name;
			Description = description;
		}

		public string Name { get; private set; }

		public string Description { get; private set; }
	}
}
