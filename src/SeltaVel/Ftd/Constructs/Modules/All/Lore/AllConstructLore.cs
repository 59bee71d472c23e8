/*
 * Supplies the shared lore logic with the size bounds of an AllConstruct, read afresh from the
 * construct's minimum and maximum extents on every access.
 */
using SeltaVel.Common.Lore;
using SeltaVel.Core.Types;
using SeltaVel.Modding;



namespace SeltaVel.Ftd.Constructs.Modules.All.Lore
{
	[ConstructModule(typeof(ILore), typeof(ILoreRestricted), true)]
	public class AllConstructLore : ConstructableLore<AllConstruct, Block, BlockPart>
	{
		public override Vector3i MinSize
		{
			get { return _construct.AllBasicsRestricted.GetMin(); }
		}

		public override Vector3i MaxSize
		{
			get { return _construct.AllBasicsRestricted.GetMax(); }
		}

		public AllConstructLore(AllConstruct construct) : base(construct)
		{
		}
	}
}
