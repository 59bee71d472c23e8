namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// What the player last chose to keep between sessions: the campaign save slot and the vehicle the
	/// designer starts with.
	/// </summary>
	public class MPersistence : ProfileModule<MPersistence.InternalData>
	{
		public int CampaignSaveSlot
		{
			get { return Internal.CampaignSaveSlot; }
			set { Internal.CampaignSaveSlot = value; }
		}

		/// <summary>
		/// Path, relative to the constructables folder of the player, of the vehicle the designer starts with.
		/// </summary>
		public string DesignerDefaultConstructableName
		{
			get { return Internal.DesignerDefaultConstructableName; }
			set { Internal.DesignerDefaultConstructableName = value; }
		}

		public bool IsDefaultDesignerSpawn(string relativePath)
		{
			return !string.IsNullOrEmpty(DesignerDefaultConstructableName) && DesignerDefaultConstructableName == relativePath;
		}

		public void SetDesignerDefaultConstructableName(string relativePath)
		{
			DesignerDefaultConstructableName = relativePath;
		}

		public void WipeDesignerDefaultConstruct()
		{
			DesignerDefaultConstructableName = string.Empty;
		}

		public override ModuleType ModuleType => ModuleType.Persistence;

		public override ModuleTypeSpecific ModuleTypeSpecific => ModuleTypeSpecific.PerInstance;

		protected override string FilenameAndExtension => "profile.persistence";

		public class InternalData
		{
			public int CampaignSaveSlot = 0;

			public string DesignerDefaultConstructableName = "";
		}
	}
}
