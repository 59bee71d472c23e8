/*
 * Declares barrel modifiers for accuracy, speed, recoil and cooldown, and azimuth and elevation
 * travel in both directions as functions of a diameter. It also declares a mantlet flag, a
 * painting call, a colour index and an item.
 */
using UnityEngine;
using SeltaVel.Core.Widgets;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;

public interface IBarrel
{
	int GetColorIndex();

	float AccuracyModifier { get; }

	float SpeedChange { get; }

	float RecoilModifier { get; }

	float CooldownModifier { get; }

	float AzimuthPositiveTravel(float diameter);

	float AzimuthNegativeTravel(float diameter);

	float ElevationPositiveTravel(float diameter);

	float ElevationNegativeTravel(float diameter);

	bool IsMantlet { get; }

	ItemDefinition item { get; }

	void MantletPaint();
}
