namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Graphics preferences of the player that are particular to this game.
	/// </summary>
	public class MGraphicOptions_Ftd : ProfileModule<MGraphicOptions_Ftd.InternalData>
	{
		/// <summary>
		/// Draw the detailed meshes of blocks on vehicles that are not too large.
		/// </summary>
		public bool ComplexBlocks
		{
			get { return Internal.ComplexBlocks; }
			set { Internal.ComplexBlocks = value; }
		}

		/// <summary>
		/// How many blocks a slowly built vehicle gains each frame.
		/// </summary>
		public int BlocksPerFrameInSlowBuild
		{
			get { return Internal.BlocksPerFrameInSlowBuild; }
			set { Internal.BlocksPerFrameInSlowBuild = value; }
		}

		/// <summary>
		/// Include the over-the-shoulder view when cycling camera modes.
		/// </summary>
		public bool AllowShoulderCam
		{
			get { return Internal.AllowShoulderCam; }
			set { Internal.AllowShoulderCam = value; }
		}

		public bool DisableWaterRemovalEffect
		{
			get { return Internal.DisableWaterRemovalEffect; }
			set { Internal.DisableWaterRemovalEffect = value; }
		}

		/// <summary>
		/// Lets debug builds see through the fog of war.
		/// </summary>
		public bool HideFogOfWar
		{
			get { return Internal.HideFogOfWar; }
			set { Internal.HideFogOfWar = value; }
		}

		public LootBeamMode LootBeamDisplayMode
		{
			get { return Internal.LootBeamDisplayMode; }
			set { Internal.LootBeamDisplayMode = value; }
		}

		public float MissileTrailLengthFactor
		{
			get { return Internal.MissileTrailLengthFactor; }
			set { Internal.MissileTrailLengthFactor = value; }
		}

		public bool ShowResourcesBarsForEnemies
		{
			get { return Internal.ShowResourcesBarsForEnemies; }
			set { Internal.ShowResourcesBarsForEnemies = value; }
		}

		/// <summary>
		/// Slow time down briefly for large explosions.
		/// </summary>
		public bool SlowMoExplode
		{
			get { return Internal.SlowMoExplode; }
			set { Internal.SlowMoExplode = value; }
		}

		/// <summary>
		/// Show the resource view on the maps.
		/// </summary>
		public bool ViewSpecialResourceView
		{
			get { return Internal.ViewSpecialResourceView; }
			set { Internal.ViewSpecialResourceView = value; }
		}

		/// <summary>
		/// Flips the resource view on or off and returns whether it is now on.
		/// </summary>
		public bool ToggleResourceView()
		{
			ViewSpecialResourceView = !ViewSpecialResourceView;
			return ViewSpecialResourceView;
		}

		public override ModuleTypeSpecific ModuleTypeSpecific => ModuleTypeSpecific.Ftd;

		protected override string FilenameAndExtension => "profile.graphics";

		public class InternalData
		{
			public bool ComplexBlocks = true;

			public int BlocksPerFrameInSlowBuild = 10;

			public bool AllowShoulderCam = true;

			public bool DisableWaterRemovalEffect = false;

			public bool HideFogOfWar = false;

			public LootBeamMode LootBeamDisplayMode = LootBeamMode.EnableIfIdleOrMultiplayer;

			public float MissileTrailLengthFactor = 1f;

			public bool ShowResourcesBarsForEnemies = false;

			public bool SlowMoExplode = false;

			public bool ViewSpecialResourceView = false;
		}
	}
}
