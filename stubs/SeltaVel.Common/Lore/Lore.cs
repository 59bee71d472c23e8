// Replacement for the framework's Lore, written from its callers.
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// One lore label of a construct: where it sits in the construct and when it is shown.
	/// </summary>
	public class Lore : PrototypeSystem
	{
		public Lore() : base(0u)
		{
		}

		public Var<float> X { get; } = new Var<float>(0f);

		public Var<float> Y { get; } = new Var<float>(0f);

		public Var<float> Z { get; } = new Var<float>(0f);

		public Var<VisibilityFlags> VisibilityOptions { get; } = new Var<VisibilityFlags>(VisibilityFlags.None);

		public Var<DisableMode> DisablingMode { get; } = new Var<DisableMode>(DisableMode.None);

		/// <summary>
		/// How far from its anchor the label is drawn.
		/// </summary>
		public float LabelDistance { get; set; } = 2f;

		/// <summary>
		/// How opaque the label is drawn, from 0 to 1.
		/// </summary>
		public float Alpha { get; set; } = 1f;

		/// <summary>
		/// The frame in which the label was last the nearest the centre of view.
		/// </summary>
		public int IsClosestFrame { get; set; }

		/// <summary>
		/// Hidden until the construct is next loaded.
		/// </summary>
		public bool DisabledForNow { get; set; }

		/// <summary>
		/// Whether this is the label nearest the centre of view.
		/// </summary>
		public bool IsClosest { get; set; }

		/// <summary>
		/// The lore module of the construct this label belongs to.
		/// </summary>
		public ILoreRestricted LoreManager { get; set; }
	}
}
