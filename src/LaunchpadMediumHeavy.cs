/*
 * Describes a medium, non-light launch pad with one missile tube at its centre, using the
 * MissilesM connection type. It copies a four-component vector into its four parameter slots in a
 * fixed, non-sequential order.
 */
using System.Collections.Generic;
using SeltaVel.Localisation;
using SeltaVel.Ftd.Missiles;
using UnityEngine;

public class LaunchpadMediumHeavy : LaunchpadAbstract
{
    #region Properties And Fields

    protected override MissileConnectionTypes LauncherConnectionType => MissileConnectionTypes.MissilesM;

    public override MissileSize Size => MissileSize.M;

    public override bool IsLight => false;

    #endregion

    protected override List<MissileTube> GetMissileTubes()
    {
        return new List<MissileTube>
        {
            new MissileTube(this, new Vector3(0f, 0f, 0f), 0)
        };
    }

    public override void SetParameters1(Vector4 paramVector)
    {
        // The vector's components land out of order: x goes to slot 0, w to 1, z to 2 and y to 3,
        // so (1,2,3,4) gives slots 1,4,3,2.
        parameters[0].Value = paramVector.x;
        parameters[1].Value = paramVector.w;
        parameters[2].Value = paramVector.z;
        parameters[3].Value = paramVector.y;
    }
}
