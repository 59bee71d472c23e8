using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

using SeltaVel.Ui.Layouts;

public abstract class ACB_Category<CategoryType> where CategoryType : ACB_Category<CategoryType>
{
    public readonly string Name = String.Empty;

    private bool m_IsDisplayed = true;
    public bool IsDisplayed
    {
        get { return m_IsDisplayed; }
        protected set { this.m_IsDisplayed = value; }
    }
    /// <summary>
    /// Static, so the scroll position is shared by every category list of the same type and
    /// survives between frames.
    /// </summary>
    private static Vector2 m_PanelScroll = Vector2.zero;

    private readonly List<TogglesFtD.OneToggleFtD> m_AllToggles = new List<TogglesFtD.OneToggleFtD>();
    public readonly List<ACB_DataDescBase> m_AllData = new List<ACB_DataDescBase>();

    private readonly Dictionary<int, ACB_DataDescBase> m_AllDataPerId = new Dictionary<int, ACB_DataDescBase>();

    //##############################
    // INITIALIZE CLASS & VARIABLES
    //#############################
    public static readonly List<CategoryType> AllCategories;
    static ACB_Category()
    {
        AllCategories = new List<CategoryType>();
    }
    public static void ClearAll()
    {
        AllCategories.Clear();
    }
    public static CategoryType GetOrCreate(string CategoryName)
    {
        // Make sure not to add same category many times
        for (int i = 0; i < AllCategories.Count; ++i)
            if (AllCategories[i].Name == CategoryName)
                return AllCategories[i];

        // Create a new category based on the given type
        CategoryType NewCategory = Activator.CreateInstance(typeof(CategoryType), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { CategoryName }, null) as CategoryType;
        AllCategories.Add(NewCategory);

        return NewCategory;
    }

    //##################################
    //   DISPLAY ALL CATEGORIES (GUI)
    //##################################
    public static int DisplayAll(int CurrentSelection, float TotalHeight)
    {
        m_PanelScroll = GUILayout.BeginScrollView(m_PanelScroll, GUILayout.MaxHeight(TotalHeight));

        for (int i = 0; i < AllCategories.Count; ++i)
        {
            int InputCondition = AllCategories[i].OnGUI(CurrentSelection);
            // OnGUI returns -1 for a collapsed category or no pick, so only non-negative results
            // replace the selection.
            if (InputCondition >= 0)
                CurrentSelection = InputCondition;

            // Open categories get a wider gap than collapsed ones.
            GUILayout.Space(AllCategories[i].IsDisplayed ? 20.0f : 5.0f);
        }

        GUILayout.EndScrollView();

        return CurrentSelection;
    }

    public static bool IsMustExpandAll()
    {
        // Check to see if each category is displayed
        int AmountOfCategoriesDisplayed = 0;
        foreach (CategoryType Cat in AllCategories)
            if (Cat.IsDisplayed)
                ++AmountOfCategoriesDisplayed;

        // Expand is suggested when at most one category is open, so with zero or one open the next
        // action expands, otherwise it collapses.
        return AmountOfCategoriesDisplayed <= 1;
    }

    public static void CollapseOrExpandAll(int CurrentSelection, bool IsMustExpandAll)
    {
        // Collapse / Expand based on get variable state
        foreach (CategoryType Cat in AllCategories)
        {
            // The category holding the selected entry is always left open, so a collapse never
            // hides the current choice.
            if (Cat.m_AllDataPerId.ContainsKey(CurrentSelection))
                Cat.IsDisplayed = true;
            else
                Cat.IsDisplayed = IsMustExpandAll;
        }
    }

    //##############################
    //   CONSTRUCTOR & FUNCTIONS
    //#############################
    // Purpose:
    //   Default constructor for the derived classes
    protected ACB_Category(string CategoryName)
    {
        Name = CategoryName;
    }

    // Purpose:
    //   Register the data to the category
    // Input:
    //   TheDataDesc: Data descriptor
    public void AddDataDesc(ACB_DataDescBase TheDataDesc)
    {
        m_AllToggles.Add(new TogglesFtD.OneToggleFtD(TheDataDesc.Name, TheDataDesc.DataId, TheDataDesc.TooltipText, -1f));
        m_AllData.Add(TheDataDesc);
        // Throws on a duplicate DataId, after the toggle and list entry were already added.
        m_AllDataPerId.Add(TheDataDesc.DataId, TheDataDesc);
    }

    // Purpose:
    //   Render the content on the editor
    // Input:
    //   CurrentCondition: Condition on which the value of a variable will be adapted
    // Output:
    //   Selected condition that was selected by the user
    public virtual int OnGUI(int CurrentCondition)
    {
        if (GUILayout.Button(Name, IsDisplayed ? "button" : "buttongrey", GUILayout.ExpandHeight(false)))
            IsDisplayed = m_AllDataPerId.ContainsKey(CurrentCondition) ? true : !IsDisplayed;

        if (IsDisplayed)
            return TogglesFtD.LayoutDisplay(CurrentCondition, m_AllToggles, false, -1000, false, "", null, false);
        else
            return -1;
    }
}
