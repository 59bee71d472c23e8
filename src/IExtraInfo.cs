using System;
using SeltaVel.Modding;

/// <summary>
/// Block data loading receives the version it was saved at, so readers can branch on format.
/// </summary>
public interface IExtraInfo : IExtraInfoRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	/// <summary>
	/// Called when the construct itself has load its bits.
	/// </summary>
	void OnLoadOfExtraInfo(double[] info);

	/// <summary>
	/// Called when wanting to save the construct.
	/// </summary>
	void ProvideInfoToBlocks();

	/// <summary>
	/// Called when a block has data.
	/// </summary>
	void OnLoadOfBlockData(byte[] data, Version versionSavedAt);

}
