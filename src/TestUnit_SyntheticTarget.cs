/*
 * Test unit backed by a spawned synthetic target whose TestUnitWeaponSystems does the shooting.
 * The constructor registers with the projectile manager and spawns the target 500 units along Z
 * and 10 above the chosen spawn altitude. Each update rotates through the target list, feeds the
 * current target's position and velocity to the weapons, runs them and raises armour class with
 * test time; DestroyCompletely undoes the registration and the spawn.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using UnityEngine;

public class TestUnit_SyntheticTarget : TestUnit
{
    private SyntheticTarget _syntheticTarget = null;

    private float _targetChangeTime;

    private int _targetIndex;

    public override Vector3 Position
    {
        get
        {
            return this._syntheticTarget.myTransform.position;
        }
    }

    public TestUnit_SyntheticTarget(TestUnitSpec spec, I_QualTestScore instance, Vector3 Offset)
    {
        this.Spec = spec;
        this.iScore = instance;
        QualificationMain.i.TestManager.ProjectileManager.NewTestUnit(this);
        Vector3 pos = new Vector3(0f, QualificationMain.enumTestSpawnAltitdeToAltitude(this.Spec.SpawnAltitude) + 10f, 500f);
        this._syntheticTarget = R_Gameplay.SyntheticTarget.InstantiateACopy(Offset + pos, Quaternion.identity);
        this.iTarget = this._syntheticTarget;
        this._syntheticTarget.Weapons.iTestUnit = this;
    }

    public override void DestroyCompletely()
    {
        base.DestroyCompletely();
        QualificationMain.i.TestManager.ProjectileManager.RemoveTestUnit(this);
        UnityEngine.Object.Destroy(this._syntheticTarget.myTransform.gameObject);
        this._syntheticTarget = null;
    }

    public override void RunUpdate()
    {
        if (base.TargetCount > 0)
        {
            this.SwapTargetsIfRequired();
            this._syntheticTarget.Weapons.TargetPosition = this._targetList[this._targetIndex].CentreOfMass;
            // A valid random child position replaces the centre of mass, spreading aim across the
            // target's parts.
            IPositionReturn randomChildPositionGetter = this._targetList[this._targetIndex].GetRandomChildPositionGetter();
            if (randomChildPositionGetter.Valid)
            {
                this._syntheticTarget.Weapons.TargetPosition = randomChildPositionGetter.Position;
            }
            this._syntheticTarget.Weapons.TargetVelocity = this._targetList[this._targetIndex].Velocity;
            this._syntheticTarget.Weapons.RunUpdate();
            // Armour class grows by 1 every 30 seconds of test time, for example 3 at 60 seconds.
            this.ArmourClass = 1f + this._syntheticTarget.Weapons.TestTime / 30f;
        }
    }

    public void SwapTargetsIfRequired()
    {
        // _targetChangeTime starts at 0, so the first call advances straight to index 1.
        if (Time.time >= this._targetChangeTime)
        {
            this._targetIndex++;
            // Integer division splits 20 seconds across the targets: 3 targets get 6 seconds each,
            // and more than 20 get 0, which swaps on every update.
            int interval = 20 / base.TargetCount;
            this._targetChangeTime = Time.time + (float)interval;
        }
        // Wraps the index, which also covers a list that shrank since the last call; with one
        // target it returns to 0.
        if (this._targetIndex >= base.TargetCount)
        {
            this._targetIndex = 0;
        }
    }

    public override TestUnitWeaponSystems GetWeaponControlModule()
    {
        return this._syntheticTarget.Weapons;
    }
}
