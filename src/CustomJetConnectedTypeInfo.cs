/*
 * Connection record adding three integer counters, each starting at zero, to the inherited fields.
 */
using SeltaVel.Ftd.DamageModels;

public class CustomJetConnectedTypeInfo : ConnectedTypeInfo
{
    public int fuelInjectors = 0;
    public int auxCombusters = 0;
    public int auxCompressors = 0;
}
