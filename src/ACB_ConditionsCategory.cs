/// <summary>
/// Condition category
/// </summary>
public class ACB_ConditionsCategory : ACB_Category<ACB_ConditionsCategory>
{
    /// <summary>
    /// Private, so code outside this class cannot construct it directly.
    /// </summary>
    private ACB_ConditionsCategory(string CategoryName)
        : base(CategoryName)
    {
    }
}
