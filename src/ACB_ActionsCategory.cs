/// <summary>
/// Action category
/// </summary>
public class ACB_ActionsCategory : ACB_Category<ACB_ActionsCategory>
{
    /// <summary>
    /// The custom property for the corresponding sub-category description (only available if it has not been previously set)
    /// </summary>
    public ACB_ActionsCategoryDesc TheCorrespondingSubCategoryDesc
    {
        get { return m_TheCorrespondingSubCategoryDesc; }
        // Only the first assignment sticks; later sets are silently ignored, so the first
        // sub-category description built for a name wins.
        set { if (null == m_TheCorrespondingSubCategoryDesc)m_TheCorrespondingSubCategoryDesc = value; }
    }
    private ACB_ActionsCategoryDesc m_TheCorrespondingSubCategoryDesc = null;

    /// <summary>
    /// The constructor is private, so instances come only through the base category factory.
    /// </summary>
    private ACB_ActionsCategory(string CategoryName)
        : base(CategoryName)
    {
    }
}
