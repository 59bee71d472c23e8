/*
 * Picks a flagship for a fleet that has forces but no flagship yet.
 */
using SeltaVel.Core.Logger;

public class FactionAIHelper_FleetSetup
{
    public static void ProvideFlagshipIfRequired(Fleet F)
    {
        if (F.HasFlagship)
            return;

        if (F.ForceCount == 0)
            return;

        float bv=0.0f;
        float bs=0.0f;
        Force best = F.forces[0];
        foreach(Force f in F.forces)
        {
            // The score is alive volume per unit of speed setting. A force with 1000 at speed 10
            // scores 100 and is beaten by one with 600 at speed 3, which scores 200.
            bv = f.ZENLELIX.AliveVolume / f.GetSpeedSettingSpeed();
            if (bv>bs)
            {
                best = f;
                bs = bv;
            }
        }
        if (best != null)
            best.MakeFlagship();
        else AdvLogger.LogWarning("This should never be the case...");
    }    
}
