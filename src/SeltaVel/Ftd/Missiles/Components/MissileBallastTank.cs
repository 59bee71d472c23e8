/*
 * A utility component that carries no flight logic of its own: it declares its catalogue text,
 * mesh and volume and exposes two UI-tuned values. The first value is a float depth
 * (FloatHeightDecrease) and the second a buoyancy force relative to gravity (BuoyancyModifier).
 * Each property reads its parameter by position in the parameter list, so the order of the Add
 * calls in the constructor fixes which value each property returns.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Ui;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileBallastTank : MissileComponent
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_BallastTank");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.BallastTank;


		public override enumMissileComponentCategory Category
		{
			get
			{
				return enumMissileComponentCategory.Utility;
			}
		}


		public override string Name
		{
			get
			{
				return _locFile.Get("SpecialName", "Ballast tank", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "The ballast tanks has 2 modifiers: Depth and Buoyancy. The Depth modifier ranges from 0 to 500 and modifies the depth at which the missile will float. The Buoyancy modifier modifies the buoyancy of the missile to either float (positive value), neutral (0) or sink (negative value). Leaving both modifier values at 0 will result in a neutral buoyancy missile which is useful for making torpedoes.", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile ballast";
			}
		}


		protected override float VolumeUnitsFilled
		{
			get
			{
				// Fixed at half the small size's volume modifier, independent of this component's
				// Size.
				return MissileSize.S.VolumeModifier * 0.5f;
			}
		}


		/// <summary>
		/// Index 0 is the float-depth parameter: 0 to 500 metres, default 0, step 0.1.
		/// </summary>
		public float FloatHeightDecrease
		{
			get
			{
				return this.parameters[0].Value;
			}
		}


		/// <summary>
		/// Index 1 is the final buoyancy parameter: -0.5 to 0.5, default 0, step 0.01.
		/// </summary>
		public float BuoyancyModifier
		{
			get
			{
				return this.parameters[1].Value;
			}
		}


		public MissileBallastTank(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
			// Adding the depth parameter first makes it index 0. Swapping these two calls would
			// swap the values the two properties return.
			this.parameters.Add(MissileBallastTank._locFile.Get("Param_FloatDepth", "Float depth (0 to ignore)", true), MissileBallastTank._locFile.Get("Param_FloatDepth_Desc", "Ballast will adjust buoyancy to keep the missile at this depth(overrides buoyancy change)", true), 0f, 500f, 0f, 0.1f, MissileBallastTank._locFile.Get("Param_FloatDepth_Format", "{0}m", true));
			this.parameters.Add(MissileBallastTank._locFile.Get("Param_FinalBuoyancy", "Final buoyancy", true), MissileBallastTank._locFile.Get("Param_FinalBuoyancy_Desc", "Final torpedo buoyancy force, relative to gravity. -0.5: half gravity, 0: neutral, 0.5: half gravity applied upwards. Missile without ballast is 0.1", true), -0.5f, 0.5f, 0f, 0.01f, MissileBallastTank._locFile.Get("Param_FinalBuoyancy_Format", "{0}", true));
		}
	}
}
