// Replacement for the framework's LexStringAttribute, written from its callers.
using System;

namespace SeltaVel.Localisation.Lex
{
	/// <summary>
	/// Names a string member that text can refer to, with a description of it.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class LexStringAttribute : Attribute
	{
		public LexStringAttribute(string name, string description)
		{
			Name = name;
			Description = description;
		}

		public string Name { get; private set; }

		public string Description { get; private set; }
	}
}
