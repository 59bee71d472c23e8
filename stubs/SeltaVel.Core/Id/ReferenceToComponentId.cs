// Replacement for the framework's ReferenceToComponentId (a saved link from one moddable component to another), written from its callers.
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.Id
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ReferenceToComponentId
	{
		[JsonProperty]
		public ComponentId Reference { get; set; } = new ComponentId();

		public ReferenceToComponentId()
		{
		}

		public ReferenceToComponentId(ComponentId reference)
		{
			Reference = reference;
		}

		public bool IsValidReference => Reference != null && Reference.Guid != Guid.Empty;

		public void Set(ComponentId reference)
		{
			Reference = reference;
		}

		public void ClearReference()
		{
			Reference = null;
		}

		public ReferenceToComponentId Copy()
		{
			return new ReferenceToComponentId(Reference);
		}
	}
}
