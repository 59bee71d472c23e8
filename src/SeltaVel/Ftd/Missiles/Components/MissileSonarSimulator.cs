/*
 * A decoy component whose own choices are a Sonar signal type and an UnderWater value of true; any
 * further behaviour comes from MissileDecoy. It shares its mesh path with the radar simulator.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Ui;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileSonarSimulator : MissileDecoy
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_SonarSimulator");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.SonarSimulator;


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
				return _locFile.Get("SpecialName", "Sonar target simulator", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "Emits sound that attracts sonar guided torpedos.", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile sticky flare";
			}
		}


		public override enumSignalType SignalType
		{
			get
			{
				return enumSignalType.Sonar;
			}
		}


		/// <summary>
		/// Paired with the Sonar signal type; the radar variant returns false here.
		/// </summary>
		protected override bool UnderWater
		{
			get
			{
				return true;
			}
		}


		public MissileSonarSimulator(MissileSize size, UIParameterBag parameterbag) : base(size, parameterbag)
		{
		}
	}
}
