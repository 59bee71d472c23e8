namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Which way the build marker's movement keys act: along the vehicle, or along the camera (two styles).
	/// </summary>
	public enum enumBuildMarkerControlMode
	{
		VehicleFacing,
		CameraFacing,
		CameraFacing2
	}
}
