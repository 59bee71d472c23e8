using System;

/// <summary>
/// Serializable, so appended members only.
/// </summary>
[Serializable]
public enum enumItemType
{
	block,
	constructable,
	subconstructable//not used because subconstructables have full blueprint files
	,subconstructableActiveBlock
}
