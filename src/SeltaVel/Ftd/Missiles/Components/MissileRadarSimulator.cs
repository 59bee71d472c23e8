/*
 * A decoy component whose own choices are a Radar signal type and an UnderWater value of false;
 * any further behaviour comes from MissileDecoy. It uses the same mesh path as the sonar simulator
 * and differs from it only in text, signal type and the UnderWater flag.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Ui;


namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileRadarSimulator : MissileDecoy
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_RadarSimulator");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.RadarSimulator;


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
				return _locFile.Get("SpecialName", "Radar target simulator", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "Emits radio waves that attract radar guided missiles.", true);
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
				return enumSignalType.Radar;
			}
		}


		/// <summary>
		/// Paired with the Radar signal type; the sonar variant returns true here.
		/// </summary>
		protected override bool UnderWater
		{
			get
			{
				return false;
			}
		}


		public MissileRadarSimulator(MissileSize size, UIParameterBag parameterbag) : base(size, parameterbag)
		{
		}
	}
}
