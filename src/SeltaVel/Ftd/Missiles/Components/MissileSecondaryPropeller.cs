/*
 * A MissilePropeller variant that only overrides fixed values. It belongs to the SecondaryThruster
 * category, has a drag modifier of 5 and a mass modifier of 3, and its launch speed is 0. All
 * propulsion behaviour comes from the base class.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Ui;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileSecondaryPropeller : MissilePropeller
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_SecondaryPropeller");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.PropellerSecondary;


		public override enumMissileComponentCategory Category
		{
			get
			{
				return enumMissileComponentCategory.SecondaryThruster;
			}
		}


		public override string Name
		{
			get
			{
				return _locFile.Get("SpecialName", "Secondary torp. prop.", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "Same as the torpedo propeller, but can be used with a missile thruster.", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile propeller";
			}
		}


		protected override float DragModifier
		{
			get
			{
				return 5f;
			}
		}


		protected override float MassModifier
		{
			get
			{
				return 3f;
			}
		}


		/// <summary>
		/// Returns zero, so this component adds no launch speed.
		/// </summary>
		public override float LaunchSpeed
		{
			get
			{
				return 0f;
			}
		}


		public MissileSecondaryPropeller(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
		}
	}
}
