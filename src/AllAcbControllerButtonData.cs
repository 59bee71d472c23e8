using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

/// <summary>
/// Stores the data of all the buttons of an ACB controller
/// </summary>
public class AllAcbControllerButtonData : PackageManager<AcbControllerButtonData>
{
    /// <summary>
    /// 2000 is the unique id for the package collection; a button's data uses 0.
    /// </summary>
    public AllAcbControllerButtonData() : this(2000)
    {
    }

    // This constructor is VITAL and must be present. It must specify the unique id
    public AllAcbControllerButtonData(uint uniqueId) : base(uniqueId) { }

    protected override AcbControllerButtonData MakeSystem(Guid id)
    {
        return new AcbControllerButtonData();
    }

    protected override Guid GetIdOfSystem(AcbControllerButtonData system)
    {
        // Every package returns the same fixed Guid, so all packages share one type id.
        return new Guid("E702E1BA-30BB-4890-9849-DF00920B3DDA");
    }
}
