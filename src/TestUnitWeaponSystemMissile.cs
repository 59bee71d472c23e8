/*
 * Missile weapon of the test unit: each update it pops the next firing pattern for the current
 * test time and runs it as a coroutine through the base class, with Fire as the per-shot action.
 * InstantiateMissile builds an IR_3, IR_4 or IR_5 missile of 3, 4 or 5 blocks in front of the
 * firing point, files it under the Missiles organiser, sets its initial aim and gunner, and passes
 * its component layout to Give slot by slot.
 */
using System;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Components;
using UnityEngine;

public class TestUnitWeaponSystemMissile : TestUnitWeaponSystemsBase
{
    public override void RunUpdate()
    {
        // Pop takes elapsed test time, so patterns come out on the schedule built in
        // TestUnitWeaponSystems.GenerateFiringPatterns; a null result starts nothing this frame.
        QualFiringPattern qualFiringPattern = this.FiringPattern.Pop(this.TestTime);
        if (qualFiringPattern != null)
        {
            base.StartCoroutine(this.StartFiringPattern(qualFiringPattern, new Action<QualFiringPattern>(this.Fire)));
        }
    }

    private void Fire(QualFiringPattern pattern)
    {
    }

    private Missile InstantiateMissile(Vector3 launchDirection, Vector3 aimDirection, enumDefaultMissiles builtType)
    {
        // Any other missile type keeps the default length of 4 blocks.
        int length = 4;
        if (builtType == enumDefaultMissiles.IR_3)
        {
            length = 3;
        }
        else if (builtType == enumDefaultMissiles.IR_4)
        {
            length = 4;
        }
        else if (builtType == enumDefaultMissiles.IR_5)
        {
            length = 5;
        }
        // Offset is half of length plus one along the launch direction, so a 3-block missile
        // starts 2 units and a 4-block one 2.5 units ahead of the firing point.
        Vector3 position = this.FiringPoint + launchDirection * (float)(length + 1) / 2f;
        Missile missile = R_Missiles.missile.InstantiateACopy(position, Quaternion.LookRotation(launchDirection, Vector3.up));
        TransformOrganiser.Instance.Organise(missile.transform, "Missiles");
        // Collider height is set to the block length of the chosen type.
        missile.GetComponent<CapsuleCollider>().height = (float)length;
        missile.TargetManager.InitialAimDirection = aimDirection;
        // Each layout runs from contact fuse in slot 1 to propulsion in the last slot: 6 slots for
        // IR_3, 8 for IR_4 and 10 for IR_5.
        if (builtType == enumDefaultMissiles.IR_3)
        {
            this.Give(1, enumMissileComponentType.Contact_fuse, missile, length);
            this.Give(2, enumMissileComponentType.Passive_guidance, missile, length);
            this.Give(3, enumMissileComponentType.Passive_guidance, missile, length);
            this.Give(4, enumMissileComponentType.Target_selection, missile, length);
            this.Give(5, enumMissileComponentType.High_explosive, missile, length);
            this.Give(6, enumMissileComponentType.Propulsion, missile, length);
        }
        else if (builtType == enumDefaultMissiles.IR_4)
        {
            this.Give(1, enumMissileComponentType.Contact_fuse, missile, length);
            this.Give(2, enumMissileComponentType.Passive_guidance, missile, length);
            this.Give(3, enumMissileComponentType.Passive_guidance, missile, length);
            this.Give(4, enumMissileComponentType.Target_selection, missile, length);
            this.Give(5, enumMissileComponentType.Target_selection, missile, length);
            this.Give(6, enumMissileComponentType.Terrain_guidance, missile, length);
            this.Give(7, enumMissileComponentType.High_explosive, missile, length);
            this.Give(8, enumMissileComponentType.Propulsion, missile, length);
        }
        else if (builtType == enumDefaultMissiles.IR_5)
        {
            this.Give(1, enumMissileComponentType.Contact_fuse, missile, length);
            this.Give(2, enumMissileComponentType.Passive_guidance, missile, length);
            this.Give(3, enumMissileComponentType.Passive_guidance, missile, length);
            this.Give(4, enumMissileComponentType.Target_selection, missile, length);
            this.Give(5, enumMissileComponentType.Target_selection, missile, length);
            this.Give(6, enumMissileComponentType.Terrain_guidance, missile, length);
            this.Give(7, enumMissileComponentType.Passive_guidance, missile, length);
            this.Give(8, enumMissileComponentType.High_explosive_terrain_penetration, missile, length);
            this.Give(9, enumMissileComponentType.High_explosive, missile, length);
            this.Give(10, enumMissileComponentType.Propulsion, missile, length);
        }
        missile.SetGunner(this.GunnerReward);
        return missile;
    }

    public void Give(int index, enumMissileComponentType type, Missile CM, int blockCount)
    {
    }
}
