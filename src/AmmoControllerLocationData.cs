using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Core.Types;

public class AllAmmoControllerLocationData : PackageManager<AmmoControllerLocationData>
{
    /// <summary>
    /// The default ids are 2000 for the package and 20 for the first system.
    /// </summary>
    public AllAmmoControllerLocationData()
        : this(2000u, 20u)
    {
    }
    public AllAmmoControllerLocationData(uint uniqueId, uint startingId)
        : base(uniqueId, startingId)
    {
    }
    /// <summary>
    /// The id argument is ignored, so every call builds a fresh default location.
    /// </summary>
    protected override AmmoControllerLocationData MakeSystem(System.Guid id)
    {
        return new AmmoControllerLocationData();
    }
    /// <summary>
    /// Every system reports the same fixed Guid, so the manager sees all instances under one id.
    /// </summary>
    protected override System.Guid GetIdOfSystem(AmmoControllerLocationData system)
    {
        return new System.Guid("ADF4A250-72F1-459F-A0E7-E9C93E65FEF6");
    }
}
/// <summary>
/// The ammo controller location data (determines the position of the ammo controller to use for a weapon).
/// </summary>
public class AmmoControllerLocationData : PrototypeSystem
{
    /// <summary>
    /// The loc file that contains localization for this class.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("ACGuns_AmmoControllerLocationData");

    /// <summary>
    /// Chains to the id constructor with id 0.
    /// </summary>
    public AmmoControllerLocationData()
        : this(0u)
    {
    }

    /// <summary>
    /// The variable containing the position of the ammo controller to use for this weapon.
    /// </summary>
    [LocalVariableScraped(0u, "###ACGuns_AmmoControllerLocationData.Attribute_Position", "Position", "The coordinates of the ammo controller")]
    public Var<Vector3i> Position { get; set; } = new Var<Vector3i>(Vector3i.zero);
    /// <summary>
    /// Determines wether the ammo controller for this weapon is on the mainconstruct, or on the same construct as the weapon.
    /// </summary>
    [LocalVariableScraped(1u, "###ACGuns_AmmoControllerLocationData.Attribute_OnMainconstruct", "On MainConstruct?", "If 'true', then the ammo controller is on the mainconstruct, else it is on the same construct as the weapon")]
    public VarBool IsOnMainConstruct { get; set; } = new VarBool(false);

    /// <summary>
    /// Position defaults to the origin and IsOnMainConstruct to false until set.
    /// </summary>
    public AmmoControllerLocationData(uint uniqueId)
      : base(uniqueId)
    {

    }
}
