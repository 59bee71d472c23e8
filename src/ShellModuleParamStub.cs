/*
 * Saved parameter record for one shell module, holding a module type and two generic float
 * parameters as serialised variables. Load upgrades values read from saves: the ProximityFuse type
 * is remapped to InertialFuse, and VisibleFlare data saved before version 2.6.8 is converted from
 * a colour index to an encoded colour. DeepCopy turns the record into the runtime
 * ShellModuleParams form.
 */
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Game.Pools;
using System;
using UnityEngine;
public class ShellModuleParamStub : PrototypeSystem
{
    [Variable(0U, "Type", "")]
    public Var<ShellModuleType> Type { get; set; } = new Var<ShellModuleType>(ShellModuleType.PropellantCasing);

    [Variable(1U, "Parameter 1", "")]
    public Var<float> P1 { get; set; } = new Var<float>(0f);

    [Variable(2U, "Parameter 2", "")]
    public Var<float> P2 { get; set; } = new Var<float>(0f);

    public ShellModuleParamStub(uint uniqueId)
        : base(uniqueId)
    {
    }

    public override bool Load(SuperSaverBytesWithId s, SaveCriteria loadCriteria, Version version)
    {
        // Conversions run only after a successful base load, so a failed load returns its values
        // untouched.
        bool loaded = base.Load(s, loadCriteria, version);
        if (loaded)
        {
            if ((ShellModuleType)Type == ShellModuleType.ProximityFuse)
                Type.Us = ShellModuleType.InertialFuse;
            if (ShellModuleType.VisibleFlare == (ShellModuleType)Type)
            {
                // A null version skips the conversion; an older flare gets P2 set to 2.5 and its
                // P1 colour index replaced by the packed-colour float that VisibleFlareRealColor
                // reads.
                if (version != (Version)null && version < new Version(2, 6, 8))
                {
                    P2.Us = 2.5f;
                    P1.Us = ShellModuleParams.EncodeColor(AdvPooledProjectile.GetFlareColor((int)(float)P1));
                }
            }
        }
        return loaded;
    }

    public ShellModuleParams DeepCopy()
    {
        // The result is a separate ShellModuleParams carrying the current values, so later edits
        // to this record's variables do not reach it.
        ShellModuleParams shellModuleParams = new ShellModuleParams();
        shellModuleParams.Type = this.Type.Us;
        shellModuleParams.P2 = this.P2.Us;
        shellModuleParams.P1 = this.P1.Us;
        return shellModuleParams;
    }
}
