/// <summary>
/// Holds the tuning values and lookup tables used for detection. Each constant is an
/// expression-bodied property, so a read returns the same literal or computed value each time and
/// none can be assigned. GetColor and GetWidth turn a DetectionType into the colour and line width
/// used when detections are drawn. GetSignatureTypeName turns a numeric signature code into a
/// lowercase display name.
/// </summary>
public static class DetectionConstants {
	public static float SmokeStrengthMultiplier => 3;

	public static float SmokeVisibility => 50;

	public static float ChaffStrengthMultiplier => 5000;

	public static float SonarSignaturePerForce => 0.05f;

	public static float SonarSignaturePerPower => 0.1f;

	/// <summary>
	/// Equals ln 2, about 0.693, so a decay factor of exp(-SoundEventDecayConstant * t) is exactly
	/// 0.5 at t = 1 and 0.25 at t = 2.
	/// </summary>
	public static float SoundEventDecayConstant => -UnityEngine.Mathf.Log(0.5f);

	public static float SoundEventMinimumDecayPerSecond => 50;
	
	public static float MissilePassiveSignatureCoefficient => 0.01f;

	public static float WirelessSignaturePerSharingDistance => 1;

	public static float WirelessSignaturePerBuoyDistance => 0.5f;

	public static float DragHeatCoefficient => 0.005f;

	public static float ShieldHeatCoefficient => 0.02f;

	public static float SteamTemperaturePerMaterial => 200;

	public static float MaxECMSeedChangeInterval => 3;

    public static float AimPointDetectionGracePeriod => 5;

	public static float WarpVelocityCompensationPeriod => 1;

	/// <summary>
	/// Several types share a colour: the radar types are all cyan, the IR cameras red, the visual
	/// cameras green and the sonars blue, so colour alone does not identify the sensor. Any type
	/// not listed keeps the white default.
	/// </summary>
	public static UnityEngine.Color GetColor(DetectionType type) {

		UnityEngine.Color result = UnityEngine.Color.white;

		switch(type) {
			case DetectionType.Active_Radar:
				result = UnityEngine.Color.cyan;
				break;
			case DetectionType.Retroreflection:
				result = UnityEngine.Color.grey;
				break;
			case DetectionType.Tracking_Range_Finder:
				result = UnityEngine.Color.black;
				break;
			case DetectionType.Visual_Camera:
				result = UnityEngine.Color.green;
				break;
			case DetectionType.Wireless_Snoop:
				result = UnityEngine.Color.yellow;
				break;
			case DetectionType.Active_Sonar:
				result = UnityEngine.Color.blue;
				break;
			case DetectionType.IR_Camera:
				result = UnityEngine.Color.red;
				break;
			case DetectionType.Passive_Radar:
				result = UnityEngine.Color.cyan;
				break;
			case DetectionType.Tracking_IR_Camera:
				result = UnityEngine.Color.red;
				break;
			case DetectionType.Tracking_Visual_Camera:
				result = UnityEngine.Color.green;
				break;
			case DetectionType.Passive_Sonar:
				result = UnityEngine.Color.blue;
				break;
			case DetectionType.Tracking_Radar:
				result = UnityEngine.Color.cyan;
				break;
			case DetectionType.Coincidence_Rangefinder:
				// Unity adds colours component by component, so this is (0.2, 1.2, 0.2, 2), a
				// lighter green that keeps it apart from the plain green cameras.
				result = UnityEngine.Color.green + new UnityEngine.Color(0.2f, 0.2f, 0.2f, 1.0f);
				break;
			case DetectionType.WarReports:
				result = UnityEngine.Color.white;
				break;
		}
		return result;
	}

	/// <summary>
	/// The tracking sensors get width 5, active radar and active sonar 3, retroreflection 2, and
	/// all others 1. Unlisted types also fall back to 1.
	/// </summary>
	public static int GetWidth(DetectionType type) {
		int result = 1;
		switch(type) {
			case DetectionType.Active_Radar:
				result = 3;
				break;
			case DetectionType.Retroreflection:
				result = 2;
				break;
			case DetectionType.Tracking_Range_Finder:
				result = 5;
				break;
			case DetectionType.Visual_Camera:
				result = 1;
				break;
			case DetectionType.Wireless_Snoop:
				result = 1;
				break;
			case DetectionType.Active_Sonar:
				result = 3;
				break;
			case DetectionType.IR_Camera:
				result = 1;
				break;
			case DetectionType.Passive_Radar:
				result = 1;
				break;
			case DetectionType.Tracking_IR_Camera:
				result = 5;
				break;
			case DetectionType.Tracking_Visual_Camera:
				result = 5;
				break;
			case DetectionType.Passive_Sonar:
				result = 1;
				break;
			case DetectionType.Tracking_Radar:
				result = 5;
				break;
			case DetectionType.Coincidence_Rangefinder:
				result = 1;
				break;
			case DetectionType.WarReports:
				result = 1;
				break;
		}
		return result;
	}

	/// <summary>
	/// The float is cast to int before the enum conversion, and that cast truncates toward zero, so
	/// 2.9 maps to the same name as 2. A value that matches none of the listed cases gives "none".
	/// </summary>
	public static string GetSignatureTypeName(float type) {
		switch((DetectionSignatureType)(int)type) {
			case DetectionSignatureType.Heat:
				return "heat";
			case DetectionSignatureType.Visible:
				return "visible";
			case DetectionSignatureType.Radar:
				return "radar";
			case DetectionSignatureType.Passive_Radar:
				return "passive radar";
			case DetectionSignatureType.Sonar:
				return "sonar";
			case DetectionSignatureType.Passive_Sonar:
				return "passive sonar";
			case DetectionSignatureType.Wireless_Snoop:
				return "wireless snoop";
			default:
				return "none";
		}
	}
}
