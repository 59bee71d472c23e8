namespace SeltaVel.Ftd.Missiles.Blueprints
{
	/// <summary>
	/// Base numbers that missile parts scale by their size (efficiency, area, volume and scale
	/// modifiers) and by their settings. Masses are per standard module, speeds in metres per
	/// second, ranges and lengths in metres, errors in degrees, times in seconds.
	/// CiwsDamageMultiplier is the game's own figure (release notes 2.9.8: "CIWS damage multiplier
	/// down from 2.5x to 2x") and UsefulDecoyCount (2.5.3: "each missile rolls 10 separate decoy
	/// strength reductions"); every other number here is a PLACEHOLDER CHOSEN HERE, as nothing in
	/// the code fixes it.
	/// </summary>
	public static class MissileConstants
	{
		/// <summary>
		/// Number of decoy signal channels a missile tracks; missile ids are folded onto them. Ten,
		/// as the 2.5.3 change log says (each missile rolls 10 decoy strength reductions).
		/// </summary>
		public const int UsefulDecoyCount = 10;

		/// <summary>
		/// How many times as much damage missiles and CRAM shells take from anti-missile (CIWS)
		/// fire, and how much wider such fire is cast against them.
		/// </summary>
		public static float CiwsDamageMultiplier = 2f;

		public static float CiwsDiameterMultiplier = 2f;

		/// <summary>
		/// Reload time of a missile one metre long; it grows with the square root of length.
		/// </summary>
		public static float BaseReloadTime = 3f;

		public static float BaseAmmoCost = 5f;

		public static float BaseHealth = 50f;

		public static float BaseMass = 0.05f;

		public static float BaseDrag = 0.005f;

		public static float BaseAngularDrag = 0.2f;

		public static float BaseFuel = 5000f;

		/// <summary>
		/// Thrust limit of a standard thruster; propellers get two thirds of it and short range
		/// thrusters one and a half times it.
		/// </summary>
		public static float BaseThrustLimit = 1000f;

		/// <summary>
		/// Detection range per thrust to the power 0.4.
		/// </summary>
		public static float BaseThrustDetectionRange = 30f;

		public static float TurnThrusterStrength = 1f;

		public static float TurnThrusterFuelUse = 50f;

		public static float TurnThrusterInacc = 0.1f;

		public static float BaseFragDamage = 1500f;

		public static float BaseInterceptorRange = 20f;

		public static float BaseHarpoonLength = 100f;

		public static float BaseHarpoonStrength = 1000f;

		public static float WinchForcePerPower = 5f;

		public static float BaseMagnetForce = 500f;

		public static float BaseMagnetRange = 100f;

		/// <summary>
		/// Signal strength of a standard decoy; buoys give half of it.
		/// </summary>
		public static float BaseDecoySignalStrength = 1000f;

		/// <summary>
		/// Processing power a remote guidance part of scale 1 (medium) uses; one of scale 0.5 uses a sixth.
		/// </summary>
		public static float BaseRemoteGPP = 1f;

		/// <summary>
		/// Guidance error with no processing power left, and per interference to the power 0.4.
		/// </summary>
		public static float BaseRemoteError = 10f;

		public static float BaseInterferenceError = 2f;

		/// <summary>
		/// Error a laser seeker gets from smoke that halves the light reaching it.
		/// </summary>
		public static float BaseSmokeError = 10f;

		/// <summary>
		/// Speed at which a missile dropped as a bomb leaves its launch pad.
		/// </summary>
		public static float BombDropSpeed = 1f;

		/// <summary>
		/// Blast and EMP damage per unit of HE or EMP load at efficiency 1.
		/// </summary>
		public static float BaseExplosiveDamage = 1000f;

		public static float BaseEmpDamage = 1000f;

		/// <summary>
		/// Impact damage per metre per second at volume modifier 1, and its armour piercing; each
		/// thumper head adds ThumperHeadThumpBonus times the base, and any thumper head multiplies
		/// the armour piercing.
		/// </summary>
		public static float BaseThumpPerMs = 5f;

		public static float ThumperHeadThumpBonus = 2f;

		public static float BaseThumpAP = 10f;

		public static float ThumperHeadAPMultiplier = 2f;

		/// <summary>
		/// Turning: a body without fins turns BaseTurnRate degrees per second; fins and turning
		/// thrusters add turn factor times strength times BaseTurnRatePerFactor, in full from
		/// FullTurnSpeed metres per second up.
		/// </summary>
		public static float BaseTurnRate = 5f;

		public static float FinTurnStrength = 1f;

		public static float BaseTurnRatePerFactor = 200f;

		public static float FullTurnSpeed = 100f;
	}
}
