/*
 * Gets and sets colours by index, where SetColor syncs by default, and sets fleet colour
 * overrides.
 */
using SeltaVel.Modding;
using UnityEngine;

public interface IColorsRestricted : IRestrictedModuleInterface
{
    void SetFleetColors(Color[] overrideFleetColors);
    Color GetColor(int index);
    void SetColor(Color color, int index, bool sync = true);
    int GetCamoFlagFor(int color);
}
