//  R_Blocks.cs
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Effects.Creators.Lasers;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Particles;
using SeltaVel.Effects.Creators.SimpleFlashes;

/// <summary>
/// The R blocks is used to store references to the resources prepared by unity that will be used by the block classes.
/// Set up this way to make unity specific resources easier to find and modify.
/// </summary>
public class R_Blocks
{
		/// <summary>
		/// Each field is a static loader bound to a path under R_Blocks and shared by every block
		/// that reads it. None of the fields is readonly, so reassigning one affects all users at
		/// once.
		/// </summary>
		public	static ComponentLoader<Tractor_Beam> TractorBeam = new ComponentLoader<Tractor_Beam>("R_Blocks/Tractor_Beam"); 
		
		public	static GameObjectLoader IonBeam = new GameObjectLoader("R_Blocks/Ion Beam");
		/// <summary>
		/// Component loaders name the component type in their generic argument, while
		/// GameObjectLoader fields such as IonBeam carry no such type.
		/// </summary>
		public	static ComponentLoader<LaserBeam> LaserBeamForSimpleLaser = new ComponentLoader<LaserBeam>("R_Blocks/SimpleLaserLaserBeam"); 
				
		public static ComponentLoader<Flag> Flag = new ComponentLoader<Flag>("R_Blocks/Flag");
		/// <summary>
		/// Gauge is written with its full namespace, unlike the other types here, which come from
		/// the using directives.
		/// </summary>
		public static ComponentLoader<SeltaVel.Blocks.Decorative.Display.Gauge> Gauge = new ComponentLoader<SeltaVel.Blocks.Decorative.Display.Gauge>("R_Blocks/Gauge");
		public static ComponentLoader<MuzzleFlasher> AdvCannonFlasher = new ComponentLoader<MuzzleFlasher>("R_Blocks/AdvCannonFlasher"); 
		public static GameObjectLoader GaugeCoolerWhiteSmoke = new GameObjectLoader("R_Blocks/GaugeCoolerWhiteSmoke");

		/// <summary>
		/// The material loader takes a second argument, true, as do the other material loaders in
		/// these resource classes.
		/// </summary>
		public static MaterialLoader RopeLineMaterial = new MaterialLoader("R_Blocks/RopeLineMaterial", true);

		public static ComponentLoader<HotAirBalloon> Balloon = new ComponentLoader<HotAirBalloon> ("R_Blocks/Balloon");
		public static GameObjectLoader RepairTentacleVisual = new GameObjectLoader("R_Blocks/RepairTentacleVisual");
		
		/// <summary>
		/// The repair effects are split across three separate assets: the tentacle visual, this
		/// lightning component and the repair bug below.
		/// </summary>
		public static ComponentLoader<LightningBolt> RepairLightning = new ComponentLoader<LightningBolt> ("R_Blocks/RepairLightning");
		public static ComponentLoader<ParticleCannonEffect> ParticleCannonParticle = new ComponentLoader<ParticleCannonEffect>("R_Blocks/ParticleCannonParticle");
		public static ComponentLoader<ParticleCannonMeleeEffect> ParticleCannonMeleeParticle = new ComponentLoader<ParticleCannonMeleeEffect>("R_Blocks/ParticleCannonMeleeParticle");
		
		
		public static GameObjectLoader FortressTurbineGreenSmoke = new GameObjectLoader ("R_Blocks/FortressTurbineGreenSmoke");
		public static GameObjectLoader JetControllerParticles = new GameObjectLoader("R_Blocks/JetControllerParticles");
		public static GameObjectLoader LightFittingLight = new GameObjectLoader("R_Blocks/LightFittingLight");
		public static GameObjectLoader LightDirectionalFittingLight = new GameObjectLoader("R_Blocks/LightDirectionalFittingLight");
		public static GameObjectLoader ShieldProjectorShield = new GameObjectLoader("R_Blocks/ShieldProjectorShield");
		public static GameObjectLoader SignPostSign = new GameObjectLoader("R_Blocks/SignPostSign");
		
		public static GameObjectLoader HologramProjector = new GameObjectLoader("R_Blocks/HologramProjector");
		public static GameObjectLoader VideoChannel = new GameObjectLoader("R_Blocks/VideoChannel");
		public static GameObjectLoader VideoBlock = new GameObjectLoader("R_Blocks/VideoBlock");
		
		public static GameObjectLoader PosterHolderPoster = new GameObjectLoader("R_Blocks/PosterHolderPoster");
		
		/// <summary>
		/// The two sail fields load different component types. SailBlockSail loads a
		/// ThreePointSail, not a SquareRigSail.
		/// </summary>
		public static ComponentLoader<SquareRigSail> SquareRigSail = new ComponentLoader<SquareRigSail>("R_Blocks/SquareRigSail");
		public static ComponentLoader<ThreePointSail> SailBlockSail = new ComponentLoader<ThreePointSail>("R_Blocks/SailBlockSail");
		
		public static ComponentLoader<RepairBug> RepairBug = new ComponentLoader<RepairBug>("R_Blocks/RepairBug");
		
		/// <summary>
		/// Paths are passed verbatim, spaces included, so renaming the asset means editing this
		/// string exactly.
		/// </summary>
		public static GameObjectLoader RailGunFireEffect = new GameObjectLoader("R_Blocks/rail gun fire effect");
		public static GameObjectLoader RailGunMagnetEffect = new GameObjectLoader("R_Blocks/rail gun magnet effect");
		
		/// <summary>
		/// The shader goes through LoaderSimple because a Shader is an asset rather than a
		/// component or a game object.
		/// </summary>
		public static LoaderSimple<UnityEngine.Shader> ProjectorShader = new LoaderSimple<UnityEngine.Shader>("R_Blocks/TransparentDiffuse");
}
