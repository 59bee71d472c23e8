using SeltaVel.Ftd.Planets.Factions.Designs;
namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Gameplay preferences of the player: projectile pool sizes, the avatar, weapon slot keys, how
	/// vehicles are loaded, and the enemy spawner's last settings.
	/// </summary>
	public class MGameplay_Ftd : ProfileModule<MGameplay_Ftd.InternalData>
	{
		/// <summary>
		/// When true the built-in designs and planets may be edited and saved over.
		/// </summary>
		public bool AllowBuiltInModification
		{
			get { return Internal.AllowBuiltInModification; }
			set { Internal.AllowBuiltInModification = value; }
		}

		/// <summary>
		/// Size of the advanced cannon projectile pool.
		/// </summary>
		public int ApsLimit
		{
			get { return Internal.ApsLimit; }
			set { Internal.ApsLimit = value; }
		}

		/// <summary>
		/// Size of the CRAM projectile pool.
		/// </summary>
		public int CramLimit
		{
			get { return Internal.CramLimit; }
			set { Internal.CramLimit = value; }
		}

		/// <summary>
		/// Size of the fragment pool.
		/// </summary>
		public int FragmentionLimit
		{
			get { return Internal.FragmentionLimit; }
			set { Internal.FragmentionLimit = value; }
		}

		/// <summary>
		/// Size of the general projectile pool.
		/// </summary>
		public int GenericLimit
		{
			get { return Internal.GenericLimit; }
			set { Internal.GenericLimit = value; }
		}

		/// <summary>
		/// Name of the model class of the player's avatar.
		/// </summary>
		public string AvatarModel
		{
			get { return Internal.AvatarModel; }
			set { Internal.AvatarModel = value; }
		}

		public AvatarMortalityOptions AvatarMortalityOption
		{
			get { return Internal.AvatarMortalityOption; }
			set { Internal.AvatarMortalityOption = value; }
		}

		public WeaponSlotOptions WeaponSlotOption
		{
			get { return Internal.WeaponSlotOption; }
			set { Internal.WeaponSlotOption = value; }
		}

		/// <summary>
		/// Put the player in the vehicle's chair when a vehicle is loaded.
		/// </summary>
		public bool LoadIntoChair
		{
			get { return Internal.LoadIntoChair; }
			set { Internal.LoadIntoChair = value; }
		}

		/// <summary>
		/// Build loaded vehicles block by block instead of all at once.
		/// </summary>
		public bool SlowBuild
		{
			get { return Internal.SlowBuild; }
			set { Internal.SlowBuild = value; }
		}

		public EnemySpawnDifficulty SpawnDifficulty
		{
			get { return Internal.SpawnDifficulty; }
			set { Internal.SpawnDifficulty = value; }
		}

		/// <summary>
		/// Distance ahead of the camera at which enemies are spawned.
		/// </summary>
		public float SpawnRange
		{
			get { return Internal.SpawnRange; }
			set { Internal.SpawnRange = value; }
		}

		public enumBlueprintType SpawnType
		{
			get { return Internal.SpawnType; }
			set { Internal.SpawnType = value; }
		}

		public SortDesignBy SortBy
		{
			get { return Internal.SortBy; }
			set { Internal.SortBy = value; }
		}

		public override ModuleTypeSpecific ModuleTypeSpecific => ModuleTypeSpecific.Ftd;

		protected override string FilenameAndExtension => "profile.gameplay";

		public class InternalData
		{
			public bool AllowBuiltInModification = false;

			public int ApsLimit = 1000;

			public int CramLimit = 500;

			public int FragmentionLimit = 2000;

			public int GenericLimit = 2000;

			public string AvatarModel = "RambotModel";

			public AvatarMortalityOptions AvatarMortalityOption = AvatarMortalityOptions.Mortal;

			public WeaponSlotOptions WeaponSlotOption = WeaponSlotOptions.Toggle;

			public bool LoadIntoChair = true;

			public bool SlowBuild = false;

			public EnemySpawnDifficulty SpawnDifficulty = EnemySpawnDifficulty.Easy | EnemySpawnDifficulty.Medium | EnemySpawnDifficulty.Hard | EnemySpawnDifficulty.Godly;

			public float SpawnRange = 1000f;

			public enumBlueprintType SpawnType = enumBlueprintType.All;

			public SortDesignBy SortBy = SortDesignBy.Name;
		}
	}
}
