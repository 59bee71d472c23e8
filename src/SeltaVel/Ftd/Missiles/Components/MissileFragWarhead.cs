/*
 * A warhead component with a Frag load and two angle parameters shaping the fragment cone. Its
 * HealthModifier follows the load type. ConeAngle and ElevOffset read their parameters by index,
 * so the order of the constructor's Add calls fixes which value each returns.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Ui;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileFragWarhead : MissileComponent
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_FragWarhead");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.FragWarhead;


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
				return _locFile.Get("SpecialName", "Frag warhead", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "Fragmentation Warhead. This will detonate and launch razor sharp fragments into a cone of your chosing.", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile frag warhead";
			}
		}


		public override float HealthModifier
		{
			get
			{
				return this.LoadType.HealthModifier;
			}
		}


		public override MissileLoad LoadType
		{
			get
			{
				return MissileLoad.Frag;
			}
		}


		/// <summary>
		/// Index 0 is the cone angle: 1 to 180 degrees, default 60, step 0.1.
		/// </summary>
		public float ConeAngle
		{
			get
			{
				return this.parameters[0].Value;
			}
		}


		/// <summary>
		/// Index 1 is the elevation offset of the cone: -90 to 90 degrees, default 0, step 0.1.
		/// </summary>
		public float ElevOffset
		{
			get
			{
				return this.parameters[1].Value;
			}
		}


		public MissileFragWarhead(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
			// The cone angle is added first to become index 0; the elevation offset then becomes
			// index 1.
			this.parameters.Add(MissileFragWarhead._locFile.Get("Param_FragConeAngle", "Frag cone angle", true), MissileFragWarhead._locFile.Get("Param_FragConeAngle_Desc", "Cone in which the warhead will release fragments", true), 1f, 180f, 60f, 0.1f, MissileFragWarhead._locFile.Get("Param_FragConeAngle_Format", "{0}°", true));
			this.parameters.Add(MissileFragWarhead._locFile.Get("Param_FragElevOffset", "Frag elevation offset", true), MissileFragWarhead._locFile.Get("Param_FragElevOffset_Desc", "Fragment cone focus will be rotated from straight forward by this angle", true), -90f, 90f, 0f, 0.1f, MissileFragWarhead._locFile.Get("Param_FragElevOffset_Format", "{0}°", true));
		}
	}
}
