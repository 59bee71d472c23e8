/*
 * Generic base for ACB descriptions that keeps, per closed generic type, a static registry from id
 * to description. Construction adds the description to its category when one is given, and to the
 * registry. PostInit later gathers the public instance fields of ACB_VariableDesc type into
 * AllVariables, once per instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using UnityEngine;

/// <summary>
/// ACB data description
/// </summary>
public abstract class ACB_DataDesc<DataDescType, CategoryType> : ACB_DataDescBase where DataDescType : ACB_DataDesc<DataDescType, CategoryType> where CategoryType : ACB_Category<CategoryType>
{
    /// <summary>
    /// A library of all the data descriptions
    /// </summary>
    public static readonly Dictionary<int, DataDescType> AllDataDescPerType;

    static ACB_DataDesc()
    {
        AllDataDescPerType = new Dictionary<int, DataDescType>();
    }
    /// <summary>
    /// Method used to clear the library of all data descriptions
    /// </summary>
    public static void ClearAll()
    {
        AllDataDescPerType.Clear();
    }

    public readonly ACB_Category<CategoryType> Category = null;

    public readonly List<ACB_VariableDesc> AllVariables = new List<ACB_VariableDesc>();

    private bool m_IsPostInitDone = false;

    protected ACB_DataDesc(int InitId, ACB_Category<CategoryType> InitCategory, string InitName, string InitDescription, string Tooltip, string LocalizationKey)
        : base(InitId, InitName, InitDescription, Tooltip, LocalizationKey)
    {
        Category = InitCategory;
        if (Category != null)
            Category.AddDataDesc(this);
        try
        {
            // Dictionary.Add throws on a repeated id; the error is logged, the earlier entry stays
            // registered, and the new description still joins its category.
            AllDataDescPerType.Add(InitId, this as DataDescType);
        }
        catch (ArgumentException e)
        {
            Debug.LogErrorFormat("ACB data Id '{0}' already in use:\n{1}", InitId, e);
        }
    }

    protected void PostInit()
    {
        if (m_IsPostInitDone)
            return;
        var fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
        foreach (var field in fields)
        {
            // IsAssignableFrom also accepts fields declared as subclasses of ACB_VariableDesc;
            // properties are not scanned.
            if (typeof(ACB_VariableDesc).IsAssignableFrom(field.FieldType))
                AllVariables.Add((ACB_VariableDesc)field.GetValue(this));
        }
        m_IsPostInitDone = true;
    }
}
