namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Interface preferences of the player.
	/// </summary>
	public class MUi : ProfileModule<MUi.InternalData>
	{
		/// <summary>
		/// When blocks connected to the one looked at are highlighted.
		/// </summary>
		public HighlightOption ConnectedHighlights
		{
			get { return Internal.ConnectedHighlights; }
			set { Internal.ConnectedHighlights = value; }
		}

		/// <summary>
		/// When the block looked at is highlighted.
		/// </summary>
		public HighlightOption SelectedHighlights
		{
			get { return Internal.SelectedHighlights; }
			set { Internal.SelectedHighlights = value; }
		}

		protected override string FilenameAndExtension => "profile.ui";

		public class InternalData
		{
			public HighlightOption ConnectedHighlights = HighlightOption.BuildModeOnly;

			public HighlightOption SelectedHighlights = HighlightOption.All;
		}
	}
}
