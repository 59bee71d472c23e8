/*
 * Gathers the heat sources of a main construct (registered hot objects, sticky flares, short-lived
 * hot events and a scalar body heat) so totals, sensor heat readings and hot targets can be read
 * from one place. A fixed-update callback, registered in link-up, drops finished hot events and
 * lets each hot object run its own cooling and heating. Sensor readings go through a HeatProfile
 * built from all sources and cached for 0.1 s, while target picking scans the hot objects for
 * blocks above -0.5 altitude. Cleanup phase one unregisters the callback and phase two cleans up
 * and nulls every list. Most members do nothing, or return 0 or null, when Active is false.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Ftd.Missiles.Components;

/// <summary>
/// Collects all the heat objects on main construts together so you can get heat and temperature metrics and such like easily- self updating too
/// also includes the management of hot events and flares
/// </summary>
[ConstructModule(typeof(IHotObjects), typeof(IHotObjectsRestricted))]
public class ConstructableHotObjectManager : MainConstructModule, IHotObjects
{
    //constructor
    public ConstructableHotObjectManager(MainConstruct C) : base(C)
	{

	}

    //hook up
    public override void LinkUpExternallyPriorToBlocksInitialising()
    {
        // Paired with the unregister in cleanup phase one; RunUpdate then runs every fixed step.
        _construct.Scheduler.RegisterForFixedUpdate(RunUpdate);
    }

    //cleanup
    protected override void CleanUp(CleanUpPhase phase)
    {
        if (phase == CleanUpPhase.One)
        {
            _construct.Scheduler.UnregisterForFixedUpdate(RunUpdate);
        }
        else if (phase == CleanUpPhase.Two)
        {
            // Flares and hot objects get their own CleanUp before being dropped; after this phase
            // the lists are null and must not be used again.
            HotEvents.Clear();
            HotEvents.TrimExcess();
            HotEvents = null;
            Flares.ForEach(t => t.CleanUp());
            Flares.Clear();
            Flares.TrimExcess();
            Flares = null;
            Modules.ForEach(t => t.CleanUp());
            Modules.Clear();
            Modules.TrimExcess();
            Modules = null;
        }
    }

    //hot events originates from explosions and such
    public void AddHotEvent(HotEvent h)
    {
        // Hot events are removed again in RunUpdate once EventOver is true.
        if (Active)
        {
            HotEvents.Add(h);
        }
    }

    /// <summary>
    /// Unlike most members this ignores Active, so simple heat can change while inactive.
    /// </summary>
    public void AddASimpleSourceOfBodyHeat(float heat)
    {
        SimpleHeat += heat;
    }

    public void RemoveASimpleSourceofBodyHeat(float heat)
    {
        SimpleHeat -= heat;
        // Clamped at zero: adding 10 then removing 15 leaves 0, and a later add of 5 gives 5.
        SimpleHeat = Mathf.Max(0, SimpleHeat);
    }

    //this is for IHotObjects
    public List<IHotObject> Modules { get; private set; } = new List<IHotObject>();
    /// <summary>
    /// The object's own Registered flag blocks duplicates, so a second add of the same object, or
    /// of one already flagged by another manager, does nothing.
    /// </summary>
    public void AddHotObject(IHotObject h)
    {
        if (Active)
        {
            if (h != null)
            {
                if (!h.Registered)
                {
                    Modules.Add(h);
                    h.Registered = true;
                }
            }
        }
    }

    /// <summary>
    /// Only objects flagged Registered are removed; the flag is cleared so they can be added again.
    /// </summary>
    public void RemoveHotObject(IHotObject h)
    {
        if (Active)
        {
            if (h != null)
            {
                if (h.Registered)
                {
                    Modules.Remove(h);
                    h.Registered = false;
                }
            }
        }
    }

    /// <summary>
    /// Duplicates are kept out by the Contains check in AddFlare, a linear scan.
    /// </summary>
    public List<StickyFlare> Flares = new List<StickyFlare>();
    public List<HotEvent> HotEvents = new List<HotEvent>();
    public float SimpleHeat = 0;

    public void AddFlare(StickyFlare newFlare)
    {
        if (Active)
        {
            if (!Flares.Contains(newFlare))
            {
                Flares.Add(newFlare);
            }
        }
    }

    /// <summary>
    /// Remove deletes only the first match, which is enough because AddFlare never adds a
    /// duplicate.
    /// </summary>
    public void RemoveFlare(StickyFlare oldFlare)
    {
        if (Active)
        {
            if (Flares.Contains(oldFlare))
            {
                Flares.Remove(oldFlare);
            }
        }
    }

    //update the list
    private void RunUpdate(ITimeStep dt)
    {
        if (Active)
        {
            // Expired events are pruned every fixed step so the heat profile only sees live
            // events.
            HotEvents.RemoveAll(t => t.EventOver);
            for (int i = 0; i < Modules.Count; i++)
            {
                Modules[i].AutomaticCoolingAndHeating();
            }
        }
    }

    //totals
    public float TotalTemperature()
    {
        // Plain sum of hot object temperatures; 0 when inactive or with no hot objects.
        if (Active)
        {
            float total = 0;
            for (int i = 0; i < Modules.Count; i++)
            {
                IHotObject h = Modules[i];
                total += h.Temperature;
            }
            return total;
        }
        return 0;
    }

    public float TotalFlareTemperature()
    {
        if (Active)
        {
            float total = 0;
            for (int i = 0; i < Flares.Count; i++)
            {
                StickyFlare sf = Flares[i];
                // Each flare is read as if the sensor were at the world origin.
                total += sf.GetHeatMetric(Vector3.zero);
            }
            return total;
        }
        return 0;
    }

    //metric from a sensor
    public float GetHeatMetric(Vector3 sensorPosition)
    {
        if (Active)
        {
            // Result is a base of 25 plus the directional heat; e.g. a profile value of 40 gives
            // 65, and inactive returns 0.
            float heat = 25f;
            // Direction points from the sensor toward the centre of mass and is converted to local
            // space before the profile is queried.
            Vector3 direction = (_construct.PartPhysics.TotalMassInterface.GCOM - sensorPosition).normalized;
            float directionalHeat = this.HeatProfile.HeatSeenFromThisLocalDirection(_construct.SafeGlobalDirectionToLocalDirection(direction));
            heat += directionalHeat;
            return heat;
        }
        return 0;
    }

    //lazy getter for adjustments
    HeatProfile _heatProfile = null;
    /// <summary>
    /// Rebuilt when missing or older than 0.1 s, so repeated sensor reads in the same short window
    /// share one profile; when inactive the last cached profile, possibly null, is returned without
    /// rebuilding.
    /// </summary>
    public HeatProfile HeatProfile
    {
        get
        {
            if (Active)
            {
                return ((_heatProfile != null) && (_heatProfile.TimeSinceCalculation <= 0.1f)) ? _heatProfile : (_heatProfile = new HeatProfile(Modules, HotEvents, TotalFlareTemperature(),SimpleHeat, _construct.AllBasics.GetVolumeOfFullAliveBlocksUsedIncludingSubConstructable()));
            }
            return _heatProfile;
        }
    }

    //work out the hottest target out there
    GameTime _timeOfHottestTargetCalc = new GameTime();
    IHotObject _hottestTarget = null;
    public Block GetHotTarget()
    {
        if (Active)
        {
            // Rescans when the cached result is over 0.5 s old, missing, has lost its block, or
            // its block is below -0.5 altitude.
            if (_timeOfHottestTargetCalc.Since > 0.5f || _hottestTarget == null || !_hottestTarget.HasABlockAssociated || _hottestTarget.Block.AltitudeAboveWaves < -0.5f)
            {
                _hottestTarget = null;
                _timeOfHottestTargetCalc.Now();
                float highestTemperature = 0f;
                foreach (IHotObject hotObject in Modules)
                {
                    if (hotObject != null && hotObject.HasABlockAssociated)
                    {
                        if (hotObject.Block.AltitudeAboveWaves > -0.5f)
                        {
                            // The candidate's temperature is scaled by a random 0.9 to 1 before
                            // comparing, but the unscaled value becomes the bar; e.g. with a best
                            // of 100, a 105 candidate scaled by 0.93 gives 97.65 and loses.
                            if (hotObject.Temperature * Aux.Rnd.NextFloat(0.9f, 1f) > highestTemperature)
                            {
                                highestTemperature = hotObject.Temperature;
                                _hottestTarget = hotObject;
                            }
                        }
                    }
                }
            }
            if (_hottestTarget != null)
            {
                return _hottestTarget.Block;
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// Rescans on every call: each candidate above -0.5 altitude scores temperature times a random
    /// 0 to 1, so hotter blocks win more often; objects at temperature 0 or below never beat the
    /// starting score of 0, and null is returned when nothing qualifies.
    /// </summary>
    public Block GetRandomHotTarget()
    {
        if (Active)
        {
            IHotObject chosen = null;
            float highestScore = 0f;
            foreach (IHotObject candidate in Modules)
            {
                if (candidate != null)
                {
                    if (candidate.HasABlockAssociated)
                    {
                        if (candidate.Block.AltitudeAboveWaves > -0.5f)
                        {
                            float score = candidate.Temperature * (float)Aux.Rnd.NextDouble();
                            if (score > highestScore)
                            {
                                highestScore = score;
                                chosen = candidate;
                            }
                        }
                    }
                }
            }
            if (chosen != null)
            {
                return chosen.Block;
            }
            return null;
        }
        return null;
    }
}
