namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Autosave preferences of the player for vehicles.
	/// </summary>
	public class MVehicleAutosave : ProfileModule<MVehicleAutosave.InternalData>
	{
		public AutosaveMode Mode
		{
			get { return Internal.Mode; }
			set { Internal.Mode = value; }
		}

		public AutosaveType AutosaveType
		{
			get { return Internal.AutosaveType; }
			set { Internal.AutosaveType = value; }
		}

		/// <summary>
		/// How many of the most recent autosaves are kept.
		/// </summary>
		public int LatestSlotsToPreserve
		{
			get { return Internal.LatestSlotsToPreserve; }
			set { Internal.LatestSlotsToPreserve = value; }
		}

		/// <summary>
		/// How many days of older autosaves are kept, one a day.
		/// </summary>
		public int HistorySlotsToPreserve
		{
			get { return Internal.HistorySlotsToPreserve; }
			set { Internal.HistorySlotsToPreserve = value; }
		}

		protected override string FilenameAndExtension => "profile.vehicleautosave";

		public class InternalData
		{
			public AutosaveMode Mode = AutosaveMode.OptInOnly;

			public AutosaveType AutosaveType = AutosaveType.Simple;

			public int LatestSlotsToPreserve = 5;

			public int HistorySlotsToPreserve = 7;
		}
	}
}
