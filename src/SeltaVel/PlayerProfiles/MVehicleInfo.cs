/*
 * Stores which readouts are switched on for the vehicle the player controls. Each bool property
 * reads and writes the field of the same name on the InternalData instance that the base class
 * exposes as Internal. FilenameAndExtension names the file the module's data goes to.
 */
namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Which readouts the HUD shows about the vehicle the player controls.
	/// </summary>
	public class MVehicleInfo : ProfileModule<MVehicleInfo.InternalData>
	{
		public bool Speed
		{
			get { return Internal.Speed; }
			set { Internal.Speed = value; }
		}

		public bool VerticalSpeed
		{
			get { return Internal.VerticalSpeed; }
			set { Internal.VerticalSpeed = value; }
		}

		public bool Altimeter
		{
			get { return Internal.Altimeter; }
			set { Internal.Altimeter = value; }
		}

		public bool Heading
		{
			get { return Internal.Heading; }
			set { Internal.Heading = value; }
		}

		public bool RollPitchYaw
		{
			get { return Internal.RollPitchYaw; }
			set { Internal.RollPitchYaw = value; }
		}

		public bool Drag
		{
			get { return Internal.Drag; }
			set { Internal.Drag = value; }
		}

		public bool Ammo
		{
			get { return Internal.Ammo; }
			set { Internal.Ammo = value; }
		}

		public bool Fuel
		{
			get { return Internal.Fuel; }
			set { Internal.Fuel = value; }
		}

		public bool PrimaryDrive
		{
			get { return Internal.PrimaryDrive; }
			set { Internal.PrimaryDrive = value; }
		}

		public bool SecondaryDrive
		{
			get { return Internal.SecondaryDrive; }
			set { Internal.SecondaryDrive = value; }
		}

		public bool TertiaryDrive
		{
			get { return Internal.TertiaryDrive; }
			set { Internal.TertiaryDrive = value; }
		}

		public bool MainPropDrive
		{
			get { return Internal.MainPropDrive; }
			set { Internal.MainPropDrive = value; }
		}

		public bool SecondPropDrive
		{
			get { return Internal.SecondPropDrive; }
			set { Internal.SecondPropDrive = value; }
		}

		public bool ThirdPropDrive
		{
			get { return Internal.ThirdPropDrive; }
			set { Internal.ThirdPropDrive = value; }
		}

		/// <summary>
		/// There is no ModuleType or ModuleTypeSpecific override here, unlike MMultiplayer, so the
		/// base class's members decide the save groups.
		/// </summary>
		protected override string FilenameAndExtension => "profile.vehicleinfo";

		/// <summary>
		/// A new InternalData has speed, vertical speed, altimeter, heading, roll/pitch/yaw, ammo,
		/// fuel and primary drive switched on. Drag and the other drive readouts start switched
		/// off.
		/// </summary>
		public class InternalData
		{
			public bool Speed = true;

			public bool VerticalSpeed = true;

			public bool Altimeter = true;

			public bool Heading = true;

			public bool RollPitchYaw = true;

			public bool Drag = false;

			public bool Ammo = true;

			public bool Fuel = true;

			/// <summary>
			/// Of the six drive flags, only PrimaryDrive starts true. SecondaryDrive, TertiaryDrive
			/// and the three prop drive flags all start false.
			/// </summary>
			public bool PrimaryDrive = true;

			public bool SecondaryDrive = false;

			public bool TertiaryDrive = false;

			public bool MainPropDrive = false;

			public bool SecondPropDrive = false;

			public bool ThirdPropDrive = false;
		}
	}
}
