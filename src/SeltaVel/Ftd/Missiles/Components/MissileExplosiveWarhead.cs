/*
 * A warhead component that declares an HE load, a mesh and its text, and has no tunable
 * parameters. Its HealthModifier is taken from the load type, so changing LoadType also changes
 * the component's health.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Ui;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileExplosiveWarhead : MissileComponent
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_ExplosiveWarhead");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.ExplosiveWarhead;


		public override enumMissileComponentCategory Category
		{
			get
			{
				return enumMissileComponentCategory.Warhead;
			}
		}


		public override string Name
		{
			get
			{
				return _locFile.Get("SpecialName", "Explosive warhead", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "Explosive Warhead. The explosion is localised at the average position.", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile explosive warhead";
			}
		}


		public override float HealthModifier
		{
			get
			{
				// Derived from LoadType rather than a fixed number, so both properties stay in
				// step.
				return this.LoadType.HealthModifier;
			}
		}


		public override MissileLoad LoadType
		{
			get
			{
				return MissileLoad.HE;
			}
		}


		public MissileExplosiveWarhead(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
		}
	}
}
