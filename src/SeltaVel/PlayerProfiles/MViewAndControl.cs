namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Camera and control preferences of the player. The field of view and mouse speed can be scaled
	/// for the moment (binoculars, camera zoom) without changing the saved values.
	/// </summary>
	public class MViewAndControl : ProfileModule<MViewAndControl.InternalData>
	{
		/// <summary>
		/// Field of view in degrees.
		/// </summary>
		public float Fov
		{
			get { return Internal.Fov; }
			set { Internal.Fov = value; }
		}

		public float MouseSpeed
		{
			get { return Internal.MouseSpeed; }
			set { Internal.MouseSpeed = value; }
		}

		public float ExternalCameraSpeed
		{
			get { return Internal.ExternalCameraSpeed; }
			set { Internal.ExternalCameraSpeed = value; }
		}

		public float BoostCameraSpeed
		{
			get { return Internal.BoostCameraSpeed; }
			set { Internal.BoostCameraSpeed = value; }
		}

		public float FocusCameraDistance
		{
			get { return Internal.FocusCameraDistance; }
			set { Internal.FocusCameraDistance = value; }
		}

		/// <summary>
		/// The viewport's camera looks straight down from an altitude that the mouse wheel changes, and hands over to
		/// the map when scrolled out above its threshold (the map hands back when zoomed in); off, the wheel raises and
		/// pitches the free camera and the map never opens from the viewport.
		/// </summary>
		public bool TopDownViewLocked
		{
			get { return Internal.TopDownViewLocked; }
			set { Internal.TopDownViewLocked = value; }
		}

		private float _fovFactor = 1f;

		private float _mouseSpeedFactor = 1f;

		/// <summary>
		/// The field of view to use now: the saved one scaled by the current factor.
		/// </summary>
		public float GetFov()
		{
			return Fov * _fovFactor;
		}

		public void SetFovFactor(float factor)
		{
			_fovFactor = factor;
		}

		/// <summary>
		/// The mouse speed to use now: the saved one scaled by the current factor.
		/// </summary>
		public float GetMouseSpeed()
		{
			return MouseSpeed * _mouseSpeedFactor;
		}

		public void SetMouseSpeedFactor(float factor)
		{
			_mouseSpeedFactor = factor;
		}

		protected override string FilenameAndExtension => "profile.viewandcontrol";

		public class InternalData
		{
			public float Fov = 60f;

			public float MouseSpeed = 1f;

			public float ExternalCameraSpeed = 1f;

			public float BoostCameraSpeed = 5f;

			public float FocusCameraDistance = 20f;

			public bool TopDownViewLocked = true;
		}
	}
}
