/// <summary>
/// fQuantity is in Mg and Maximum is its upper bound; the manager is reassignable.
/// </summary>
public interface IConsumableContainer
{
    /// <summary>
    /// Fuel quantity in Mg
    /// </summary>
    float fQuantity { get; set; }

    float Maximum { get; }

    IConsumablesManager Manager { get; set; }
}
public interface IConsumablesManager
{
    /// <summary>
    /// Called when the supply changes from outside the manager.
    /// </summary>
    void SupplyLevelExternallyChanged();
}
