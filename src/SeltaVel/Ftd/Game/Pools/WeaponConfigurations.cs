namespace SeltaVel.Ftd.Game.Pools
{
	/// <summary>
	/// The shared configurations of the avatar's hand weapons and of the particles explosions throw.
	/// Callers that change damage or armour piercing for one use copy them first (the spall particle
	/// is changed in place by its one user). The particle configurations only fix speed and spread;
	/// their damage and armour piercing are set where they are used, except the HEAT particle's
	/// armour piercing. The numbers are PLACEHOLDERS CHOSEN HERE (nothing in the code fixes them),
	/// picked so the hand weapons rank pistol, SMG, minigun by rate and the blunderbuss spreads
	/// widest; the particle speeds follow ShellConstants.FragVelocity.
	/// </summary>
	public static class WeaponConfigurations
	{
		public static readonly WeaponConfig Pistol = new WeaponConfig
		{
			KineticDamage = 100f,
			ArmourPiercing = 4f,
			Speed = 300f,
			SpeedError = 0.02f,
			Accuracy = 0.5f
		};

		public static readonly WeaponConfig Smg = new WeaponConfig
		{
			KineticDamage = 60f,
			ArmourPiercing = 3f,
			Speed = 300f,
			SpeedError = 0.02f,
			Accuracy = 1.5f
		};

		public static readonly WeaponConfig Minigun = new WeaponConfig
		{
			KineticDamage = 50f,
			ArmourPiercing = 3f,
			Speed = 400f,
			SpeedError = 0.02f,
			Accuracy = 2.5f
		};

		/// <summary>
		/// One of the ten pellets a blunderbuss fires at once.
		/// </summary>
		public static readonly WeaponConfig Blunderbuss = new WeaponConfig
		{
			KineticDamage = 30f,
			ArmourPiercing = 2f,
			Speed = 200f,
			SpeedError = 0.1f,
			Accuracy = 6f
		};

		public static readonly WeaponConfig Fragment = new WeaponConfig
		{
			Speed = ShellConstants.FragVelocity,
			SpeedError = 0.1f
		};

		public static readonly WeaponConfig SpallParticle = new WeaponConfig
		{
			Speed = ShellConstants.FragVelocity,
			SpeedError = 0.2f
		};

		public static readonly WeaponConfig HeatParticle = new WeaponConfig
		{
			ArmourPiercing = 30f,
			Speed = ShellConstants.FragVelocity * 3f,
			SpeedError = 0.1f
		};
	}
}
