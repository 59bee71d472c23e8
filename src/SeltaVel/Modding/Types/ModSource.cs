namespace SeltaVel.Modding.Types
{
	/// <summary>
	/// Where a mod asset is loaded from.
	/// </summary>
	public enum ModSource
	{
		ModFolder,
		UnityFolder,
		resources,
		client
	}
}
