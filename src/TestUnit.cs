/*
 * Base test unit holding a spec, a score sink, a current target, a list of targets to engage and
 * an armour class that starts at 1. Projectiles report near passes through
 * ProjectileCameThisClose, which turns damage and distance into a localised score entry. The
 * synthetic-target subclass overrides Position, RunUpdate, DestroyCompletely and
 * GetWeaponControlModule; the base versions do nothing or return zero or null.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

public class TestUnit : I_WeaponSystem_TestUnit
{
    public static ILocFile _locFile;

    static TestUnit()
    {
        // Loaded once per type before first use and shared by every instance for the score text.
        TestUnit._locFile = Loc.GetFile("Qualification_TestUnit");
    }

    public TestUnitSpec Spec
    {
        get;
        set;
    }

    public virtual Vector3 Position
    {
        get
        {
            return Vector3.zero;
        }
    }

    public float ArmourClass
    {
        get
        {
            return this._armourClass;
        }
        set
        {
            this._armourClass = value;
        }
    }

    public I_QualTestScore iScore;

    public I_Targetable iTarget = null;

    private float _armourClass = 1f;

    protected List<I_Targetable> _targetList = new List<I_Targetable>();

    public virtual void DestroyCompletely()
    {
    }

    public virtual bool ProjectileCameThisClose(float distance, float damage)
    {
        bool result;
        // Only passes within 100 units score; the factor is min(1, 5 / distance), so damage 50 at
        // distance 20 scores 12.5, any distance up to 5 scores full damage, and distance 0 gives
        // an infinite factor that Min caps at 1.
        if (distance < 100f)
        {
            float proximityFactor = 1f / (distance / 5f);
            proximityFactor = Mathf.Min(1f, proximityFactor);
            float score = damage * proximityFactor;
            string description = TestUnit._locFile.Format("String_Score", "Score {0}(damage: {1}, distance: {2})", new object[]
            {
                SeltaVel.Core.Help.Rounding.R1(score),
                Mathf.Round(damage),
                Mathf.Round(distance)
            });
            QualScore qualScore = new QualScore();
            qualScore.Score = score;
            qualScore.Description = description;
            // iScore must be assigned before any projectile reports; the subclass constructor sets
            // it.
            this.iScore.AddScore(qualScore);
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    public int TargetCount
    {
        get
        {
            return this._targetList.Count;
        }
    }

    public I_Targetable GetTarget(int index)
    {
        return this._targetList[index];
    }

    public void WipeTargetList()
    {
        this._targetList.Clear();
    }

    public void AddTarget(I_Targetable target)
    {
        this._targetList.Add(target);
    }

    public virtual void RunUpdate()
    {
    }

    public virtual TestUnitWeaponSystems GetWeaponControlModule()
    {
        return null;
    }
}
