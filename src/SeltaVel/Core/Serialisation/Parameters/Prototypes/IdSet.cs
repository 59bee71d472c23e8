using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// What a block is known by: its name, its id number, and the flags kept with them.
	/// </summary>
	public class IdSet : PrototypeSystem
	{
		/// <summary>
		/// Saves at or before this version were made before faces restricted attachment (v3.1.0),
		/// so their blocks are exempted from it when loaded.
		/// </summary>
		public static readonly Version ignoreFacesRestrictionLastVersion = new Version(3, 1, 0);

		public IdSet(uint uniqueId) : base(uniqueId)
		{
		}

		public VarBlockName Name { get; set; } = new VarBlockName(string.Empty);

		public VarId Id { get; set; } = new VarId(0);

		public Var<bool> IgnoreFacesRestriction { get; set; } = new VarBool(false);

		public Var<bool> Endangered { get; set; } = new VarBool(false);

		/// <summary>
		/// The name to show: the block's name when it has one, otherwise (with idWhenUnnamed) its id.
		/// </summary>
		public string ParseName(bool idWhenUnnamed = true)
		{
			if (!string.IsNullOrEmpty(Name.Us))
			{
				return Name.Us;
			}
			return idWhenUnnamed ? Id.Us.ToString() : string.Empty;
		}
	}
}
