/*
 * Adds whole-array colour access, colour data and bulk SetColors to the restricted colour
 * interface.
 */
using SeltaVel.Modding;
using UnityEngine;

public interface IColors : IColorsRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
    Color[] Colors { get; }
    ColorsData Data { get; }

    void SetColors(Color[] newColors, bool noRFlagData = false);
}
