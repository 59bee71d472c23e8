/*
 * Holds the player's build-mode preferences as one profile module. Each public property reads and
 * writes a single field of the InternalData object held in Internal, so every change lands
 * directly on the module's stored data. The field initializers in InternalData are the defaults
 * that a newly constructed InternalData carries.
 */
namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Build mode preferences of the player.
	/// </summary>
	public class MBuild_Ftd : ProfileModule<MBuild_Ftd.InternalData>
	{
		public bool SimpleBuildMode
		{
			get { return Internal.SimpleBuildMode; }
			set { Internal.SimpleBuildMode = value; }
		}

		public enumBuildMarkerControlMode BuildMarkerControlMode
		{
			get { return Internal.BuildMarkerControlMode; }
			set { Internal.BuildMarkerControlMode = value; }
		}

		public enumBuildMouseButtons BuildMouseButtons
		{
			get { return Internal.BuildMouseButtons; }
			set { Internal.BuildMouseButtons = value; }
		}

		/// <summary>
		/// Show the position of the build marker on the HUD.
		/// </summary>
		public bool DisplayMarkerPosition
		{
			get { return Internal.DisplayMarkerPosition; }
			set { Internal.DisplayMarkerPosition = value; }
		}

		/// <summary>
		/// The most complex tier of blocks shown in the inventory.
		/// </summary>
		public Complexity DisplayedComplexity
		{
			get { return Internal.DisplayedComplexity; }
			set { Internal.DisplayedComplexity = value; }
		}

		/// <summary>
		/// Air pumps stop working while the vehicle is frozen.
		/// </summary>
		public bool FreezeDisablePumps
		{
			get { return Internal.FreezeDisablePumps; }
			set { Internal.FreezeDisablePumps = value; }
		}

		/// <summary>
		/// How quickly blocks are placed while a mouse button is held.
		/// </summary>
		public float HoldToBuildSpeed
		{
			get { return Internal.HoldToBuildSpeed; }
			// The setter stores any float as given, including zero or negative values, because
			// nothing here checks its range.
			set { Internal.HoldToBuildSpeed = value; }
		}

		public bool ShowCopyPaste
		{
			get { return Internal.ShowCopyPaste; }
			set { Internal.ShowCopyPaste = value; }
		}

		public bool ShowCutAways
		{
			get { return Internal.ShowCutAways; }
			set { Internal.ShowCutAways = value; }
		}

		public bool ShowErase
		{
			get { return Internal.ShowErase; }
			set { Internal.ShowErase = value; }
		}

		public bool ShowForceVisualisations
		{
			get { return Internal.ShowForceVisualisations; }
			set { Internal.ShowForceVisualisations = value; }
		}

		public bool ShowRename
		{
			get { return Internal.ShowRename; }
			set { Internal.ShowRename = value; }
		}

		public bool ShowUndoRedo
		{
			get { return Internal.ShowUndoRedo; }
			set { Internal.ShowUndoRedo = value; }
		}

		/// <summary>
		/// Overrides the base value to tie this module to ModuleTypeSpecific.Ftd.
		/// </summary>
		public override ModuleTypeSpecific ModuleTypeSpecific => ModuleTypeSpecific.Ftd;

		/// <summary>
		/// Names this module's own file inside the profile folder, as IProfileModule describes. A
		/// different name would not match files already saved under this one.
		/// </summary>
		protected override string FilenameAndExtension => "profile.build";

		/// <summary>
		/// These are plain public fields with initializers, so a new instance starts fully set to
		/// the defaults: for example HoldToBuildSpeed 1, DisplayedComplexity Technical,
		/// SimpleBuildMode false, and every Show option true.
		/// </summary>
		public class InternalData
		{
			public bool SimpleBuildMode = false;

			public enumBuildMarkerControlMode BuildMarkerControlMode = enumBuildMarkerControlMode.VehicleFacing;

			public enumBuildMouseButtons BuildMouseButtons = enumBuildMouseButtons.addremove;

			public bool DisplayMarkerPosition = true;

			public Complexity DisplayedComplexity = Complexity.Technical;

			public bool FreezeDisablePumps = true;

			public float HoldToBuildSpeed = 1f;

			public bool ShowCopyPaste = true;

			public bool ShowCutAways = true;

			public bool ShowErase = true;

			public bool ShowForceVisualisations = true;

			public bool ShowRename = true;

			public bool ShowUndoRedo = true;
		}
	}
}
