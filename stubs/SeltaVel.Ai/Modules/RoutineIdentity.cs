// Replacement for the framework's identity of an AI routine, written from the callers of AiBaseAbstract.OurId.
using System;
using SeltaVel.Core.Id;

namespace SeltaVel.Ai.Modules
{
	/// <summary>
	/// The id and name an AI routine is known by.
	/// </summary>
	public class RoutineIdentity
	{
		public Guid Guid { get; set; }

		public string Name { get; set; } = string.Empty;

		public static implicit operator ComponentId(RoutineIdentity identity)
		{
			return identity == null ? null : new ComponentId(identity.Guid, identity.Name);
		}

		/// <summary>
		/// The identity itself, as a setting's value is read.
		/// </summary>
		public RoutineIdentity Us
		{
			get
			{
				return this;
			}
		}
	}
}
