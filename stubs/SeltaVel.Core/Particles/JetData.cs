// Replacement for the framework's JetData (a jet's saved settings: its custom smoke colour), written from its callers.
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Core.Particles
{
	public class JetData : PrototypeSystem
	{
		public JetData(uint uniqueId) : base(uniqueId)
		{
		}

		/// <summary>The smoke colour; an alpha above 0.2 means the custom colour is used.</summary>
		public VarColor SmokeColor { get; set; } = new VarColor(new Color(0.5f, 0.5f, 0.5f, 0f));
	}
}
