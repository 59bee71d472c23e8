namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The game rule constants the player has chosen for their own games.
	/// </summary>
	public class MGameConfig : ProfileModule<MGameConfig.InternalData>
	{
		public GameConstantsConfiguration Options
		{
			get { return Internal.Options; }
			set { Internal.Options = value; }
		}

		protected override string FilenameAndExtension => "profile.gameconfig";

		public class InternalData
		{
			public GameConstantsConfiguration Options = new GameConstantsConfiguration();
		}
	}
}
