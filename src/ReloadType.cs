/// <summary>
/// Three reload sources: UseRefined at 0 as the default, then UseMaterial and Free.
/// </summary>
public enum ReloadType
{
	UseRefined,
	UseMaterial,
	Free
}
