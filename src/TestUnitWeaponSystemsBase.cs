/*
 * Shared base for the test weapons: it holds the values TestUnitWeaponSystems pushes in each
 * update and runs a firing pattern as a coroutine. The coroutine calls the subclass's fire action
 * for each shot, scaling shot counts and periods by the live factors read through iWeaponSystem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SeltaVel.Ftd.DamageLogging;
using UnityEngine;

public class TestUnitWeaponSystemsBase : MonoBehaviour
{
    public I_SubWeaponSystem_WeaponSystems iWeaponSystem;

    public QualFiringPatternManager FiringPattern = new QualFiringPatternManager();

    private float _lastFireTime;

    public float TestTime
    {
        get;
        set;
    }

    public Vector3 FiringPoint
    {
        get;
        set;
    }

    public IDamageLogger GunnerReward
    {
        get;
        set;
    }

    public Vector3 TargetPosition
    {
        get;
        set;
    }

    public Vector3 TargetVelocity
    {
        get;
        set;
    }

    protected float TimeSinceFiring
    {
        get
        {
            return Time.time - this._lastFireTime;
        }
        // Any assignment stamps the current time and ignores the value, so writing 0 makes the
        // getter count again from zero.
        set
        {
            this._lastFireTime = Time.time;
        }
    }

    public virtual void RunUpdate()
    {
    }

    public IEnumerator StartFiringPattern(QualFiringPattern pattern, Action<QualFiringPattern> fireAction)
    {
        float _timeStarted = Time.time;
        int i = 0;
        // The shot count is truncated after scaling; for example 3 initial firings at factor 1.5
        // give 4, one per frame.
        while (i < (int)(pattern.InitalFirings * this.iWeaponSystem.InitialFiringsFactor))
        {
            fireAction(pattern);
            yield return null;
            i++;
        }

        if (pattern.FirePeriod == 0f)
        {
            yield break;
        }

        // Period and factor are reread each cycle, and a shot always follows the wait before the
        // Duration check, which counts from the coroutine's start.
        while (true)
        {
            yield return new WaitForSeconds(pattern.FirePeriod * this.iWeaponSystem.FirePeriodFactor);
            fireAction(pattern);
            if (Time.time > _timeStarted + pattern.Duration)
            {
                yield break;
            }
        }
    }
}
