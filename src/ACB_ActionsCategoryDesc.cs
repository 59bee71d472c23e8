/*
 * Builds action sub-category descriptions and links each one to the actions category of the same
 * name. Every CreateNew overload ends in the one that constructs the description and then runs
 * PostInit, so its variable fields are collected before it is returned. The constructor takes the
 * next id from a static counter and files the description under the targets category named by the
 * main name. ReInit empties the registry and restarts ids at zero.
 */
using System;
using System.Collections;

/// <summary>
/// An action sub-category
/// </summary>
public class ACB_ActionsCategoryDesc : ACB_DataDesc<ACB_ActionsCategoryDesc, ACB_TargetsCategory>
{
    /// <summary>
    /// Method used to reload the library of controls
    /// </summary>
    public static void ReInit()
    {
        ClearAll();
        m_NextUniqueId = 0;
    }
    /// <summary>
    /// Creates a new action sub-category description
    /// </summary>
    /// <param name="InitMainCategoryName">The name of the category</param>
    /// <param name="InitSubCategoryName">The name of the subcategory</param>
    /// <param name="Tooltip">The tooltip of the subcategory</param>
    public static ACB_ActionsCategoryDesc CreateNew(string InitMainCategoryName, string InitSubCategoryName, string Tooltip = "")
    { return CreateNew(InitMainCategoryName, InitSubCategoryName, null, null, Tooltip); }

    public static ACB_ActionsCategoryDesc CreateNew<RelatedBlocksType>(string InitMainCategoryName, string InitSubCategoryName, Func<IMainConstructBlock, IEnumerable> InitGetBlocksFunc, string Tooltip = "")
    { return CreateNew(InitMainCategoryName, InitSubCategoryName, InitGetBlocksFunc, typeof(RelatedBlocksType), Tooltip); }

    public static ACB_ActionsCategoryDesc CreateNew(string InitMainCategoryName, string InitSubCategoryName, Func<IMainConstructBlock, IEnumerable> InitGetBlocksFunc, Type RelatedBlocksType, string Tooltip = "")
    {
        var ret = new ACB_ActionsCategoryDesc(InitMainCategoryName, InitSubCategoryName, InitGetBlocksFunc, RelatedBlocksType, Tooltip);
        ret.PostInit();
        return ret;
    }

    public readonly ACB_ActionsCategory TheCorrespondingActionsCategory = null;

    public readonly Func<IMainConstructBlock, IEnumerable> GetBlocksFunc = null;

    public readonly Type BlocksType = null;

    private ACB_ActionsCategoryDesc(string InitMainCategoryName, string InitSubCategoryName, Func<IMainConstructBlock, IEnumerable> InitGetBlocksFunc, Type InitBlocksType, string Tooltip)
        : base(m_NextUniqueId++, ACB_Category<ACB_TargetsCategory>.GetOrCreate(InitMainCategoryName), InitSubCategoryName, "", Tooltip, "")
    {
        BlocksType = InitBlocksType;
        GetBlocksFunc = InitGetBlocksFunc;
        TheCorrespondingActionsCategory = ACB_Category<ACB_ActionsCategory>.GetOrCreate(InitSubCategoryName);
        // Checked before assigning because the setter keeps only the first value. For two
        // descriptions with sub-category name X, the first is linked and adds ACB_ActionDesc.NONE,
        // and the second leaves that link in place and adds nothing.
        bool isNewActionsCategory = TheCorrespondingActionsCategory.TheCorrespondingSubCategoryDesc == null;
        TheCorrespondingActionsCategory.TheCorrespondingSubCategoryDesc = this;
        if (isNewActionsCategory)
            TheCorrespondingActionsCategory.AddDataDesc(ACB_ActionDesc.NONE);
    }

    private static int m_NextUniqueId = 0;
}
