/*
 * A medium-heavy launchpad that is always inverted, and whose turret never stops it firing
 * missiles.
 */
using SeltaVel.Ftd.Planets;
using SeltaVel.Localisation;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class RearLaunchLaunchpad : LaunchpadMediumHeavy
{
    public override bool IsInverted => true;

    protected override bool TurretStopFireOfMissile(Vector3 direction)
    {
        return false;
    }
}
