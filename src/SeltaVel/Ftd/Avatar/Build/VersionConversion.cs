using System;

/// <summary>
/// Reads the game version written into blueprints, prefabs and campaign saves ("2.8.7" or
/// "2.8.7.1").
/// </summary>
public static class VersionConversion
{
	/// <summary>
	/// The version the text names, or null when the text is empty or cannot be read as a version.
	/// </summary>
	public static Version ConvertToVersion(this string text)
	{
		Version version;
		if (string.IsNullOrWhiteSpace(text) || !Version.TryParse(text.Trim(), out version))
		{
			return null;
		}
		return version;
	}
}
