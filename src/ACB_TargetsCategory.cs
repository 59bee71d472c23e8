/// <summary>
/// Category for the target object
/// </summary>
public class ACB_TargetsCategory : ACB_Category<ACB_TargetsCategory>
{
    /// <summary>
    /// The constructor is private, so instances come only through the base category factory.
    /// </summary>
    private ACB_TargetsCategory(string CategoryName)
        : base(CategoryName)
    {
    }
}
