using UnityEngine;
using SeltaVel.Modding;

public static class ResourceParameters {
	/// <summary>
	/// Any type other than material or energy falls back to white.
	/// </summary>
	public static Color GetColor( this enumResourceType type ) {
		Color white = Color.white;
		switch ( type ) {
			case enumResourceType.material:
				white = new Color( 0.3f, 1f, 0.3f );
				break;
			case enumResourceType.energy:
				white = Color.cyan;
				break;
		}
		return white;
	}

	/// <summary>
	/// Darker partner of GetColor for each type, for use against it; other types fall back to
	/// white.
	/// </summary>
	public static Color GetContrastColor( enumResourceType type ) {
		Color white = Color.white;
		switch ( type ) {
			case enumResourceType.material:
				white = new Color( 0f, 0.5f, 0f );
				break;
			case enumResourceType.energy:
				white = new Color( 0f, 0.5f, 0.5f );
				break;
		}
		return white;
	}

	public static Color DeactivatedRz = new Color( 0.5f, 0.5f, 0.5f, 0.5f );

	/// <summary>
	/// Lowest height of the foot of a resource dump's loot beam: sea level, so a dump lying under
	/// water shows its beam from the surface.
	/// </summary>
	public static float DumpBeamMinimumHeight = 0f;
}
