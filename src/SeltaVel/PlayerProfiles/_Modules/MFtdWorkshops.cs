namespace SeltaVel.PlayerProfiles._Modules
{
	/// <summary>
	/// What the player has agreed to for publishing to the workshop.
	/// </summary>
	public class MFtdWorkshops : ProfileModule<MFtdWorkshops.InternalData>
	{
		/// <summary>
		/// Whether the player has accepted the workshop terms of service.
		/// </summary>
		public bool TermsOfService
		{
			get { return Internal.TermsOfService; }
			set { Internal.TermsOfService = value; }
		}

		public override ModuleTypeSpecific ModuleTypeSpecific => ModuleTypeSpecific.UserInfo;

		protected override string FilenameAndExtension => "profile.workshops";

		public class InternalData
		{
			public bool TermsOfService = false;
		}
	}
}
