/*
 * Heat bookkeeping in which hot objects and flares each have add and remove calls, and hot events
 * and simple body heat sources are fed in. It reads back total and flare temperatures, a heat
 * profile, a heat metric at a sensor position, and a hot or random hot target block.
 */
using SeltaVel.Blocks.Tutorials;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Modding;
using UnityEngine;

public interface IHotObjectsRestricted : IRestrictedModuleInterface
{
    float GetHeatMetric(Vector3 positionOfSensor);
    void AddHotEvent(HotEvent h);
    void AddHotObject(IHotObject h);
    void RemoveHotObject(IHotObject h);
	float TotalTemperature();
    float TotalFlareTemperature();
	Block GetHotTarget();
	Block GetRandomHotTarget();

    void AddFlare(StickyFlare flare);

    void RemoveFlare(StickyFlare flare);

    HeatProfile HeatProfile { get; }

    void AddASimpleSourceOfBodyHeat(float heat);
    void RemoveASimpleSourceofBodyHeat(float heat);

}
