namespace SeltaVel.Ftd.Planets.Instances
{
	/// <summary>
	/// Three post-load types valued 0 to 2; New is default.
	/// </summary>
	public enum PostLoadInitiateType
	{
		New,
		LoadedSave,
		DeserializedData
	}
}
