/*
 * A utility component for a harpoon cable drum with one tunable value, the cable length, and a
 * fixed health modifier of 1. The upper limit of the length scales with the component's size.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileCableDrum : MissileComponent
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_CableDrum");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.CableDrum;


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
				return _locFile.Get("SpecialName", "Cable drum", true);
			}
		}


		public override string Description
		{
			get
			{
				// The text shows the unscaled BaseHarpoonLength, not the size-scaled maximum set
				// in the constructor.
				return _locFile.Format("SpecialDescription", "Harpoon cable drum providing {0} metres of extra cabling for a harpoon missile", new object[]
				{
					MissileConstants.BaseHarpoonLength
				});
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile cable drum";
			}
		}


		public override float HealthModifier
		{
			get
			{
				return 1f;
			}
		}


		public float CableLength
		{
			get
			{
				return this.parameters[0].Value;
			}
		}


		public MissileCableDrum(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
			// The maximum length grows with size: at Scale 2 it is 2 × BaseHarpoonLength. The
			// default equals that maximum, so a new drum starts full. The minimum is 1 and the
			// step is 1.
			float maxLength = base.Size.Scale * MissileConstants.BaseHarpoonLength;
			float minLength = 1f;
			this.parameters.Add(MissileCableDrum._locFile.Get("Param_CableLength", "Cable length", true), MissileCableDrum._locFile.Get("Param_CableLength_Desc", "The length of cable in this drum. ", true), minLength, maxLength, maxLength, 1f, MissileCableDrum._locFile.Get("Param_CableLength_Format", "{0}m", true));
		}
	}
}
