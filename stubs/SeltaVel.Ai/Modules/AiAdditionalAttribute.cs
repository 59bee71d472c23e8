// Replacement for the framework's AiAdditionalAttribute, written from its callers.
using System;

namespace SeltaVel.Ai.Modules
{
	/// <summary>
	/// Marks a class as an AI additional routine: its localisation key, its id, its name and description, and
	/// where it may be used.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class AiAdditionalAttribute : Attribute
	{
		public AiAdditionalAttribute(string locKey, string guid, string name, string description, RoutineUsage usage)
		{
			LocKey = locKey;
			Guid = new Guid(guid);
			Name = name;
			Description = description;
			Usage = usage;
		}

		public string LocKey { get; private set; }

		public Guid Guid { get; private set; }

		public string Name { get; private set; }

		public string Description { get; private set; }

		public RoutineUsage Usage { get; private set; }
	}
}
