/*
 * A nose component declaring an HE load, a low drag modifier of 0.2, and one tunable penetration
 * factor. Unlike the warhead components, it keeps the base HealthModifier instead of deriving it
 * from the load type.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Ui;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileShapedChargeHead : MissileComponent
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_ShapedChargeHead");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.ShapedChargeHead;


		public override enumMissileComponentCategory Category
		{
			get
			{
				return enumMissileComponentCategory.Nose;
			}
		}


		public override string Name
		{
			get
			{
				return _locFile.Get("SpecialName", "Shaped charge head", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "Uses all immediately connected explosive warheads to blast a stream of super heated armour piercing copper into the target", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile thumper head";
			}
		}


		protected override float DragModifier
		{
			get
			{
				return 0.2f;
			}
		}


		public override MissileLoad LoadType
		{
			get
			{
				return MissileLoad.HE;
			}
		}


		/// <summary>
		/// Index 0 is the only parameter: 0.5 to 1, default 0.5, step 0.1, shown without a format
		/// string.
		/// </summary>
		public float PenetrationFactor
		{
			get
			{
				return this.parameters[0].Value;
			}
		}


		public MissileShapedChargeHead(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
			this.parameters.Add(MissileShapedChargeHead._locFile.Get("Param_PenFactor", "Penetration factor", true), MissileShapedChargeHead._locFile.Get("Param_PenFactor_Desc", "Changes the balance between fragment count and penetration metric", true), 0.5f, 1f, 0.5f, 0.1f, null);
		}
	}
}
