// Replacement for the framework's LexColorAttribute, written from its callers.
using System;

namespace SeltaVel.Localisation.Lex
{
	/// <summary>
	/// Names a color member that text can refer to, with a description of it.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class LexColorAttribute : Attribute
	{
		public LexColorAttribute(string name, string description)
		{
			Name = name;
			Description = description;
		}

		public string Name { get; private set; }

		public string Description { get; private set; }
	}
}
