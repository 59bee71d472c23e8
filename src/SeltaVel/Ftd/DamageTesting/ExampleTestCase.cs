/*
 * A two-second test: a 10 by 10 wall starting at (-5,-5,0) is hit by one 250 mm shell with
 * PropellantCasing and HeHead modules, fired from z = 50 along -z.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageModels;
using UnityEngine;

namespace SeltaVel.Ftd.DamageTesting
{
    public class ExampleTestCase : DamageTestCase
    {
        public override float TestTime => 2f;

        public ExampleTestCase()
        {
            Uut.AddModifier(new UutModifierWall(new Vector3i(-5, -5, 0), Vector3i.left, Vector3i.up, 10, 10));
            Damagers.AddDamager(new ApsShell(new Vector3(0,0,50), new Vector3(0,0,-1), 250, new ShellModuleType[] {ShellModuleType.PropellantCasing, ShellModuleType.HeHead}));
        }
    }
}
